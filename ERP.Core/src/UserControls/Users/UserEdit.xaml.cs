/*
 * Code-behind for editing a user. The second constructor builds a view model from the editable
 * list, the user being edited and a flag for editing company databases.
 */
using System.Windows.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database.Authentication;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Users
{
    public partial class UserEdit : UserControl, DynaUserControl
    {
        public UserEdit()
        {
            this.InitializeComponent();
        }

        public UserEdit(IEditableListViewModel<UserModel, User> editableListViewModel, UserModel model, bool canEditCompaniesDatabases = true)
        {
            // The flag passes through unchanged, so callers that omit it allow company database
            // edits because it defaults to true.
            var viewModel = new UserEditViewModel(editableListViewModel, model, canEditCompaniesDatabases);
            this.DataContext = viewModel;
            this.InitializeComponent();
        }
    }
}
