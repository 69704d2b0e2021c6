using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// A row of an inbound transaction: quantity, product group and purchase order row.
    /// </summary>
    public class InboundProductTransactionRowItem : BaseViewItem
    {
        public override int Id { get; set; }
        public decimal MainQuantity { get; set; }
        public int PurchaseOrderRowId { get; set; }
        public int? ProductGroupId { get; set; }
    }
}
