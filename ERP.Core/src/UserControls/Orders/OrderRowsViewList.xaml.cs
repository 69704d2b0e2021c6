/*
 * Shows the order rows list, with each instance creating its own view model before its XAML loads.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.OrderRowsViews;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders
{
    public partial class OrderRowsViewList : UserControl
    {
        public OrderRowsViewList()
        {
            DataContext = new OrderRowsViewListViewModel();
           InitializeComponent();
        }
    }
}
