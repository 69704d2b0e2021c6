/*
 * Gives each CartonProductionOrderRowsStocksReport control its own new
 * CartonProductionOrderRowsStocksReportViewModel, built from a fixed string, as the binding source
 * for its XAML.
 */
using ERP.Core.ViewModels.DynaReports;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.CartonProductionOrderRowsStocksReport
{
    /// <summary>
    /// Interaction logic for CartonProductionOrderRowsStocksReport.xaml
    /// </summary>
    public partial class CartonProductionOrderRowsStocksReport : UserControl
    {
        public CartonProductionOrderRowsStocksReport()
        {
            // Set before InitializeComponent, so the view model is already in place when the XAML
            // bindings load.
            this.DataContext = new CartonProductionOrderRowsStocksReportViewModel("CM190");

            InitializeComponent();
        }

    }
}
