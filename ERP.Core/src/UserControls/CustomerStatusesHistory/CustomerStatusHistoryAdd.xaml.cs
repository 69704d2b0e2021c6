/*
 * Code-behind for a WPF view that adds a customer status history entry, pairing the owning list
 * view model with a prepared model inside a new add view model.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;
using ERP.Database;
using ERP.Core.Models;

namespace ERP.Core.UserControls.CustomerStatusesHistory
{
    /// <summary>
    /// UserControl to do add on a CustomerStatusHistory/>
    /// </summary>
    public partial class CustomerStatusHistoryAdd : UserControl, DynaUserControl
    {
        public CustomerStatusHistoryAdd(BaseEditableListViewModel<CustomerStatusHistoryModel, CustomerStatusHistory> editableListViewModel, CustomerStatusHistoryModel model)
        {
            // The list view model and the prepared model are handed on unchanged; this control
            // keeps no reference to either itself.
            DataContext = new CustomerStatusHistoryAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
