/*
 * Hosts the customer editing view, either bare or bound to a CustomerEditViewModel built from the
 * editable list view model and a customer id.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using ERP.Database;
using MaterialDesignThemes.Wpf;
using System.Windows;
using System.Windows.Controls;
// ReSharper disable UnusedMember.Global

namespace ERP.Core.UserControls.Customers
{
    /// <summary>
    /// Interaction logic for CustomerEdit.xaml
    /// </summary>
    public partial class CustomerEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// With this constructor no DataContext is set here, so bindings use one inherited from the
        /// parent element or set later.
        /// </summary>
        public CustomerEdit()
        {
            InitializeComponent();
        }

        public CustomerEdit(CustomersEditableListViewModel editableListViewModel, int customerId)
        {
            // The DataContext is assigned before InitializeComponent, so the XAML bindings find
            // this view model as soon as the markup loads.
            DataContext = new CustomerEditViewModel(editableListViewModel, customerId);
            InitializeComponent();
        }
    }
}
