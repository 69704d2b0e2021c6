using System;

namespace ERP.Database.DynaSearchs
{
    /// <summary>
    /// Row of a search view, with the columns its callers use.
    /// </summary>
    public class PurchaseOrderRowDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }
        public decimal Delivered { get; set; }
        public decimal MainQuantity { get; set; }
        public string ProductCode { get; set; }
        public int ProductId { get; set; }
        public int? ProductionOrderRowId { get; set; }
        public string PurchaseOrderDocumentNumber { get; set; }
    }
}
