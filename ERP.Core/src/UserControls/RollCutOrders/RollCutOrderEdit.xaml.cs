using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.RollCutOrders
{
    /// <summary>
    /// Interação lógica para RollCutOrderEdit.xaml
    /// </summary>
    public partial class RollCutOrderEdit : UserControl, DynaUserControl
    {

        /// <summary>
        /// Initializes a new instance of <see cref="RollCutOrderEdit"/> user control
        /// </summary>
        public RollCutOrderEdit()
        {
            // Without a DataContext, bindings stay unresolved until a host assigns one.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of <see cref="RollCutOrderEdit"/> user control
        /// </summary>
        /// <param name="editableListViewModel">An <see cref="OrdersEditableListViewModel"/> to be used as DataContext for <see cref="CasesOrderEditViewModel"/></param>
        /// <param name="orderId">An orderId to be used as DataContext for <see cref="CasesOrderEditViewModel"/></param>
        /// <param name="isView">A boolean value</param>
        public RollCutOrderEdit(OrdersEditableListViewModel editableListViewModel, int orderId, bool isView = false)
        {
            // The explicit cast to the generic editable-list interface is what the cases edit view
            // model constructor takes. isView is passed on unchanged.
            this.DataContext = new CasesOrderEditViewModel((IEditableListViewModel<OrderModel, Order>)editableListViewModel, orderId, isView);
            InitializeComponent();
        }
    }
}
