/*
 * Filter control that sets a fresh FinishedGoodAlarmStocksProductsReportViewModel as DataContext
 * before InitializeComponent, so its markup bindings resolve to it.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductsReports.Filters
{
    public partial class FinishedGoodAlarmStocksReportFilter : UserControl, DynaUserControl
    {
        public FinishedGoodAlarmStocksReportFilter()
        {
            DataContext = new FinishedGoodAlarmStocksProductsReportViewModel();
            InitializeComponent();
        }
    }
}
