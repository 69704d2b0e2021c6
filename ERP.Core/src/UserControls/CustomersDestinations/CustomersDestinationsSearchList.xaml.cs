/*
 * Code-behind for the customer destinations search list. The second constructor passes a
 * destination id and an optional host window to a CustomersDestinationsSearchListViewModel.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using System.Windows.Controls;
using Application = System.Windows.Application;

namespace ERP.Core.UserControls.CustomersDestinations
{
    public partial class CustomersDestinationsSearchList : UserControl, DynaUserControl
    {
        public CustomersDestinationsSearchList()
        {
            InitializeComponent();
        }

        public CustomersDestinationsSearchList(int customerDestinationId, DynaWindow dynaWindow = null)
        {
            // The window defaults to null, so a caller can build the list without one.
            DataContext = new CustomersDestinationsSearchListViewModel(customerDestinationId, dynaWindow);
            InitializeComponent();
        }
    }
}
