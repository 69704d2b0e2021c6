/*
 * A report control that implements DynaUserControl. Its data context is an
 * OrdersSheetWasteControlReportViewModel constructed with "OSWC", assigned before the XAML loads
 * so bindings see it immediately.
 */
using System.Windows.Controls;

using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DynaReports.OrdersSheetWasteControlReport
{
    /// <summary>
    /// Interaction logic for OrdersSheetWasteControlReport.xaml
    /// </summary>
    public partial class OrdersSheetWasteControlReport : UserControl, DynaUserControl
    {
        public OrdersSheetWasteControlReport()
        {
            this.DataContext = new OrdersSheetWasteControlReportViewModel("OSWC");
            InitializeComponent();
        }
    }
}
