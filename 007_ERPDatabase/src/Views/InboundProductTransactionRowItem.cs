using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// A row of an inbound transaction: quantity, product group, purchase order row and its
    /// order's number, and the transaction it belongs to.
    /// </summary>
    public class InboundProductTransactionRowItem : BaseViewItem
    {
        public override int Id { get; set; }
        public decimal MainQuantity { get; set; }
        public int PurchaseOrderRowId { get; set; }
        public int? ProductGroupId { get; set; }
        public string PurchaseOrderDocumentNumber { get; set; }
        public virtual InboundProductTransactionItem InboundProductTransactionItem { get; set; }
    }
}
