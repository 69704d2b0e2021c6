/*
 * Code-behind for the read-only customer view, which either inherits its DataContext or wraps a
 * customer model and its list view model in a CustomerViewViewModel.
 */
using System.Windows.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.Customers
{
    /// <summary>
    /// Logica di interazione per CustomerView.xaml
    /// </summary>
    public partial class CustomerView : UserControl, DynaUserControl
    {
        public CustomerView()
        {
            InitializeComponent();
        }

        public CustomerView(IViewListViewModel<CustomerModel, Customer> viewListViewModel, CustomerModel model)
        {
            // The list view model is generic over CustomerModel and the database Customer type,
            // and it is passed on with the model before InitializeComponent runs.
            DataContext = (object)new CustomerViewViewModel(viewListViewModel, model);
            InitializeComponent();
        }
    }
}
