/*
 * Form logic for creating a user secure field link. It exposes role and secure-field lookups as
 * Id-to-name dictionaries for combo boxes, plus a lazily built user search list. Each lookup is
 * queried once, on first read, and cached. Save writes the model through the shared DbContext,
 * refreshes the source list and queues a success or error message.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Users;
using ERP.Database;
using MaterialDesignThemes.Wpf;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    #region USING

    #endregion

    public class UserSecureFieldAddViewModel : BaseAddViewModel<UserSecureFieldModel, UserSecureField>
    {

        /// <summary>
        /// Cached role lookup; it stays null until first read.
        /// </summary>
        Dictionary<int, string> _rolesComboItems;

        public Dictionary<int, string> RolesComboItems
        {
            get
            {
                if (_rolesComboItems == null)
                {
                    // The RoleModel is disposed right after the query, so the dictionary is fully
                    // materialized inside the using block. Roles with a null Name are shown as a
                    // single space.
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
        /// <summary>
        /// Cached secure-field lookup: only rows with IsDeleted false, ordered by Name before
        /// conversion to a dictionary. Unlike the role lookup, a null Name is kept as null.
        /// </summary>
        Dictionary<int, string> _secureFieldsComboItems;
        public Dictionary<int, string> SecureFieldsComboItems
        {
            get
            {
                if (_secureFieldsComboItems == null)
                {
                    _secureFieldsComboItems = DbContext
                        .SecureFields.Where(x => x.IsDeleted == false)
                        .OrderBy(x => x.Name)
                        .Select(x => new { x.Id, x.Name })
                        .Select(x => new { Key = x.Id, Value = x.Name })
                        .ToDictionary(x => x.Key, x => x.Value);
                }
                return _secureFieldsComboItems;
            }
            // Replacing the lookup raises a change notification so bound combo boxes reload. The
            // role lookup has no setter.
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
                    // The search list is built on first read and shares this view model's Window.
                    _usersDynaSearchListViewModel = new UsersDynaSearchListViewModel(Window);
                }
                return _usersDynaSearchListViewModel;
            }
        }

        #region CONSTRUCTOR    
        public UserSecureFieldAddViewModel(IEditableListViewModel<UserSecureFieldModel, UserSecureField> editableListViewModel, UserSecureFieldModel entityModel) : base(editableListViewModel, entityModel)
        {
        }
        #endregion

        #region METHODS
        public override async Task CancelAsync()
        {
            // Dispatched so the dialog is closed on the UI thread.
            Application.Current.Dispatcher.Invoke(() => CloseDialog());
        }

        public override async Task<bool> SaveAsync()
        {
            // A null result marks a failed save and leads to the error message.
            UserSecureField entitySaved = Model.Save(DbContext);
            if (entitySaved != null)
            {
                // Refreshes the list that opened this form so the new link appears.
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
        #endregion
    }
}
