/*
 * Code-behind for a purchase-request filter control. It wraps the given filter view model in a
 * purchase-request filter view model and uses the wrapper as its data context.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.PurchaseRequestsView;
using ERP.Database.Views;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseRequestsView
{
    /// <summary>
    ///     Interaction logic for PurchaseRequestsViewAdvancedFilter.xaml
    /// </summary>
    public partial class PurchaseRequestsViewAdvancedFilter : UserControl, DynaUserControl
    {

        /// <summary>
        /// With no filter view model given, DataContext stays unset and is inherited from the
        /// parent element.
        /// </summary>
        public PurchaseRequestsViewAdvancedFilter()
        {
            InitializeComponent();
        }

        public PurchaseRequestsViewAdvancedFilter(BaseViewFilterViewModel<PurchaseRequestItem> searchViewModel)
        {
            DataContext = new PurchaseRequestsViewAdvancedFilterViewModel(searchViewModel);
            InitializeComponent();
        }
    }
}
