/*
 * Only loads the stocks report list's XAML; with no data context set here, bindings use one from a
 * parent element or the caller.
 */
#region

using System.Windows.Controls;
using ERP.Core.ViewModels;

#endregion

namespace ERP.Core.UserControls.ProductionOrderRowsReports.DynamicLists
{
    public partial class ProductionOrderRowsStocksReportDynamicList : UserControl, DynaUserControl
    {
        public ProductionOrderRowsStocksReportDynamicList()
        {
            InitializeComponent();
        }
    }
}
