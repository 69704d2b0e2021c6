/*
 * Holds one quote row as auto-properties: customer and agents, dates, status, payment and
 * transport terms, and the quote's rows in a collection that the constructor starts empty.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database.Views
{
    /// <summary>
    /// A quote in the list: customer, agents, dates, status, terms, discounts and its rows.
    /// </summary>
    public class QuoteItem : BaseViewItem
    {
        public QuoteItem()
        {
            // Starting empty lets callers add or count rows with no null check; the public setter
            // can still replace the collection.
            QuoteRowItems = new ObservableCollection<QuoteRowItem>();
        }

        public override int Id { get; set; }
        public int? Commercial2Id { get; set; }
        public int? Commercial3Id { get; set; }
        public int? CommercialId { get; set; }
        public int CustomerId { get; set; }
        public string CarriageTypeDescription { get; set; }
        public string CustomerName1 { get; set; }
        public string CustomerName2 { get; set; }
        public string CustomerName3 { get; set; }
        public string CustomerReference { get; set; }
        /// <summary>
        /// Discounts is one string rather than numeric fields, so it is shown as given and cannot
        /// be summed here.
        /// </summary>
        public string Discounts { get; set; }
        public DateTime DocumentDate { get; set; }
        /// <summary>
        /// ExpirationDate is non-nullable and reads DateTime.MinValue if unset, while NoticeDate
        /// stays null until set.
        /// </summary>
        public DateTime ExpirationDate { get; set; }
        public DateTime? NoticeDate { get; set; }
        public string PaymentMethodDescription { get; set; }
        public virtual ObservableCollection<QuoteRowItem> QuoteRowItems { get; set; }
        public int? QuoteStatusId { get; set; }
        public int? SalesAgent2Id { get; set; }
        public int? SalesAgentId { get; set; }
        public int SeriesId { get; set; }
        public string DocumentNumber { get; set; }
        public string TransportTypeDescription { get; set; }
    }
}
