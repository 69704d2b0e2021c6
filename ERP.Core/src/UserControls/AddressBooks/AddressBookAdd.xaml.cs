/*
 * Code-behind for a WPF add control. The parameterless constructor only loads the XAML, and the
 * other builds an AddressBookAddViewModel from the given list view model and entity.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.AddressBooks
{
    public partial class AddressBookAdd : System.Windows.Controls.UserControl, DynaUserControl
    {
        public AddressBookAdd()
        {
            InitializeComponent();
        }

        public AddressBookAdd(BaseInnerEditableListViewModel<AddressBookModel, AddressBook> innerEditableListViewModel, AddressBookModel entityModel)
        {
            // DataContext is assigned before InitializeComponent, so bindings created while the
            // XAML loads already see this view model.
            this.DataContext = new AddressBookAddViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }
    }
}
