/*
 * Filter panel that gives itself a new CartonProductionOrderRowsStocksReportViewModel as
 * DataContext and then loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.ProductionOrderRowsReports.Filters
{
    public partial class CartonProductionOrderRowsStocksReportFilter : UserControl, DynaUserControl
    {
        public CartonProductionOrderRowsStocksReportFilter()
        {
            // The DataContext is set before InitializeComponent, so bindings in the markup find
            // their source as soon as they are created.
            DataContext = new CartonProductionOrderRowsStocksReportViewModel();
            InitializeComponent();
        }
    }
}
