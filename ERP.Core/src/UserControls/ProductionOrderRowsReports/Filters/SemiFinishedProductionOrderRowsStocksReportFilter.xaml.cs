/*
 * Creates a semi-finished stocks report view model as the filter's own data context before loading
 * the XAML, so the filter's bindings resolve against it rather than an inherited context.
 */
#region

using System.ComponentModel.DataAnnotations;
using System.Windows.Controls;
using ERP.Core.ViewModels;

#endregion

namespace ERP.Core.UserControls.ProductionOrderRowsReports.Filters
{
    public partial class SemiFinishedProductionOrderRowsStocksReportFilter : UserControl, DynaUserControl
    {
        public SemiFinishedProductionOrderRowsStocksReportFilter()
        {
            DataContext = new SemiFinishedProductionOrderRowsStocksReportViewModel();
            InitializeComponent();
        }
    }
}
