using ERP.Database;
using ERP.Database.Views;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// One exported line of the invoice payments check: a row of a paid invoice with its payment's
    /// header, amounts and commissions as text.
    /// </summary>
    public class InvoicePaymentsCheckExportItem : BaseViewItem
    {
        public InvoicePayment InvoicePayment { get; set; }
        public string CustomerFullName { get; set; }
        public string SalesAgentFullName { get; set; }
        public string SalesAgent2FullName { get; set; }
        public string InvoiceDate { get; set; }
        public string PaymentDate { get; set; }
        public string InvoiceNumber { get; set; }
        public Product Product { get; set; }
        public string AmountString { get; set; }
        public string CommissionString { get; set; }
        public string Commission2String { get; set; }
        public string SalesAgentCommissionString { get; set; }
        public string SalesAgent2CommissionString { get; set; }
        public string CommissionSumString { get; set; }
    }
}
