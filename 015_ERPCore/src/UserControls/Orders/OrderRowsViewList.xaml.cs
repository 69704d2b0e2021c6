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
            // These are the same view model options the sales agent list uses, so both lists load
            // assignable and repacking details.
            DataContext = new OrderRowsViewListViewModel(bringAssignableDetails: true, bringRepackingDetails: true);
           InitializeComponent();
        }
    }
}
