/*
 * Gives the report view a fresh view model keyed by a fixed string, and only then loads its
 * markup.
 */
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.FiscalMovementsRegisterReports
{
    /// <summary>
    /// Interaction logic for FiscalMovementsRegisterReport.xaml
    /// </summary>
    public partial class FiscalMovementsRegisterReport : UserControl, DynaUserControl
    {
        public FiscalMovementsRegisterReport()
        {
            // Each control instance gets its own view model, so two open copies of the report
            // share no view-model state.
            this.DataContext = new FiscalMovementsRegisterReportViewModel("FMR");
            InitializeComponent();
        }
    }
}
