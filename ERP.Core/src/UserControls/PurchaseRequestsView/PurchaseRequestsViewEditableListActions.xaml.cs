/*
 * An action bar that shares the caller's PurchaseRequestsViewListViewModel: it sets that instance
 * as DataContext before loading the XAML, so its bindings act on the same list state.
 */
using ERP.Core.ViewModels.PurchaseRequestsView;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseRequestsView
{
    /// <summary>
    /// Interaction logic for PurchaseRequestsViewEditableListActions.xaml
    /// </summary>
    public partial class PurchaseRequestsViewEditableListActions : UserControl
    {
        public PurchaseRequestsViewEditableListActions(PurchaseRequestsViewListViewModel dataContext)
        {
            DataContext = dataContext;
            InitializeComponent();
        }
    }
}
