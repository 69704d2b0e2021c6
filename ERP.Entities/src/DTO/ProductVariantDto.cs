/*
 * Flat, settable description of one product variant, with no logic beyond its constructor. Each
 * related lookup appears as an id beside its display name, such as the unit-of-measure ids paired
 * with their names. Tax data appears twice: as the flat TaxGroupID and TaxGroupName and as a
 * nested TaxGroupDto. The constructor starts the three child lists empty, so code can add to them
 * without a null check, while TaxGroup is not created and stays null until assigned.
 */
using System;
using System.Collections.Generic;

namespace ERP.Entities.DTO
{
    public class ProductVariantDto
    {
        public ProductVariantDto()
        {
            SupplierPurchaseAgreements = new List<SupplierPurchaseAgreementDto>();
            ProductVariantLoyaltyPrograms = new List<ProductVariantLoyaltyProgramDto>();
            ProductCustomAttributeValues = new List<ProductCustomAttributeValueDto>();
        }

        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
        public string ProductType { get; set; }
        public string Code2 { get; set; }
        public string SupplierRef { get; set; }
        public bool IsInactive { get; set; }
        public int UomGroupId { get; set; }
        public string UomGroupName { get; set; }
        public int BaseUomId { get; set; }
        public string BaseUomName { get; set; }
        public int PurchaseUomId { get; set; }
        public string PurchaseUomName { get; set; }
        public int SalesUomId { get; set; }
        public string SalesUomName { get; set; }
        /// <summary>
        /// PackagingUomId is nullable while the other unit ids are plain int, which read 0 when
        /// unset; its name partner is PackingUomName, not PackagingUomName.
        /// </summary>
        public int? PackagingUomId { get; set; }
        public string PackingUomName { get; set; }
        /// <summary>
        /// TaxGroupID, TaxGroupName and TaxGroup are set independently; nothing here keeps the flat
        /// fields in step with the nested object.
        /// </summary>
        public int? TaxGroupID { get; set; }
        public string? TaxGroupName { get; set; }
        public TaxGroupDto TaxGroup { get; set; }
        public string ProductLineId { get; set; }
        public string ProductLineName { get; set; }
        public string BrandId { get; set; }
        public string BrandName { get; set; }
        public string CategoryId { get; set; }
        public string CategoryName { get; set; }
        public string AccountingModelId { get; set; }
        public string AccountingModelName { get; set; }
        public string LongDescription { get; set; }
        public string LongDescription2 { get; set; }
        public decimal Weight { get; set; }
        public decimal LastCostAmount { get; set; }
        /// <summary>
        /// LastCostAmountWithVAT and VATPercentage are stored values; the class does not compute
        /// one from LastCostAmount and the other.
        /// </summary>
        public decimal LastCostAmountWithVAT { get; set; }
        public decimal VATPercentage { get; set; }
        public string? CreatedBy { get; set; }
        public DateTime? CreationDate { get; set; }
        public string? ModifiedBy { get; set; }
        public DateTime? LastModifiedDate { get; set; }
        public decimal Depth { get; set; }
        public decimal Width { get; set; }
        public decimal Height { get; set; }
        public decimal Volume { get; set; }
        public bool IsExpiry { get; set; }
        public string WarrantyObservations { get; set; }
        public bool IsHighAmount { get; set; }
        public int Gender { get; set; }
        public bool IsPlural { get; set; }
        public bool IsValueVoucher { get; set; }
        /// <summary>
        /// These setters can replace the lists, null included, so the empty lists from the
        /// constructor are only starting values.
        /// </summary>
        public List<SupplierPurchaseAgreementDto> SupplierPurchaseAgreements { get; set; }
        public List<ProductVariantLoyaltyProgramDto> ProductVariantLoyaltyPrograms { get; set; }
        public List<ProductCustomAttributeValueDto> ProductCustomAttributeValues { get; set; }
    }
}
