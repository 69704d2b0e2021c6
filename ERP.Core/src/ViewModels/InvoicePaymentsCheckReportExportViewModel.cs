/*
 * Defines the thirteen export columns of the invoice payments check. Each column pairs a resource
 * label with a selector on an export item and a zero-based position. The constructor sets
 * PageLimit to zero and then loads the user's saved column setup through the base class.
 * LoadExportableFields lets the base run first, then replaces its column list with this one.
 * Amounts and commissions go out through their preformatted string properties rather than as raw
 * numbers.
 */
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Export columns of the invoice payments check, one line per row of each paid invoice.
    /// </summary>
    public class InvoicePaymentsCheckReportExportViewModel : BaseViewExportViewModel<InvoicePaymentsCheckExportItem>
    {
        public InvoicePaymentsCheckReportExportViewModel(ObservableCollection<InvoicePaymentsCheckExportItem> itemsCollection) : base(itemsCollection)
        {
            PageLimit = 0;
            LoadUserBaseViewExportableFields();
        }

        public override void LoadExportableFields()
        {
            base.LoadExportableFields();

            // The whole collection is replaced, not extended, so anything the base call put into
            // ExportableFields is dropped. The numbers 0 to 12 set the column order. Some labels
            // appear twice: columns 10 and 11 reuse the two sales agent labels for each agent's
            // commission, and column 12 reuses the commission label for the sum. Headers alone
            // therefore do not tell those columns apart.
            ExportableFields = new ObservableCollection<BaseViewExportableField<InvoicePaymentsCheckExportItem>>
            {
                new BaseViewExportableField<InvoicePaymentsCheckExportItem>(Resources.Entities_Default_Properties_Customer_Label, x => x.CustomerFullName, 0),
                new BaseViewExportableField<InvoicePaymentsCheckExportItem>(Resources.Entities_Customer_Properties_SalesAgent_Label, x => x.SalesAgentFullName, 1),
                new BaseViewExportableField<InvoicePaymentsCheckExportItem>(Resources.Entities_Customer_Properties_SalesAgent2_Label, x => x.SalesAgent2FullName, 2),
                new BaseViewExportableField<InvoicePaymentsCheckExportItem>(Resources.Entities_Default_Properties_InvoiceNumber_Label, x => x.InvoiceNumber, 3),
                new BaseViewExportableField<InvoicePaymentsCheckExportItem>(Resources.Entities_Default_Properties_InvoiceDate_Label, x => x.InvoiceDate, 4),
                new BaseViewExportableField<InvoicePaymentsCheckExportItem>(Resources.Entities_ProductTransaction_Properties_PaymentDate_Label, x => x.PaymentDate, 5),
                new BaseViewExportableField<InvoicePaymentsCheckExportItem>(Resources.Entities_ProductionOrderRow_Properties_Product_Label, x => x.Product.Code, 6),
                new BaseViewExportableField<InvoicePaymentsCheckExportItem>(Resources.Entities_ProductTransactionRow_Properties_Amount_Label, x => x.AmountString, 7),
                new BaseViewExportableField<InvoicePaymentsCheckExportItem>(Resources.Entities_Default_Properties_Commission_Label, x => x.CommissionString, 8),
                new BaseViewExportableField<InvoicePaymentsCheckExportItem>(Resources.Entities_Default_Properties_Commission2_Label, x => x.Commission2String, 9),
                new BaseViewExportableField<InvoicePaymentsCheckExportItem>(Resources.Entities_Customer_Properties_SalesAgent_Label, x => x.SalesAgentCommissionString, 10),
                new BaseViewExportableField<InvoicePaymentsCheckExportItem>(Resources.Entities_Customer_Properties_SalesAgent2_Label, x => x.SalesAgent2CommissionString, 11),
                new BaseViewExportableField<InvoicePaymentsCheckExportItem>(Resources.Entities_Default_Properties_Commission_Label, x => x.CommissionSumString, 12)
            };
        }
    }
}
