using System;
using System.Collections.ObjectModel;

namespace ERP.Database.Views
{
    /// <summary>
    /// An outbound transaction in the list: customer, destination, terms, agents, trip and its rows.
    /// </summary>
    public class OutboundProductTransactionItem : BaseViewItem
    {
        public OutboundProductTransactionItem()
        {
            OutboundProductTransactionRowItems = new ObservableCollection<OutboundProductTransactionRowItem>();
        }

        public override int Id { get; set; }
        public int? CarriageTypeId { get; set; }
        public int CarrierId { get; set; }
        public int? CurrencyId { get; set; }
        public int? CustomerId { get; set; }
        public int? DeadlineId { get; set; }
        public int DepositId { get; set; }
        public int? DestinationId { get; set; }
        public decimal? Discount1 { get; set; }
        public decimal? Discount2 { get; set; }
        public DateTime DocumentDate { get; set; }
        public string DocumentNumber { get; set; }
        public decimal? ExchangeRateValue { get; set; }
        public virtual ObservableCollection<OutboundProductTransactionRowItem> OutboundProductTransactionRowItems { get; set; }
        public int? PaymentMethodId { get; set; }
        public int? SalesAgent2Id { get; set; }
        public int? SalesAgentId { get; set; }
        public int TransactionTypeId { get; set; }
        public int? TransportTypeId { get; set; }
        public int? TripId { get; set; }
        public DateTime? TransportDateTime { get; set; }
    }
}
