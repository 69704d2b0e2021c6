/*
 * Sales-agent order rows list that sets a new OrderRowsViewListViewModel as its data context
 * before loading the XAML, so bindings start against it.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.OrderRowsViews;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders
{
    public partial class SalesAgentOrderRowsViewList : UserControl
    {
        public SalesAgentOrderRowsViewList()
        {
            DataContext = new OrderRowsViewListViewModel();
            InitializeComponent();
        }
    }
}
