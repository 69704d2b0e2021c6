/*
 * Lists status views numbered 0 to 3 by position, so ActivePreInvoices is the default.
 */
namespace ERP.Constants.RecurringBilling
{
    public enum RecurrBillingManagerStatusView
    {
        ActivePreInvoices,
        PreinvoicesSentForApproval,
        Invoices,
        UnapprovedPreInvoices
    }
}
