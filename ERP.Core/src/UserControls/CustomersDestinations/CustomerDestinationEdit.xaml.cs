/*
 * Code-behind for the control that edits a customer destination. Its second constructor accepts
 * any base inner editable list view model of destination models and entities. It builds an edit
 * view model with that list's DbContext.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CustomersDestinations
{
    public partial class CustomerDestinationEdit : UserControl, DynaUserControl
    {
        public CustomerDestinationEdit()
        {
            InitializeComponent();
        }

        public CustomerDestinationEdit(BaseInnerEditableListViewModel<CustomerDestinationModel, CustomerDestination> customersDestinationsInnerEditableListViewModel, CustomerDestinationModel customerDestinationModel)
        {
            // The parent's DbContext instance is passed on, so edits use that instance. A null
            // list argument throws here when DbContext is read.
            DataContext = new CustomerDestinationEditViewModel(customersDestinationsInnerEditableListViewModel, customerDestinationModel, customersDestinationsInnerEditableListViewModel.DbContext);
            InitializeComponent();
        }
    }
}
