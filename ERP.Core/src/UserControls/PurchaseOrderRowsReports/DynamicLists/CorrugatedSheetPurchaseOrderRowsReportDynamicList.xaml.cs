/*
 * Code-behind for a WPF list control that only builds its XAML view.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseOrderRowsReports.DynamicLists
{
    public partial class CorrugatedSheetPurchaseOrderRowsReportDynamicList : UserControl, DynaUserControl
    {
        /// <summary>
        /// No DataContext is set here, so bindings use whatever is inherited from the parent
        /// element.
        /// </summary>
        public CorrugatedSheetPurchaseOrderRowsReportDynamicList()
        {
            InitializeComponent();
        }
    }
}
