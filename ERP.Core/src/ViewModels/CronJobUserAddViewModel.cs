/*
 * Add dialog view model for a cron job user entry. It offers a combo of users who are not deleted,
 * not in the SystemAgents role, and not already held by a non-deleted entry in the parent list.
 * Saving appends the entity to that list and signals a ModelsList change.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Authentication;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class CronJobUserAddViewModel : BaseAddViewModel<CronJobUserModel, CronJobUser>
    {
        private Dictionary<int, string> _userComboItems;

        public Dictionary<int, string> UserComboItems
        {
            get
            {
                // Built on first read and then cached, so later changes to the father collection
                // do not alter the offered users while the dialog is open.
                if (_userComboItems == null)
                {
                    using (var userModel = new UserModel())
                    {
                        var users = userModel.GetEntities(x => !x.isDeleted && x.Role.Name != "SystemAgents");

                        // Entries flagged IsDeleted do not block their user. For example, a user
                        // whose only entry is deleted is offered again.
                        _userComboItems = users
                            .Where(user => !SourceInnerEditableListViewModel.FatherCollection
                            .Any(cronJobUser => cronJobUser.UserId == user.Id && !cronJobUser.IsDeleted)).
                            ToDictionary(user => user.Id, user => user.Username);
                    }
                }

                return _userComboItems;
            }
        }

        public CronJobUserAddViewModel(BaseInnerEditableListViewModel<CronJobUserModel, CronJobUser> editableListViewModel,
            CronJobUserModel entityModel) : base(editableListViewModel, entityModel)
        {

        }

        public async override Task<bool> SaveAsync()
        {
            SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);

            //Notify Father that the list has been modified
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            return true;

        }
    }
}
