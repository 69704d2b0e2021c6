using System;
using System.Collections.ObjectModel;

namespace ERP.Database.Views
{
    /// <summary>
    /// An inbound transaction in the list: its number, date, type, deposit, holder, carrier and
    /// trip, whether it is locked or suspended, and its rows.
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
        public string DocumentNumber { get; set; }
        public DateTime DocumentDate { get; set; }
        public int DepositId { get; set; }
        public string DepositDescription { get; set; }
        public int? CustomerId { get; set; }
        public int? SupplierId { get; set; }
        public int? HolderDepositId { get; set; }
        public string HolderName1 { get; set; }
        public int? CarrierId { get; set; }
        public string CarrierDescription { get; set; }
        public string TripDocumentNumber { get; set; }
        public int? SeriesId { get; set; }
        public bool? IsSuspended { get; set; }
    }
}
