/*
 * Code-behind for a purchase-request filter control. It wraps a shared filter view model in a
 * purchase-request filter view model and makes that wrapper its data context.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.PurchaseRequestsView;
using ERP.Database.Views;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseRequestsView
{
    /// <summary>
    ///     Interaction logic for ConsumePurchaseRequestsViewAdvancedFilter.xaml
    /// </summary>
    public partial class ConsumePurchaseRequestsViewAdvancedFilter : UserControl, DynaUserControl
    {

        /// <summary>
        /// This constructor leaves DataContext unset, so the control inherits the data context of
        /// its parent element.
        /// </summary>
        public ConsumePurchaseRequestsViewAdvancedFilter()
        {
            InitializeComponent();
        }

        public ConsumePurchaseRequestsViewAdvancedFilter(BaseViewFilterViewModel<PurchaseRequestItem> searchViewModel)
        {
            DataContext = new PurchaseRequestsViewAdvancedFilterViewModel(searchViewModel);
            InitializeComponent();
        }
    }
}
