/*
 * Code-behind for the actions of an editable purchase-request list. The caller supplies the list
 * view model, and it becomes the data context as it is, without any wrapper.
 */
using ERP.Core.ViewModels.PurchaseRequestsView;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseRequestsView
{
    /// <summary>
    ///     Interaction logic for ConsumePurchaseRequestsViewEditableListActions.xaml
    /// </summary>
    public partial class ConsumePurchaseRequestsViewEditableListActions : UserControl
    {
        public ConsumePurchaseRequestsViewEditableListActions(PurchaseRequestsViewListViewModel dataContext)
        {
            DataContext = dataContext;
            InitializeComponent();
        }
    }
}
