/*
 * Carries one flat row that ties an advance invoice row to a customer, product, order and document
 * data and a single Amount. The sales order row, divert row and credit note row may each be
 * absent. It derives from BaseViewItem, has no logic of its own, and every member is an
 * auto-property set by whatever fills the row.
 */
using System;
using ERP.Database.Views;

namespace ERP.Database
{
    public class GetAdvanceInvoiceDivertsStatusResult : BaseViewItem
    {
        public int? SalesOrderRowId { get; set; }

        /// <summary>
        /// This id is a plain int and is never null, unlike the divert, credit note, link and
        /// product ids below; if it is never set it reads 0.
        /// </summary>
        public int AdvanceInvoiceRowId { get; set; }

        public int? DivertRowId { get; set; }
        public int? CreditNoteRowId { get; set; }
        public int? LinkId { get; set; }
        public int? ProductId { get; set; }
        public int CustomerId { get; set; }

        public bool? SalesOrderRowIsClosed { get; set; }

        public decimal? SalesOrderRowAdvanceInvoicePercentage { get; set; }

        public string CustomerCode { get; set; }

        public string CustomerName1 { get; set; }

        public string OrderFullName { get; set; }

        public DateTime? OrderDate { get; set; }

        public string OrderCustomerReference { get; set; }

        public string ProductCode { get; set; }

        public string ProductCustomerReference { get; set; }

        public string ProductDescription1 { get; set; }

        public string Type { get; set; }

        public string DocumentNumber { get; set; }

        /// <summary>
        /// DocumentDate is non-nullable and reads DateTime.MinValue if never set, whereas OrderDate
        /// and InvoiceDate are nullable.
        /// </summary>
        public DateTime DocumentDate { get; set; }

        public string InvoiceNumber { get; set; }

        public DateTime? InvoiceDate { get; set; }

        public string Description1 { get; set; }
        public string Description2 { get; set; }
        public string Description3 { get; set; }

        public decimal Amount { get; set; }
    }
}
