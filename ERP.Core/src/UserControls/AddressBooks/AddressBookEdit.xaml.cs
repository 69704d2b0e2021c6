/*
 * Code-behind for a WPF edit control. The parameterless constructor just loads the XAML, and the
 * other wraps the given list view model and entity in an AddressBookEditViewModel.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.AddressBooks
{
    public partial class AddressBookEdit : System.Windows.Controls.UserControl, DynaUserControl
    {
        public AddressBookEdit()
        {
            InitializeComponent();
        }

        public AddressBookEdit(BaseInnerEditableListViewModel<AddressBookModel, AddressBook> innerEditableListViewModel, AddressBookModel entityModel)
        {
            // Setting DataContext before InitializeComponent means bindings resolve against this
            // view model as the XAML loads, not against an inherited one.
            this.DataContext = new AddressBookEditViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }
    }
}
