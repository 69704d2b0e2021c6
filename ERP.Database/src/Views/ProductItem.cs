/*
 * Holds one product row as auto-properties: codes and descriptions, dimensions, category, group,
 * line and status, stock figures, certification data, and the product's customer and supplier
 * references. The references appear twice. They come as two collections that the constructor
 * starts empty, and as flat text in CustomerIds, CustomerReference, SupplierIds and
 * SupplierReference. Nothing here keeps the collections and the text in step.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database.Views
{
    /// <summary>
    /// A product in the list: codes, descriptions, sizes, category, group, stock and customer references.
    /// </summary>
    public class ProductItem : BaseViewItem
    {
        public ProductItem()
        {
            // Both collections start empty, so callers can add to them or count them without a
            // null check; their public setters can still replace them.
            ProductCustomerReferenceItems = new ObservableCollection<ProductCustomerReferenceItem>();
            ProductSupplierReferenceItems = new ObservableCollection<ProductSupplierReferenceItem>();
        }

        public override int Id { get; set; }
        public decimal? AdministrativeStock { get; set; }
        public int? BusinessUnitId { get; set; }
        public string ConaiDescription { get; set; }
        public string CustomerIds { get; set; }
        public string CustomerReference { get; set; }
        public int? DepositLocationId { get; set; }
        public string ProductCategoryCode { get; set; }
        public string ProductCategoryDescription { get; set; }
        public int? ProductCategoryId { get; set; }
        public string ProductCode { get; set; }
        public decimal? ProductConaiWeight { get; set; }
        public virtual ObservableCollection<ProductCustomerReferenceItem> ProductCustomerReferenceItems { get; set; }
        public string ProductDescription1 { get; set; }
        public string ProductDescription2 { get; set; }
        public string ProductDescription3 { get; set; }
        /// <summary>
        /// The three dimensions are nullable integers, and ProductDimensions is separate
        /// preformatted text that is set on its own.
        /// </summary>
        public int? ProductDimension1 { get; set; }
        public int? ProductDimension2 { get; set; }
        public int? ProductDimension3 { get; set; }
        public string ProductDimensions { get; set; }
        public string ProductExternalCode { get; set; }
        public int? ProductGrammage { get; set; }
        public string ProductGroupCode { get; set; }
        public string ProductGroupDescription { get; set; }
        /// <summary>
        /// ProductGroupId is the only non-nullable reference id, so an unset group reads 0 while an
        /// unset category, line or status reads null.
        /// </summary>
        public int ProductGroupId { get; set; }
        public int? ProductLineId { get; set; }
        public virtual ObservableCollection<ProductSupplierReferenceItem> ProductSupplierReferenceItems { get; set; }
        public string StatusDescription { get; set; }
        public int? StatusId { get; set; }
        public string SupplierIds { get; set; }
        public string SupplierReference { get; set; }
        public string DepositLocationCode { get; set; }
        /// <summary>
        /// Each stock figure is a nullable decimal, so a missing figure stays null instead of
        /// reading as zero stock.
        /// </summary>
        public decimal? AvailableStock { get; set; }
        public decimal? ImmediateAvailableStock { get; set; }
        public decimal? PalletQuantity { get; set; }
        public decimal? PurchaseOrderedStock { get; set; }
        public decimal? ReservedStock { get; set; }
        public decimal? FiscalStock { get; set; }
        public decimal? InternalDepositStock { get; set; }
        public decimal? ExternalDepositStock { get; set; }
        public decimal? QualityDepositStock { get; set; }
        public decimal? SubcontractorWorkDepositStock { get; set; }
        public decimal? ProductAlarmStock { get; set; }
        public decimal? ProductMinimumStock { get; set; }
        public int? PalletNumber { get; set; }
        public string CertificationDescription { get; set; }
        public string DeclarationDescription { get; set; }
        public string VatDescription { get; set; }
    }
}
