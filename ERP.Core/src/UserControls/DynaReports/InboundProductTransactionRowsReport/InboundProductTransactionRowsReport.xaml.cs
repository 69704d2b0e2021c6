/*
 * Binds each InboundProductTransactionRowsReport control to a fresh
 * InboundProductTransactionRowsReportViewModel built from a fixed string.
 */
using ERP.Core.ViewModels.DynaReports.InboundProductTransactionRowsReport;
using System.Windows.Controls;


namespace ERP.Core.UserControls.DynaReports.InboundProductTransactionRowsReport
{
    /// <summary>
    /// Interaction logic for InboundProductTransactionRowsReport.xaml
    /// </summary>
    public partial class InboundProductTransactionRowsReport : UserControl
    {
        public InboundProductTransactionRowsReport()
        {
            // Each report control here passes its view model a different string. This one is set
            // before InitializeComponent, so the XAML loads with the view model already in place.
            this.DataContext = new InboundProductTransactionRowsReportViewModel("ZZZ");

            InitializeComponent();
        }

    }
}
