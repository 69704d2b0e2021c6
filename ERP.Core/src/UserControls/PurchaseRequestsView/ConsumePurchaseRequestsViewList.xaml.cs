/*
 * Code-behind for a purchase-request list control. It creates its own list view model, passing
 * true to that view model's constructor, and binds to it.
 */
using ERP.Core.ViewModels.PurchaseRequestsView;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseRequestsView
{
    /// <summary>
    ///     Interaction logic for ConsumePurchaseRequestsViewList.xaml
    /// </summary>
    public partial class ConsumePurchaseRequestsViewList : UserControl
    {

        public ConsumePurchaseRequestsViewList()
        {
            DataContext = new PurchaseRequestsViewListViewModel(true);
            InitializeComponent();
        }
    }
}
