/*
 * Drives the dialog for editing a user counter held in a parent record's inner list. Save, like
 * the add dialog, only makes sure the entity is in the parent's collection and refreshes the
 * list's view. Delete takes the entity out of that collection and, for counters already stored,
 * marks it for removal in the inner list's DbContext. SaveChanges is not called anywhere here.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;

namespace ERP.Core.ViewModels
{
    public class UserCounterEditViewModel : BaseEditViewModel<UserCounterModel, UserCounter>
    {
        #region Attributes

        private Dictionary<int, string> _userComboItems;

        #endregion

        #region Accessors

        public Dictionary<int, string> UserComboItems
        {
            get
            {
                // Same lookup as the add dialog: built once, on first read, from non-deleted users
                // only, with null usernames mapped to an empty string.
                if (_userComboItems == null)
                {
                    using (UserModel user = new UserModel())
                    {
                        _userComboItems = user.GetEntities(x => !x.isDeleted, defaultIncludes:
                            new List<string> { nameof(Database.Authentication.User.Role) })
                            .Select(x => new { Key = x.Id, Value = x.Username ?? "" })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _userComboItems;
            }
        }

        #endregion

        #region Constructors

        public UserCounterEditViewModel(IEditableListViewModel<UserCounterModel, UserCounter> editableListViewModel, UserCounterModel model) : 
            base(editableListViewModel, model)
        {

        }

        public UserCounterEditViewModel(BaseInnerEditableListViewModel<UserCounterModel, UserCounter> editableListViewModel, UserCounterModel model) :
            base(editableListViewModel, model)
        {

        }

        #endregion

        #region Methods

        public async override Task<bool> SaveAsync()
        {
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }

            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));

            return true;
        }

        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
        }

        public override void Delete()
        {
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);

            // A new counter was never stored, so removing it from the collection is enough. A
            // stored one is also removed from the context's set, so the next save on that context
            // deletes its row.
            if (!Model.Entity.IsNew)
            {
                SourceInnerEditableListViewModel.DbContext.Set<UserCounter>().Remove(Model.Entity);
            }

            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
            
        }

        #endregion
    }
}
