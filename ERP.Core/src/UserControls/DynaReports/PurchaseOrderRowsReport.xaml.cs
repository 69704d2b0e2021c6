/*
 * Two DynaUserControl report controls: an actions control that only loads XAML, and a report
 * control with its own view model.
 */
using ERP.Core.ViewModels.DynaReports;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports
{
    public partial class PurchaseOrderRowsReportWindowActions : UserControl, DynaUserControl
    {
        public PurchaseOrderRowsReportWindowActions()
        {
            InitializeComponent();
        }
    }

    public partial class PurchaseOrderRowsReport : UserControl, DynaUserControl
    {
        public PurchaseOrderRowsReport()
        {
            // The view model is set before InitializeComponent, so elements built from the XAML
            // already see this DataContext.
            DataContext = new PurchaseOrderRowsReportViewModel("PORR");
            InitializeComponent();
        }
    }
}
