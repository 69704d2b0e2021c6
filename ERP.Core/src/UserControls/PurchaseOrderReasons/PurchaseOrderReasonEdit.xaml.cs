/*
 * Purchase order reason edit form; the two-argument constructor binds it to an edit view model
 * given the owning list view model and the reason's id.
 */
namespace ERP.Core.UserControls.PurchaseOrderReasons
{
    using System.Windows.Controls;
    using ERP.Core.ViewModels;

    /// <summary>
    /// Interaction logic for PurchaseOrderReasonEdit.xaml
    /// </summary>
    public partial class PurchaseOrderReasonEdit : UserControl, DynaUserControl
    {
        public PurchaseOrderReasonEdit()
        {
            InitializeComponent();
        }

        public PurchaseOrderReasonEdit(PurchaseOrderReasonsEditableListViewModel editableListViewModel, int purchaseOrderReasonId)
        {
            // Assigned before InitializeComponent so XAML bindings resolve against this view model
            // from the start.
            DataContext = new PurchaseOrderReasonEditViewModel(editableListViewModel, purchaseOrderReasonId);
            InitializeComponent();
        }
    }
}
