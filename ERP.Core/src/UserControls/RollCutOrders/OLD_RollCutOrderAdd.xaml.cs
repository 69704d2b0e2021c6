/*
 * Code-behind for the roll-cut order add form. It wraps the caller's editable order list view
 * model and the order model being added in an add view model, which becomes the data context.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.RollCutOrders;
using ERP.Database;
using System.Windows;

namespace ERP.Core.UserControls.RollCutOrders
{
    /// <summary>
    ///     Interaction logic for OLD_RollCutOrderAdd.xaml
    /// </summary>
    public partial class OLD_RollCutOrderAdd
    {
        public OLD_RollCutOrderAdd(IEditableListViewModel<RollCutOrderModel, Order> editableListViewModel,
            RollCutOrderModel sheetsOrderModel)
        {
            DataContext = new RollCutOrderAddViewModel(editableListViewModel, sheetsOrderModel);
            InitializeComponent();
        }
    }
}
