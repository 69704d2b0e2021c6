/*
 * Holds one estimate search row for DYNASEARCH_Estimates, tying a customer, bill of materials and
 * cost to an optional destination, quote row, sales and production order rows, user and series.
 * All values are plain auto-properties filled by Entity Framework; only IsSelected notifies.
 */
using System;

namespace ERP.Database.DynaSearchs
{
    public class EstimateDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }
        /// <summary>
        /// CustomerId, BomId and CostId are non-nullable, so every row needs them, while the other
        /// links below may be null.
        /// </summary>
        public int CustomerId { get; set; }
        public Nullable<int> DestinationId { get; set; }
        public int BomId { get; set; }
        public int CostId { get; set; }
        public Nullable<int> QuoteRowId { get; set; }
        public Nullable<int> ProductionOrderRowId { get; set; }
        public Nullable<int> SalesOrderRowId { get; set; }
        public Nullable<int> UserId { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName1 { get; set; }
        public string DestinationCode { get; set; }
        public string DestinationName1 { get; set; }
        public string BomCode { get; set; }
        public string Description1 { get; set; }
        /// <summary>
        /// Cost is text, separate from the numeric CostId above.
        /// </summary>
        public string Cost { get; set; }
        /// <summary>
        /// Date is required, but QuoteDate and OrderDate are nullable, so code must check them
        /// before use.
        /// </summary>
        public System.DateTime Date { get; set; }
        public decimal Quantity { get; set; }
        public Nullable<decimal> TotalPrice { get; set; }
        public Nullable<decimal> UnitPrice { get; set; }
        public string QuoteDocumentNumber { get; set; }
        public Nullable<System.DateTime> QuoteDate { get; set; }
        public string OrderDocumentNumber { get; set; }
        public Nullable<System.DateTime> OrderDate { get; set; }
        public string UserUsername { get; set; }
        public Nullable<int> SeriesId { get; set; }
        public string SeriesCode { get; set; }
        public string SeriesDescription { get; set; }
    }
}
