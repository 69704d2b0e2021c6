/*
 * Drives the dialog for adding a user counter inside a parent record's inner list. Saving writes
 * nothing to the database: it places the entity in the parent's collection and signals the inner
 * list to redraw. The user choices for the form come from an id-to-username lookup built the first
 * time it is read.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class UserCounterAddViewModel : BaseAddViewModel<UserCounterModel, UserCounter>
    {
        #region Attributes

        private Dictionary<int, string> _userComboItems;

        #endregion

        #region Accessors

        public Dictionary<int, string> UserComboItems
        {
            get
            {
                // Loaded once, on first read. Only users not flagged as deleted are included, a
                // null username is shown as an empty string, and the UserModel is disposed after
                // the query.
                if (_userComboItems == null)
                {
                    using (UserModel user = new UserModel())
                    {
                        _userComboItems = user.GetEntities(x => !x.isDeleted, defaultIncludes: 
                            new List<string>{ nameof(Database.Authentication.User.Role)})
                            .Select(x => new { Key = x.Id, Value = x.Username ?? "" })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _userComboItems;
            }
        }

        #endregion

        #region Constructors

        public UserCounterAddViewModel(IEditableListViewModel<UserCounterModel, UserCounter> editableListViewModel, UserCounterModel entityModel) : 
            base(editableListViewModel, entityModel)
        {
        }

        public UserCounterAddViewModel(BaseInnerEditableListViewModel<UserCounterModel, UserCounter> innerEditableListViewModel, UserCounterModel entityModel) : 
            base(innerEditableListViewModel, entityModel)
        {
        }

        #endregion

        #region Methods

        public async override Task<bool> SaveAsync()
        {
            // The containment check stops the entity from being added twice when the same dialog
            // saves again.
            if(!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }

            // Raising a change for ModelsList makes views bound to it re-read the list, so the new
            // entry appears.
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

        #endregion
    }
}
