/*
 * Filter control that sets a new AlarmStocksProductsReportViewModel as its DataContext before
 * loading its XAML, so markup bindings target it.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductsReports.Filters
{
    public partial class AlarmStocksReportFilter : UserControl, DynaUserControl
    {
        public AlarmStocksReportFilter()
        {
            DataContext = new AlarmStocksProductsReportViewModel();
            InitializeComponent();
        }
    }
}
