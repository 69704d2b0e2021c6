/*
 * Creates a ready stocks report view model as the filter's own data context, then loads the XAML,
 * so the filter's bindings resolve against that view model rather than an inherited one.
 */
#region

using System.ComponentModel.DataAnnotations;
using System.Windows.Controls;
using ERP.Core.ViewModels;

#endregion

namespace ERP.Core.UserControls.ProductionOrderRowsReports.Filters
{
    public partial class ProductionOrderRowsReadyStocksReportFilter : UserControl, DynaUserControl
    {
        public ProductionOrderRowsReadyStocksReportFilter()
        {
            DataContext = new ProductionOrderRowsReadyStocksReportViewModel();
            InitializeComponent();
        }
    }
}
