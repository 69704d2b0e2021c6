/*
 * A report control that implements DynaUserControl. Before loading its XAML, it sets its data
 * context to a ConfirmedPalletsReportViewModel constructed with "CPR".
 */
using System.Windows.Controls;

using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DynaReports.ConfirmedPalletsReport
{
    /// <summary>
    /// Interaction logic for ConfirmedPalletsReport.xaml
    /// </summary>
    public partial class ConfirmedPalletsReport : UserControl, DynaUserControl
    {
        public ConfirmedPalletsReport()
        {
            DataContext = new ConfirmedPalletsReportViewModel("CPR");
            InitializeComponent();
        }
    }
}
