/*
 * Holds two controls: the report, bound to a new
 * SubcontractorProductTransactionRowsReportViewModel built from a fixed string, and an options
 * control that only loads its XAML.
 */
using ERP.Core.ViewModels.DynaReports.SubcontractorProductTransactionRowsReport;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.SubcontractorProductTransactionRowsReport
{
    /// <summary>
    /// Interaction logic for SubcontractorProductTransactionRowsReport.xaml
    /// </summary>
    public partial class SubcontractorProductTransactionRowsReportCrystalOptions : UserControl
    {
        /// <summary>
        /// No DataContext is set here, so bindings in this control use the DataContext it inherits
        /// from its parent element.
        /// </summary>
        public SubcontractorProductTransactionRowsReportCrystalOptions()
        {
            InitializeComponent();
        }


    }
    public partial class SubcontractorProductTransactionRowsReport : UserControl
    {
        public SubcontractorProductTransactionRowsReport()
        {
            // Set before InitializeComponent, so the XAML bindings load against it.
            this.DataContext = new SubcontractorProductTransactionRowsReportViewModel("SCPT");

            InitializeComponent();

        }

    }
}
