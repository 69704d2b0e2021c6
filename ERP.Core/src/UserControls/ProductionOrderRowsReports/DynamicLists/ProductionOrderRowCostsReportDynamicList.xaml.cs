/*
 * Only loads the costs report list's XAML; with no data context set here, bindings use one from a
 * parent element or the caller.
 */
#region

using System.Windows.Controls;
using ERP.Core.ViewModels;

#endregion

namespace ERP.Core.UserControls.ProductionOrderRowsReports.DynamicLists
{
    public partial class ProductionOrderRowCostsReportDynamicList : UserControl, DynaUserControl
    {
        public ProductionOrderRowCostsReportDynamicList()
        {
            InitializeComponent();
        }
    }
}
