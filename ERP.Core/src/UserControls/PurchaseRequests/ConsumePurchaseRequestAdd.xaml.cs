/*
 * Code-behind for a WPF user control that adds a purchase request. The two-argument constructor
 * attaches a PurchaseRequestAddViewModel, built from the list view model and the model, before the
 * XAML is loaded.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.ViewModels;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ERP.Core.UserControls.PurchaseRequests
{
    public partial class ConsumePurchaseRequestAdd : System.Windows.Controls.UserControl, DynaUserControl
    {
        #region Constructor
        /// <summary>
        /// Leaves DataContext unset, so the control's bindings use whatever DataContext it
        /// inherits.
        /// </summary>
        public ConsumePurchaseRequestAdd()
        {
            InitializeComponent();
        }

        public ConsumePurchaseRequestAdd(PurchaseRequestsEditableListViewModel editableListViewModel, Models.PurchaseRequestModel model)
        {
            this.DataContext = new PurchaseRequestAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
        #endregion
    }
}
