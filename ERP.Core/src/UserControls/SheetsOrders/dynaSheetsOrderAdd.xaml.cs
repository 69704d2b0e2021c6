/*
 * Code-behind for the order-adding control, whose constructor wraps the given list view model,
 * order model and duplication flag in a DynaSheetsOrderAddViewModel and sets it as DataContext.
 */
using System.Windows.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.SheetsOrders
{
    /// <summary>
    /// Logica di interazione per DynaSheetsOrderAdd.xaml
    /// </summary>
    public partial class DynaSheetsOrderAdd : UserControl
    {
        #region Constructor

        public DynaSheetsOrderAdd(IEditableListViewModel<DynaSheetsOrderModel, Order> editableListViewModel,
            DynaSheetsOrderModel sheetsOrderModel, bool isDuplicated = false)
        {
            // isDuplicated defaults to false, and the DataContext is assigned before
            // InitializeComponent so bindings resolve at load.
            DataContext = new DynaSheetsOrderAddViewModel(editableListViewModel, sheetsOrderModel, isDuplicated);
            InitializeComponent();
        }

        #endregion
    }
}
