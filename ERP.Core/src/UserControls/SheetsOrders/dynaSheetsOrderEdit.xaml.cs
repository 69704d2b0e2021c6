/*
 * Code-behind for the order-editing control, which receives an order id instead of a model and
 * hands it, with the list view model and view flag, to a DynaSheetsOrderEditViewModel.
 */
using System.Windows.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.SheetsOrders
{
    /// <summary>
    /// Logica di interazione per DynaSheetsOrderEdit.xaml
    /// </summary>
    public partial class DynaSheetsOrderEdit : UserControl
    {
        #region Constructor

        public DynaSheetsOrderEdit(IEditableListViewModel<DynaSheetsOrderModel, Order> editableListViewModel, int sheetsOrderId,
            bool isView = false)
        {
            // isView defaults to false; the view model is set as DataContext before the XAML
            // loads.
            DataContext = new DynaSheetsOrderEditViewModel(editableListViewModel, sheetsOrderId, isView);
            InitializeComponent();
        }

        #endregion
    }
}
