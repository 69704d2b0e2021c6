/*
 * Each ProductionOrderRowsStocksReport control gets a new
 * ProductionOrderRowsStocksReportViewModel, built from a fixed string, as its DataContext.
 */
using ERP.Core.ViewModels.DynaReports.ProductionOrderRowsStocksReport;
using System.Windows.Controls;


namespace ERP.Core.UserControls.DynaReports.ProductionOrderRowsStocksReport
{
    /// <summary>
    /// Interaction logic for ProductionOrderRowsStocksReport.xaml
    /// </summary>
    public partial class ProductionOrderRowsStocksReport : UserControl
    {
        public ProductionOrderRowsStocksReport()
        {
            // Assigned before InitializeComponent, so the XAML bindings resolve against it from
            // the start.
            this.DataContext = new ProductionOrderRowsStocksReportViewModel("GPC");

            InitializeComponent();
        }

    }
}
