/*
 * Code-behind for an order-editing control. With arguments, it builds a CasesOrderEditViewModel
 * for the given order id, and isView defaults to false.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CasesOrders
{
    /// <summary>
    /// Lógica de interacción para CasesOrderEdit.xaml
    /// </summary>
    public partial class CasesOrderEdit : UserControl, DynaUserControl
    {
        public CasesOrderEdit()
        {
            InitializeComponent();
        }

        public CasesOrderEdit(OrdersEditableListViewModel editableListViewModel, int orderId, bool isView = false)
        {
            // The view model is assigned before the markup loads, so bindings resolve against it
            // from the start.
            DataContext = new CasesOrderEditViewModel(editableListViewModel, orderId, isView);

            InitializeComponent();
        }
    }
}
