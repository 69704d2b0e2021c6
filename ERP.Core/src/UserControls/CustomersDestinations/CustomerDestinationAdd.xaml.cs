/*
 * Code-behind for the control that adds a customer destination. The second constructor builds a
 * CustomerDestinationAddViewModel from the owning inner list view model and the destination model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CustomersDestinations
{
    public partial class CustomerDestinationAdd : UserControl, DynaUserControl
    {
        public CustomerDestinationAdd()
        {
            InitializeComponent();
        }

        public CustomerDestinationAdd(CustomersDestinationsInnerEditableListViewModel customersDestinationsInnerEditableListViewModel, CustomerDestinationModel customerDestinationModel)
        {
            // The view model is assigned before InitializeComponent, so bindings resolve against
            // it on first load.
            DataContext = new CustomerDestinationAddViewModel(customersDestinationsInnerEditableListViewModel, customerDestinationModel);
            InitializeComponent();
        }
    }
}
