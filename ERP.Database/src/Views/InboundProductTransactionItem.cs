/*
 * Represents one inbound product transaction as a flat list row. It holds header fields, deposit,
 * holder, carrier and trip references with their descriptions, currency, discount, exchange rate
 * and invoice data, and a collection of row items. TranslatedState turns the stored state key into
 * localized text through a resource manager lookup on every read.
 */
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
            // Starts with an empty row collection, so rows can be added without a null check.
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
        /// <summary>
        /// Nullable bool, so IsSuspended can be true, false or null, while IsLocked is always true
        /// or false.
        /// </summary>
        public bool? IsSuspended { get; set; }

        public string CurrencyCode { get; set; }
        public string DeadlineDescription { get; set; }
        public decimal? Discount1 { get; set; }
        public decimal? Discount2 { get; set; }
        public decimal? ExchangeRateValue { get; set; }
        public DateTime? InvoiceDate { get; set; }
        public string InvoiceNumber { get; set; }
        public DateTime? IssueDate { get; set; }
        public string PaymentMethodDescription { get; set; }
        public string SeriesDescription { get; set; }
        public string StateDescription { get; set; }
        public string TransportTypeDescription { get; set; }
        public string Username { get; set; }

        /// <summary>
        /// The state's resource key translated to the current language.
        /// </summary>
        public string TranslatedState => StateDescription == null ? null : Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString(StateDescription);
    }
}
