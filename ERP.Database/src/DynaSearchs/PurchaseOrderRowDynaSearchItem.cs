/*
 * Holds one purchase order row as a search result: plain auto-properties with no logic, where Id
 * overrides the base item's member. Optional links such as ProductionOrderRowId and SupplierId are
 * nullable, while quantities are decimals and DocumentDate always has a value.
 */
using System;

namespace ERP.Database.DynaSearchs
{
    /// <summary>
    /// A purchase order row found by the search: order, supplier, product, descriptions, quantity and delivery.
    /// </summary>
    public class PurchaseOrderRowDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }
        public decimal Delivered { get; set; }
        public string Description1 { get; set; }
        public string Description2 { get; set; }
        public string Description3 { get; set; }
        public DateTime DocumentDate { get; set; }
        public bool IsClosed { get; set; }
        public decimal MainQuantity { get; set; }
        /// <summary>
        /// A single string, not a list, even though its name is plural.
        /// </summary>
        public string OrderReasonTransactionTypeIds { get; set; }
        public string ProductCode { get; set; }
        public string ProductGroupDescription { get; set; }
        public int ProductId { get; set; }
        public string ProductionOrderDocumentNumber { get; set; }
        public int? ProductionOrderRowId { get; set; }
        public string PurchaseOrderDocumentNumber { get; set; }
        public string SupplierCode { get; set; }
        public int? SupplierId { get; set; }
        public string SupplierName1 { get; set; }
    }
}
