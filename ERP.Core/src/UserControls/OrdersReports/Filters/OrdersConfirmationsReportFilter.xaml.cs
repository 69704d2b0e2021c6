/*
 * Filter control for the orders confirmations report; each instance creates its own report view
 * model as data context before loading its XAML.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.OrdersReports.Filters
{
    public partial class OrdersConfirmationsReportFilter : UserControl, DynaUserControl
    {
        public OrdersConfirmationsReportFilter()
        {
            DataContext = new OrdersConfirmationsReportViewModel();
            InitializeComponent();
        }
    }
}
