using System.Windows.Controls;

namespace ERP.Core.UserControls.OrdersReports.DynamicLists
{
    /// <summary>
    /// The orders the confirmations report found, each with the check that picks it for printing
    /// or sending; its data context is the report's view model.
    /// </summary>
    public partial class OrdersConfirmationsReportDynamicList : UserControl, DynaUserControl
    {
        public OrdersConfirmationsReportDynamicList()
        {
            InitializeComponent();
        }
    }
}
