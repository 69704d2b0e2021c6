using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// Row of a database view, with the columns its callers use.
    /// </summary>
    public class InboundProductTransactionRowItem : BaseViewItem
    {
        public override int Id { get; set; }
        public decimal MainQuantity { get; set; }
        public int PurchaseOrderRowId { get; set; }
        public int? ProductGroupId { get; set; }
    }
}
