/*
 * Advanced filter for user secure field records. It extends the generic base filter and gives the
 * filter UI two lookup sources: a user search list and a map from role id to role name. Both are
 * built the first time they are read and then cached for the life of the instance.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.Users;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.UserSecureFields
{
    public class UserSecureFieldsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<UserSecureFieldModel, UserSecureField>
    {
        private UsersDynaSearchListViewModel _usersDynaSearchListViewModel;
        public UsersDynaSearchListViewModel UsersDynaSearchListViewModel
        {
            get
            {
                if (_usersDynaSearchListViewModel == null)
                {
                    _usersDynaSearchListViewModel = new UsersDynaSearchListViewModel(Window);
                }
                return _usersDynaSearchListViewModel;
            }
        }
        private Dictionary<int, string> _rolesComboItems;
        public Dictionary<int, string> RolesComboItems
        {
            get
            {
                if (_rolesComboItems == null)
                {
                    using (var roleModel = new RoleModel())
                    {
                        // Only roles not flagged as deleted are loaded, and only once. The model
                        // is disposed right after, so roles added or deleted later don't show up
                        // until a new filter instance is created.
                        _rolesComboItems = roleModel.GetEntities(x => !x.isDeleted).Select(x => new { x.Id, x.Name }).ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _rolesComboItems;
            }
        }
        public UserSecureFieldsAdvancedFilterViewModel(UserSecureFieldsFilterViewModel searchViewModel)
            : base(searchViewModel)
        {
            SearchViewModel = searchViewModel;
        }
    }
}
