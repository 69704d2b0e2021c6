/*
 * Same flat variant shape as ProductVariantDto, with the same property names and types, minus the
 * three child lists and the constructor that fills them. With no constructor, every string, the
 * nested TaxGroup and the nullable members start as null, and numbers and flags start at 0 and
 * false. A copy made from this type therefore never carries supplier, loyalty or custom attribute
 * data.
 */
using System;

namespace ERP.Entities.DTO
{
    public class ProductVariantDto2
    {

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
        /// Among the ids only PackagingUomId and TaxGroupID can hold null; an unset int id reads as
        /// 0, not as absent.
        /// </summary>
        public int? PackagingUomId { get; set; }
        public string PackingUomName { get; set; }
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
        public decimal LastCostAmountWithVAT { get; set; }
        public decimal VATPercentage { get; set; }
        public string? CreatedBy { get; set; }
        /// <summary>
        /// CreationDate and LastModifiedDate are nullable, so an unset audit date stays null
        /// instead of DateTime.MinValue.
        /// </summary>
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
    }
}
