/*
 * Builds the lookup lists that the advanced filter for sensible user menu items offers as combo
 * box choices: menus, menu items, roles, plus a user search list. Each property queries its model
 * only on first read, caches the dictionary in its backing field and disposes the model right
 * after. The menu item list depends on the menu type chosen in the simple filter, but only at the
 * moment it is first loaded.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Users;
using ERP.Database;
using ERP.Database.Views;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.SensibleUserMenuItems
{
    public class SensibleUserMenuItemsAdvancedViewFilterViewModel : BaseViewAdvancedFilterViewModel<SensibleUserMenuItemItem>
    {
        #region Properties
        private Dictionary<string, string> _menuComboItems;
        /// <summary>
        /// Keys are raw menu names and values are localized labels. Every menu except "SubLeft" is
        /// listed. "MainTop" gets the blue label key and every other menu the grey one. Two menus
        /// with the same name would make ToDictionary throw.
        /// </summary>
        public Dictionary<string, string> MenuComboItems
        {
            get
            {
                if (_menuComboItems == null)
                {

                    using (MenuModel menuModel = new MenuModel())
                    {
                        // ToList runs the query first, so the projection and the App.Resources
                        // lookups work on the materialized list.
                        _menuComboItems = menuModel.GetEntities(x => !x.IsDeleted && x.Name != "SubLeft").ToList().Select(x => new { Key = x.Name, Value = x.Name == "MainTop" ? "EntityTypes.MenuType.Blue.Label" : "EntityTypes.MenuType.Grey.Label" }).ToDictionary(x => x.Key, x => App.Resources.GetByKey(x.Value));
                    }
                }

                return _menuComboItems;

            }
        }

        private Dictionary<int, string> _menuItemsComboItems;
        public Dictionary<int, string> MenuItemsComboItems
        {
            get
            {
                if (_menuItemsComboItems == null)
                {

                    using (MenuItemModel menuModel  = new MenuItemModel())
                    {
                        // The type pattern and the null check decide the scope. Without a
                        // SensibleUserMenuItemsViewFilterViewModel that has a MenuType, every
                        // non-deleted item is listed.
                        if(FilterViewModel is SensibleUserMenuItemsViewFilterViewModel filterViewModel && filterViewModel.MenuType!=null)
                        {
                            // Because && binds tighter than ||, this matches top-level items of
                            // the chosen menu, or child items whose parent belongs to that menu.
                            // The label comes from NameResourceKey when set, otherwise Name, and
                            // is looked up through App.Resources.
                            _menuItemsComboItems = menuModel.GetEntities(x => !x.IsDeleted && (x.Menu.Name == filterViewModel.MenuType && x.MainMenuItemId == null || (x.MainMenuItemId!=null && x.MainMenuItem.Menu.Name== filterViewModel.MenuType))).ToList().Select(x => new { Key = x.Id, Value = x.NameResourceKey ?? x.Name }).ToDictionary(x => x.Key, x => App.Resources.GetByKey(x.Value));
                        }
                        else
                        {
                            _menuItemsComboItems = menuModel.GetEntities(x => !x.IsDeleted).ToList().Select(x => new { Key = x.Id, Value = x.NameResourceKey ?? x.Name }).ToDictionary(x => x.Key, x=>App.Resources.GetByKey(x.Value));
                        }
                    }
                }

                return _menuItemsComboItems;
            }
            // Assigning null clears the cache, so the next read queries again with the current
            // MenuType. Listeners are notified either way.
            set
            {
                _menuItemsComboItems = value;
                NotifyPropertyChanged(nameof(MenuItemsComboItems));
            }
        }

        private Dictionary<int, string> _rolesComboItems;
        public Dictionary<int, string> RolesComboItems
        {
            get
            {
                if (_rolesComboItems == null)
                {
                    using (RoleModel roleModel = new RoleModel())
                    {
                        // Role names are shown as stored, without resource translation.
                        _rolesComboItems = roleModel.GetEntities(x => x.isDeleted == false).ToList().Select(x => new { Key = x.Id, Value = x.Name }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _rolesComboItems;
            }
        }

        private UsersDynaSearchListViewModel _usersDynaSearchListViewModel;
        public UsersDynaSearchListViewModel UsersDynaSearchListViewModel
        {
            get
            {
                if (_usersDynaSearchListViewModel == null)
                {
                    // Built once, on first read, with the current Window.
                    _usersDynaSearchListViewModel = new UsersDynaSearchListViewModel(Window);
                }

                return _usersDynaSearchListViewModel;
            }
        }
        #endregion

        #region Constructor/Destructor
        public SensibleUserMenuItemsAdvancedViewFilterViewModel(BaseViewFilterViewModel<SensibleUserMenuItemItem> filterViewModel) : base(filterViewModel)
        {

        }
        #endregion
    }
}
