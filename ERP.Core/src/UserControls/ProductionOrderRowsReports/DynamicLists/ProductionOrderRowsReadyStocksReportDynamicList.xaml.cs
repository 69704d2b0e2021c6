/*
 * Only loads the ready stocks report list's XAML; no data context is set here, so bindings use one
 * from a parent element or the caller.
 */
#region

using System.Windows.Controls;
using ERP.Core.ViewModels;

#endregion

namespace ERP.Core.UserControls.ProductionOrderRowsReports.DynamicLists
{
    public partial class ProductionOrderRowsReadyStocksReportDynamicList : UserControl, DynaUserControl
    {
        public ProductionOrderRowsReadyStocksReportDynamicList()
        {
            InitializeComponent();
        }
    }
}
