/*
 * Code-behind for adding a user. The parameterless constructor only loads the markup. The other
 * ties a new view model to the owning users list and the user model before loading.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Users
{
    public partial class UserAdd : UserControl, DynaUserControl
    {
        public UserAdd()
        {
            this.InitializeComponent();
        }

        public UserAdd(UsersEditableListViewModel editableListViewModel, UserModel model)
        {
            var viewModel = new UserAddViewModel(editableListViewModel, model);
            this.DataContext = viewModel;
            this.InitializeComponent();
        }
    }
}
