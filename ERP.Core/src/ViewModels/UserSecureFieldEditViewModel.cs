/*
 * Form logic for editing a user secure field link, loaded again by Id through this view model's
 * DbContext. It offers the same cached role and secure-field lookups and user search list as the
 * add form. Save writes through the context, refreshes the source list and queues a message.
 * Cancel closes the dialog and reloads the tracked entity from the database so unsaved edits are
 * dropped.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Users;
using ERP.Database;
using MaterialDesignThemes.Wpf;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    #region USING

    #endregion

    public class UserSecureFieldEditViewModel : BaseEditViewModel<UserSecureFieldModel, UserSecureField>
    {
        /// <summary>
        /// Cached role lookup, built once on first read.
        /// </summary>
        Dictionary<int, string> _rolesComboItems;

        public Dictionary<int, string> RolesComboItems
        {
            get
            {
                if (_rolesComboItems == null)
                {
                    // The query runs inside the using block, so the dictionary is complete before
                    // RoleModel is disposed. A null role name becomes a single space.
                    using (var roleModel = new RoleModel())
                        _rolesComboItems = roleModel
                        .GetEntities(x => x.isDeleted == false, null)
                        .Select(x => new { x.Id, x.Name })
                        .Select(x => new { Key = x.Id, Value = x.Name ?? '\u0020'.ToString() })
                        .ToDictionary(x => x.Key, x => x.Value);
                }
                return _rolesComboItems;
            }
        }
        Dictionary<int, string> _secureFieldsComboItems;
        public Dictionary<int, string> SecureFieldsComboItems
        {
            get
            {
                if (_secureFieldsComboItems == null)
                {
                    // Secure fields with IsDeleted false, ordered by Name and keyed by Id. A null
                    // Name stays null here.
                    _secureFieldsComboItems = DbContext
                        .SecureFields.Where(x => x.IsDeleted == false)
                        .OrderBy(x => x.Name)
                        .Select(x => new { x.Id, x.Name })
                        .Select(x => new { Key = x.Id, Value = x.Name })
                        .ToDictionary(x => x.Key, x => x.Value);
                }
                return _secureFieldsComboItems;
            }
            // The setter notifies bindings, so assigning a new dictionary refreshes the combo box.
            set
            {
                _secureFieldsComboItems = value;
                NotifyPropertyChanged(nameof(SecureFieldsComboItems));
            }
        }

        private UsersDynaSearchListViewModel _usersDynaSearchListViewModel;

        public UsersDynaSearchListViewModel UsersDynaSearchListViewModel
        {
            get
            {
                if (_usersDynaSearchListViewModel == null)
                {
                    // Created on first read with this view model's Window.
                    _usersDynaSearchListViewModel = new UsersDynaSearchListViewModel(Window);
                }
                return _usersDynaSearchListViewModel;
            }
        }

        #region CONSTRUCTOR
        public UserSecureFieldEditViewModel(IEditableListViewModel<UserSecureFieldModel, UserSecureField> editableListViewModel, int userSecureFieldId) : base(editableListViewModel, userSecureFieldId)
        {
            // Model has to exist before InitializeViewModel runs on it.
            Model = new UserSecureFieldModel(userSecureFieldId, DbContext);

            InitializeViewModel();
        }
        #endregion

        #region METHODS
        public override async Task<bool> SaveAsync()
        {
            // A null return marks failure. Only success refreshes the source list.
            UserSecureField entitySaved = Model.Save(DbContext);
            if (entitySaved != null)
            {
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(delegate
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            Window.Dispatcher.Invoke(delegate
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });
            return false;
        }

        public override async Task CancelAsync()
        {
            // The close is dispatched to the UI thread.
            Application.Current.Dispatcher.Invoke(() => CloseDialog());
            // Overwrites the tracked entity with its database values, discarding edits the form
            // made to it.
            DbContext.Entry(Model.Entity).ReloadAsync();
        }
        #endregion
    }
}
