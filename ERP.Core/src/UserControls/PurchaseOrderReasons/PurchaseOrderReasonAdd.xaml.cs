/*
 * Purchase order reason add form; the two-argument constructor binds it to an add view model made
 * from the owning list view model and the reason model.
 */
namespace ERP.Core.UserControls.PurchaseOrderReasons
{
    using System.Windows.Controls;
    using ERP.Core.ViewModels;
    using ERP.Core.Models;

    /// <summary>
    /// Interaction logic for PurchaseOrderReasonAdd.xaml
    /// </summary>
    public partial class PurchaseOrderReasonAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext, so the control inherits one from its parent unless the XAML sets
        /// it.
        /// </summary>
        public PurchaseOrderReasonAdd()
        {
            InitializeComponent();
        }

        public PurchaseOrderReasonAdd(PurchaseOrderReasonsEditableListViewModel editableListViewModel, PurchaseOrderReasonModel model)
        {
            DataContext = new PurchaseOrderReasonAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
