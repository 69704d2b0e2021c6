using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.ViewModels.RollCutOrders;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.RollCutOrders
{
    /// <summary>
    /// Interação lógica para OLD_RollCutOrderEdit.xaml
    /// </summary>
    public partial class OLD_RollCutOrderEdit : UserControl
    {
        /// <summary>
        /// Initializes a new instance of <see cref="OLD_RollCutOrderEdit"/>
        /// </summary>
        /// <param name="editableListViewModel">An editable list view model of <see cref="Models.RollCutOrderModel"/> to be used as DataContext for <see cref="RollCutOrderEditViewModel"/></param>
        /// <param name="orderId">An <paramref name="orderId"/> to be used as DataContext for <see cref="RollCutOrderEditViewModel"/></param>
        public OLD_RollCutOrderEdit(IEditableListViewModel<Models.RollCutOrderModel, Order> editableListViewModel, int orderId)
        {
            // This uses the roll-cut-specific view model and RollCutOrderModel list, unlike
            // RollCutOrderEdit, which uses the cases order view model.
            this.DataContext = new RollCutOrderEditViewModel(editableListViewModel, orderId);
            InitializeComponent();
        }
    }
}
