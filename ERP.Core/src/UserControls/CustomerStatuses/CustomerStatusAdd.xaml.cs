/*
 * Binds a WPF user control to a new add view model built from the caller's editable list view
 * model and the model passed in.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.CustomerStatuses
{
    public partial class CustomerStatusAdd : UserControl, DynaUserControl
    {
        public CustomerStatusAdd(BaseEditableListViewModel<CustomerStatusModel, CustomerStatus> editableListViewModel, CustomerStatusModel model) 
        {
            this.DataContext = new CustomerStatusAddViewModel(editableListViewModel, model);

            this.InitializeComponent();
        }
    }
}
