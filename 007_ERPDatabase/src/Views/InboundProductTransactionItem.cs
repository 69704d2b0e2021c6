using System;
using System.Collections.ObjectModel;

namespace ERP.Database.Views
{
    /// <summary>
    /// An inbound transaction in the list: its type, whether it is locked, and its rows.
    /// </summary>
    public class InboundProductTransactionItem : BaseViewItem
    {
        public InboundProductTransactionItem()
        {
            InboundProductTransactionRowItems = new ObservableCollection<InboundProductTransactionRowItem>();
        }

        public override int Id { get; set; }
        public virtual ObservableCollection<InboundProductTransactionRowItem> InboundProductTransactionRowItems { get; set; }
        public bool IsLocked { get; set; }
        public int TransactionTypeId { get; set; }
    }
}
