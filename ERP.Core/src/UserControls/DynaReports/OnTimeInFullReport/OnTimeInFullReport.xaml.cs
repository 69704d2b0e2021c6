/*
 * Ties the on-time-in-full report view to its view model and marks the control with the
 * DynaUserControl interface.
 */
using System.Windows.Controls;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DynaReports.OnTimeInFullReport
{
    public partial class OnTimeInFullReport : UserControl, DynaUserControl
    {
        public OnTimeInFullReport()
        {
            DataContext = new OnTimeInFullReportViewModel("OTIF");
            InitializeComponent();
        }
    }
}
