/*
 * Hosts the outbound price adjustment report. It creates its own
 * OutboundProductTransactionPriceAdjustmentReportViewModel as data context with no arguments, so
 * each instance gets a fresh view model.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.ProductTransactions.OutboundProductTransactions;

namespace ERP.Core.UserControls.ProductTransactions.OutboundProductTransactions
{
    /// <summary>
    /// Logica di interaction per OutboundProductTransactionPriceAdjustmentReport.xaml
    /// </summary>
    public partial class OutboundProductTransactionPriceAdjustmentReport : DynaUserControl
    {
        public OutboundProductTransactionPriceAdjustmentReport()
        {
            DataContext = new OutboundProductTransactionPriceAdjustmentReportViewModel();
            InitializeComponent();
        }
    }
}
