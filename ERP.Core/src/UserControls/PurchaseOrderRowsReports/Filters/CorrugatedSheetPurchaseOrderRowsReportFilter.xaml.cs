/*
 * Code-behind for a WPF report filter control that binds to its own report view model.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseOrderRowsReports.Filters
{
    public partial class CorrugatedSheetPurchaseOrderRowsReportFilter : UserControl, DynaUserControl
    {
        public CorrugatedSheetPurchaseOrderRowsReportFilter()
        {
            // Each control instance creates a fresh view model, so filter values are not shared
            // between instances.
            DataContext = new CorrugatedSheetPurchaseOrderRowsReportViewModel();

            InitializeComponent();
        }
    }
}
