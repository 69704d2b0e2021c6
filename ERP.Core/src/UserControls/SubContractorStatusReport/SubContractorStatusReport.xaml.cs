/*
 * Code-behind for the subcontractor status report: each instance creates a new
 * SubContractorStatusReportViewModel as its DataContext before InitializeComponent builds the
 * XAML, so report state is not shared between instances.
 */
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.UserControls.Styles.Components.Grids;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SubContractorStatusReport
{
    /// <summary>
    /// Logica di interazione per SubContractorStatusReport.xaml
    /// </summary>
    public partial class SubContractorStatusReport : UserControl
    {
        public SubContractorStatusReport()
        {
            DataContext = new ViewModels.SubContractorStatusReport.SubContractorStatusReportViewModel();
            InitializeComponent();
        }
    }
}
