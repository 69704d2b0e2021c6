/*
 * Advanced filter panel for purchase requests. Its view model wraps the search view model passed
 * in, which is a BaseFilterViewModel over PurchaseRequestModel and the Database.PurchaseRequest
 * entity.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseRequests
{
    /// <summary>
    /// Interaction logic for PurchaseRequestsAdvancedFilter.xaml
    /// </summary>
    public partial class PurchaseRequestsAdvancedFilter : UserControl, DynaUserControl
    {
        /// <summary>
        /// With no search view model given, no filter view model exists, so the data context must
        /// come from the host.
        /// </summary>
        public PurchaseRequestsAdvancedFilter()
        {
            InitializeComponent();
        }
        public PurchaseRequestsAdvancedFilter(BaseFilterViewModel<Models.PurchaseRequestModel, Database.PurchaseRequest> searchViewModel)
        {
            DataContext = new PurchaseRequestsAdvancedFilterViewModel(searchViewModel);
            InitializeComponent();
        }
    }
}
