/*
 * Code-behind for a WPF report filter control bound to a new report view model.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseOrderRowsReports.Filters
{
    public partial class PurchaseOrderRowsReportFilter : UserControl, DynaUserControl
    {
        public PurchaseOrderRowsReportFilter()
        {
            // A new view model per instance keeps each filter's state separate from other open
            // filters.
            DataContext = new PurchaseOrderRowsReportViewModel();

            InitializeComponent();
        }
    }
}
