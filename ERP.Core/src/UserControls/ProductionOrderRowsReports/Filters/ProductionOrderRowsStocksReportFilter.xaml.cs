/*
 * Creates a stocks report view model from the ProductionOrderRowsStocksReport namespace as the
 * filter's data context, then loads the XAML.
 */
#region

using System.ComponentModel.DataAnnotations;
using System.Windows.Controls;
using ERP.Core.ViewModels.DynaReports.ProductionOrderRowsStocksReport;

#endregion

namespace ERP.Core.UserControls.ProductionOrderRowsReports.Filters
{
    public partial class ProductionOrderRowsStocksReportFilter : UserControl, DynaUserControl
    {
        public ProductionOrderRowsStocksReportFilter()
        {
            // Unlike the sibling filters, this one passes a fixed string argument to the view
            // model constructor.
            DataContext = new ProductionOrderRowsStocksReportViewModel("GPC");
            InitializeComponent();
        }
    }
}
