/*
 * Edit dialog view model for a cron job user entry in a parent inner editable list. Its user combo
 * offers users who are not deleted and not in SystemAgents and who are either free in the list or
 * the one this entry already holds, so the current choice stays selectable. Saving only signals a
 * ModelsList change, since the entity is already in the collection. Deleting removes the entity
 * from the collection and, if the context tracks it, from the context.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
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
    public class CronJobUserEditViewModel : BaseEditViewModel<CronJobUserModel, CronJobUser>
    {
        private Dictionary<int, string> _userComboItems;

        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (var userModel = new UserModel())
                    {
                        var users = userModel.GetEntities(x => !x.isDeleted && x.Role.Name != "SystemAgents");

                        // Here every entry blocks its user, deleted or not, except this entry's
                        // own user. For example, user 5 held by this entry stays in the combo,
                        // while user 7 held by another entry is left out.
                        _userComboItems = users
                            .Where(user => !SourceInnerEditableListViewModel.FatherCollection
                            .Any(cronJobUser => cronJobUser.UserId == user.Id) || user.Id == Model.Entity.UserId).
                            ToDictionary(user => user.Id, user => user.Username);
                    }
                }

                return _userComboItems;
            }
        }

        public CronJobUserEditViewModel(BaseInnerEditableListViewModel<CronJobUserModel, CronJobUser> editableListViewModel,
            CronJobUserModel model) : base(editableListViewModel, model)
        {
            Model = model;
        }

        public async override Task<bool> SaveAsync()
        {
            // Notify Father that the list has been modified
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            return true;
        }

        public override void Delete()
        {
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);

            // A detached entity is not tracked by the context, so only tracked entities are passed
            // to Remove.
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                SourceInnerEditableListViewModel.DbContext.CronJobUsers.Remove(Model.Entity);
            }

            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
    }
}
