/*
 * Code-behind for an order-adding control offering three ways to build its
 * SheetsOrderAddViewModel: from scratch, from an existing OrderModel, or from an order id. Each
 * constructor assigns the DataContext first and then loads the XAML.
 */
using System.Windows.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.SheetsOrderRows;
using ERP.Database;

namespace ERP.Core.UserControls.SheetsOrders
{
    /// <summary>
    ///     Logica di interazione per SheetsOrderAdd.xaml
    /// </summary>
    public partial class SheetsOrderAdd : UserControl, DynaUserControl
    {
        #region Constructor

        public SheetsOrderAdd()
        {
            // With no arguments the control builds its own OrdersEditableListViewModel, passing
            // true, and a new empty OrderModel.
            DataContext = new SheetsOrderAddViewModel(new OrdersEditableListViewModel(true), new OrderModel());
            InitializeComponent();
        }

        public SheetsOrderAdd(OrdersEditableListViewModel editableListViewModel, OrderModel orderModel)
        {
            DataContext = new SheetsOrderAddViewModel(editableListViewModel, orderModel);
            InitializeComponent();
        }

        public SheetsOrderAdd(OrdersEditableListViewModel editableListViewModel, int orderId)
        {
            // Only the id reaches the view model here; no OrderModel is supplied.
            DataContext = new SheetsOrderAddViewModel(editableListViewModel, orderId);
            InitializeComponent();
        }

        #endregion
    }
}
