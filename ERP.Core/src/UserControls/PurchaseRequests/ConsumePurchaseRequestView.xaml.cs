/*
 * Code-behind for a WPF user control that displays a purchase request by reusing
 * PurchaseRequestEditViewModel, with its IsOpenedInView flag set and a new WindowActions.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.ViewModels;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ERP.Core.UserControls.PurchaseRequests
{
    public partial class ConsumePurchaseRequestView : System.Windows.Controls.UserControl, DynaUserControl
    {
        #region Constructor
        public ConsumePurchaseRequestView()
        {
            InitializeComponent();
        }

        public ConsumePurchaseRequestView(PurchaseRequestsEditableListViewModel editableListViewModel, int purchaseRequestId)
        {
            // The flag and WindowActions are set on the new view model before InitializeComponent,
            // so bindings created while the XAML loads already see them.
            this.DataContext = new PurchaseRequestEditViewModel(editableListViewModel, purchaseRequestId);
            (this.DataContext as PurchaseRequestEditViewModel).IsOpenedInView = true;
            (this.DataContext as PurchaseRequestEditViewModel).WindowActions = new WindowActions();
            InitializeComponent();
        }
        #endregion
    }
}
