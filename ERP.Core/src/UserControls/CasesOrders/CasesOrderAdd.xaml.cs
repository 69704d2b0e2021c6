/*
 * Code-behind for an order-adding control. The constructor with arguments sets a new
 * CasesOrderAddViewModel as data context. The parameterless one only loads the markup.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CasesOrders
{
    /// <summary>
    /// Lógica de interacción para CasesOrderAdd.xaml
    /// </summary>
    public partial class CasesOrderAdd : UserControl, DynaUserControl
    {
        public CasesOrderAdd()
        {
            InitializeComponent();
        }

        public CasesOrderAdd(OrdersEditableListViewModel editableListViewModel, OrderModel orderModel)
        {
            // The data context is set before InitializeComponent, so markup bindings find the view
            // model already in place.
            DataContext = new CasesOrderAddViewModel(editableListViewModel, orderModel);

            InitializeComponent();
        }
    }
}
