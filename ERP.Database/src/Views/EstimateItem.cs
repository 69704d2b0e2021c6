/*
 * Holds one estimate as a flat list row of auto-properties. It overrides BaseViewItem's Id and
 * pairs ids with display strings for the customer and destination. Each value is filled and read
 * directly, with no computed members.
 */
using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// An estimate in the list: BOM, customer, destination, agents, quantity, prices and the quote or order it went into.
    /// </summary>
    public class EstimateItem : BaseViewItem
    {
        public override int Id { get; set; }
        public int BomId { get; set; }
        public string BomCode { get; set; }
        public int BomType { get; set; }
        public int? Commercial2Id { get; set; }
        public int? Commercial3Id { get; set; }
        public int? CommercialId { get; set; }
        public decimal Cost { get; set; }
        public string CustomerCode { get; set; }
        public int? CustomerId { get; set; }
        public string CustomerName1 { get; set; }
        public string Description1 { get; set; }
        public string DestinationCode { get; set; }
        public string DestinationName1 { get; set; }
        public bool IsInQuote { get; set; }
        /// <summary>
        /// OrderDate is nullable, while QuoteDate and Date are non-nullable and read
        /// DateTime.MinValue when unassigned.
        /// </summary>
        public DateTime? OrderDate { get; set; }
        public string OrderDocumentNumber { get; set; }
        public decimal Quantity { get; set; }
        public DateTime QuoteDate { get; set; }
        public string QuoteDocumentNumber { get; set; }
        public int? SalesAgent2Id { get; set; }
        public int? SalesAgentId { get; set; }
        public int? SeriesId { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// TotalPrice and UnitPrice are nullable and independent of each other; neither is computed
        /// from Quantity here.
        /// </summary>
        public decimal? TotalPrice { get; set; }
        public decimal? UnitPrice { get; set; }
        public int? UserId { get; set; }
        public string UserUsername { get; set; }
    }
}
