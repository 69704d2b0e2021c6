/*
 * Exports the users of a paginated list, offering username, email and role name as the columns.
 */
using System.Collections.ObjectModel;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components.Paginator;
using ERP.Database.Authentication;
using Resources = ERP.Core.Properties.Resources;

namespace ERP.Core.ViewModels.Users
{
    /// <summary>
    /// Export of the users list: the query and order of the list's own paginator.
    /// </summary>
    public class UsersExportViewModel : DynaExportViewModel<UserModel, User>
    {
        public UsersExportViewModel(Paginator<User> paginator, bool useLongRunningOperation = true) : base(paginator, useLongRunningOperation)
        {
            LoadUserDynaExportableFields();
        }

        public override UserModel ModelBuilder(User entity = null) => new UserModel(entity);

        /// <summary>
        /// Runs the base setup first, then replaces ExportableFields with a new collection, so any
        /// fields the base put there are discarded.
        /// </summary>
        public override void LoadExportableFields()
        {
            base.LoadExportableFields();
            // Each field reads from the wrapped entity. The role column dereferences Role, so a
            // user whose Role is null throws when that field is read.
            ExportableFields = new ObservableCollection<DynaExportableField<User, UserModel>>()
            {
                new DynaExportableField<User, UserModel>(Resources.Entities_Users_Properties_Username_Label, x => x.Entity.Username, 0),
                new DynaExportableField<User, UserModel>(Resources.Entities_Customer_Properties_Email_Label, x => x.Entity.Email, 1),
                new DynaExportableField<User, UserModel>(Resources.Entities_Rules_Properties_Role_Label, x => x.Entity.Role.Name, 2)
            };
        }
    }
}
