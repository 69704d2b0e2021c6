/*
 * Code-behind for a WPF view that edits one customer status: the constructor builds an edit view
 * model from the owning list view model and the status id, and the XAML binds to it.
 */
using ERP.Core.ViewModels;
using ERP.Core.Models;
using System.Windows.Controls;
using ERP.Database;

namespace ERP.Core.UserControls.CustomerStatuses
{
    /// <summary>
    /// UserControl to do edit on a CustomerStatus/>
    /// </summary>
    public partial class CustomerStatusEdit : UserControl, DynaUserControl
    {
        public CustomerStatusEdit(BaseEditableListViewModel<CustomerStatusModel,CustomerStatus> editableListViewModel, int CustomerStatusId)
        {
            // Set before InitializeComponent so the XAML bindings find this view model as soon as
            // the markup loads.
            DataContext = new CustomerStatusEditViewModel(editableListViewModel, CustomerStatusId);
            InitializeComponent();
        }
    }
}
