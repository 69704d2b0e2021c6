using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.RollCutOrders
{
    /// <summary>
    /// Interação lógica para RollCutOrderAdd.xaml
    /// </summary>
    public partial class RollCutOrderAdd : UserControl, DynaUserControl
    {

        /// <summary>
        /// Initializes a new instance of <see cref="RollCutOrderAdd"/> user control
        /// </summary>
        public RollCutOrderAdd()
        {
            // Without a DataContext, bindings stay unresolved until a host assigns one.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of <see cref="RollCutOrderAdd"/> user control
        /// </summary>
        /// <param name="editableListViewModel">An <see cref="OrdersEditableListViewModel"/> to be used as DataContext for <see cref="CasesOrderAddViewModel"/></param>
        /// <param name="orderModel">An <see cref="OrderModel"/> to be used as DataContext for <see cref="CasesOrderAddViewModel"/></param>
        public RollCutOrderAdd(OrdersEditableListViewModel editableListViewModel, OrderModel orderModel)
        {
            // Roll-cut orders reuse the cases order view model, and OrderModel.RollCutOrderId
            // selects the roll-cut order type.
            this.DataContext = new CasesOrderAddViewModel(editableListViewModel, orderModel, OrderModel.RollCutOrderId);
            InitializeComponent();
        }
    }
}
