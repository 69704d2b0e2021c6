/*
 * A view row for one sheet product, carrying its descriptions, its group, quality and deposit
 * codes, its sheet sizes and a set of stock figures. Every member is a plain auto-property with no
 * logic, so each value is exactly what the view supplies.
 */
using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// A sheet product: its code, length and width.
    /// </summary>
    public class SheetProductItem : BaseViewItem
    {
        public override int Id { get; set; }
        public decimal AdministrativeStock { get; set; }
        public string ProductDescription1 { get; set; }
        public string ProductDescription2 { get; set; }
        public string ProductDescription3 { get; set; }
        public int ProductGroupId { get; set; }
        /// <summary>
        /// QualityId, SheetLength and SheetWidth are nullable, so a product may have no quality or
        /// no sheet sizes, while ProductGroupId always has a value.
        /// </summary>
        public int? QualityId { get; set; }
        public string ProductCode { get; set; }
        public int? SheetLength { get; set; }
        public int? SheetWidth { get; set; }
        public string ProductGroupCode { get; set; }
        public string ProductGroupDescription { get; set; }
        public string DepositLocationCode { get; set; }
        public string QualityCode { get; set; }
        public string QualityDescription { get; set; }
        /// <summary>
        /// From here on each stock figure comes in a pair: a plain decimal and an M2 counterpart,
        /// set independently of each other.
        /// </summary>
        public decimal AdministrativeStockM2 { get; set; }
        public decimal InternalDepositStock { get; set; }
        public decimal InternalDepositStockM2 { get; set; }
        public decimal ExternalDepositStock { get; set; }
        public decimal ExternalDepositStockM2 { get; set; }
        public decimal ImmediateAvailableStock { get; set; }
        public decimal ImmediateAvailableStockM2 { get; set; }
        public decimal PurchaseOrderedStock { get; set; }
        public decimal PurchaseOrderedStockM2 { get; set; }
        public decimal QualityDepositStock { get; set; }
        public decimal QualityDepositStockM2 { get; set; }
        public decimal ReservedStock { get; set; }
        public decimal ReservedStockM2 { get; set; }
        public decimal SubcontractorWorkDepositStock { get; set; }
        public decimal SubcontractorWorkDepositStockM2 { get; set; }
    }
}
