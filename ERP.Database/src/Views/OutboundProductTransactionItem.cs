/*
 * Holds one outbound transaction row as auto-properties. These cover the ids of its carrier,
 * customer, destination, terms and trip, the matching descriptions, amounts, weights and trip
 * costs, and a collection of its rows. The constructor starts that collection empty.
 * TransplatedState translates the resource key held in StateDescription each time it is read.
 */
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
            // Starting with an empty rows collection spares callers a null check; the public
            // setter can still replace it.
            OutboundProductTransactionRowItems = new ObservableCollection<OutboundProductTransactionRowItem>();
        }

        public override int Id { get; set; }
        public int? CarriageTypeId { get; set; }
        /// <summary>
        /// CarrierId, DepositId and TransactionTypeId are non-nullable, so an unset value reads 0,
        /// while the other reference ids are nullable.
        /// </summary>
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
        /// <summary>
        /// The property is virtual, so a derived type may override how the rows collection is got
        /// or set.
        /// </summary>
        public virtual ObservableCollection<OutboundProductTransactionRowItem> OutboundProductTransactionRowItems { get; set; }
        public int? PaymentMethodId { get; set; }
        public int? SalesAgent2Id { get; set; }
        public int? SalesAgentId { get; set; }
        public int TransactionTypeId { get; set; }
        public int? TransportTypeId { get; set; }
        public int? TripId { get; set; }
        /// <summary>
        /// TransportDateTime stays null until set, whereas DocumentDate reads DateTime.MinValue
        /// when never set.
        /// </summary>
        public DateTime? TransportDateTime { get; set; }

        public int? SeriesId { get; set; }
        public decimal? Amount { get; set; }
        public string CarriageTypeDescription { get; set; }
        public string CarrierDescription { get; set; }
        public string CarrierPhoneNumber { get; set; }
        public string CarrierSupplierName1 { get; set; }
        public string CurrencyCode { get; set; }
        public string DeadlineDescription { get; set; }
        public string DepositDescription { get; set; }
        public string DestinationCity { get; set; }
        public decimal? Distance { get; set; }
        public string DriverName1 { get; set; }
        public string DriverPhoneNumber { get; set; }
        public string ExternalDocumentNumber { get; set; }
        public string HolderCode { get; set; }
        public string HolderDestinationName1 { get; set; }
        public string HolderName1 { get; set; }
        public string InvoiceCustomerName1 { get; set; }
        public DateTime? InvoiceDate { get; set; }
        public string InvoiceNumber { get; set; }
        public decimal? Kg { get; set; }
        public string LicensePlate { get; set; }
        public DateTime? LocalTimeCreatedAt { get; set; }
        public decimal? M2 { get; set; }
        public decimal? NetAmount { get; set; }
        public string PaymentMethodDescription { get; set; }
        public string SalesAgentDescription { get; set; }
        public string SeriesDescription { get; set; }
        /// <summary>
        /// StateDescription holds a resource key, not display text. TransplatedState checks it for
        /// null first because ResourceManager.GetString throws on a null name. With that check, a
        /// missing state yields null, and a key not found in the resources also yields null.
        /// </summary>
        public string StateDescription { get; set; }
        public string SubCarrierDescription { get; set; }
        public string TransportArea { get; set; }
        public string TransportTypeDescription { get; set; }
        public decimal? TripCost { get; set; }
        public string TripDocumentNumber { get; set; }
        public decimal? TripExtraCost { get; set; }
        public string Username { get; set; }
        public string VehicleTypeDescription { get; set; }
        /// <summary>
        /// The state's resource key translated to the current language.
        /// </summary>
        public string TransplatedState => StateDescription == null ? null : Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString(StateDescription);
    }
}
