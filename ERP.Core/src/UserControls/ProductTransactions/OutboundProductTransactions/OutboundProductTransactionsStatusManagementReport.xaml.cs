/*
 * Status management report for outbound product transactions; its only constructor creates a
 * parameterless view model as the DataContext.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactions.OutboundProductTransactions
{
    public partial class OutboundProductTransactionsStatusManagementReport : UserControl, DynaUserControl
    {
        public OutboundProductTransactionsStatusManagementReport()
        {
            // Each instance gets its own new view model, assigned before the XAML loads.
            this.DataContext = new OutboundProductTransactionsStatusManagementReportViewModel();

            this.InitializeComponent();
        }
    }
}
