/*
 * Edit form for one SensibleUserMenuItem record, which ties a user to a menu item. The constructor
 * loads the record with its menu item and that item's parent, and sets LoadedMenuTypeId from the
 * item's own menu, or from the parent's menu when the item has a parent. The combo dictionaries
 * are built on first read and cached. Setting LoadedMenuTypeId or UserId clears the menu-item
 * cache and raises notifications so the combo rebuilds. Saving and cancelling both work through
 * the shared DbContext.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.Users;
using ERP.Database;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class SensibleUserMenuItemEditViewModel : BaseEditViewModel<SensibleUserMenuItemModel, SensibleUserMenuItem>
    {

        /// <summary>
        /// Backing field for the menu type whose items the menu-item combo offers.
        /// </summary>
        private int? _loadedMenuTypeId;
        public int? LoadedMenuTypeId
        {
            get => _loadedMenuTypeId;
            set
            {
                _loadedMenuTypeId = value;
                // Clearing the cache makes the next MenuItemsComboItems read rebuild the list for
                // the new menu type.
                _menuitemsComboItems = null;
                NotifyPropertyChanged("LoadedMenuTypeId");
                NotifyPropertyChanged("MenuItemsComboItems");

            }
        }

        public int? UserId
        {
            get => Model.Entity.UserId;
            set
            {
                Model.Entity.UserId = value;
                _menuitemsComboItems = null;
                // A chosen menu item is fetched again through a MenuItemModel built with the new
                // user id. If that lookup returns null, MenuItemId becomes null, so the selection
                // is cleared.
                if (value != null && Model.Entity.MenuItemId != null)
                {
                    using (var menuItemModel = new MenuItemModel(value ?? 0))
                    {
                        Model.Entity.MenuItemId = menuItemModel.GetEntity(Model.Entity.MenuItemId ?? 0)?.Id;
                    }
                }
                NotifyPropertyChanged("UserId");
                NotifyPropertyChanged("MenuItemsComboItems");
            }
        }

       private Dictionary<int, string> _rolesComboItems;
        public Dictionary<int, string> RolesComboItems
        {
            get
            {
                // Roles are loaded once. Deleted roles are skipped and a null name shows as an
                // empty label.
                if (_rolesComboItems != null) return _rolesComboItems;
                using (var roleModel = new RoleModel())
                {
                    _rolesComboItems = roleModel.GetEntities(x => !x.isDeleted).Select(x => new { Key = x.Id, Value = x.Name ?? "" }).ToDictionary(x => x.Key, x => x.Value);
                }
                return _rolesComboItems;
            }
        }

        //Combos
        private Dictionary<int, string> _menuitemsComboItems;
        public Dictionary<int, string> MenuItemsComboItems
        {
            get
            {
                if (_menuitemsComboItems != null) return _menuitemsComboItems;
               
                using (var menuItemModel = new MenuItemModel(UserId ?? 0))
                {
                    // Both navigation paths are included so each item's parent data is loaded with
                    // it.
                    var menuItems = menuItemModel.GetEntities(x=>!x.IsDeleted, includes: new List<string>() { "MenuItem", "MainMenuItem"}).ToList();
                    var menuItemstoInsert = new List<MenuItem>();
                    foreach (var menuItem in menuItems)
                    {
                        // An item is kept only when the root of its parent chain belongs to
                        // LoadedMenuTypeId. A top-level item in the loaded menu is added directly.
                        // Any other item goes through _checkFathermenu, which follows parents up
                        // to the root. For example, a child whose root has MenuId 2 is kept only
                        // while LoadedMenuTypeId is 2.
                        if (menuItem.MainMenuItemId != null || menuItem.MenuId != LoadedMenuTypeId)
                        {
                            if (_checkFathermenu(menuItem))
                            {
                                 menuItemstoInsert.Add(menuItem);
                            }
                        }
                        else
                        {
                            menuItemstoInsert.Add(menuItem);
                        }
                    }
                    // The label key is NameResourceKey, or Name when that is null, or an empty
                    // string. It is then translated through App.Resources.
                    _menuitemsComboItems = menuItemstoInsert.Select(x => new { Key = x.Id, Value = x.NameResourceKey ?? x.Name ?? "" }).ToDictionary(x => x.Key, x => App.Resources.GetByKey(x.Value));

                }
                return _menuitemsComboItems;
            }
        }

        private Dictionary<int, string> _menuTypeComboItems;
        public Dictionary<int, string> MenuTypeComboItems
        {
            get
            {
                if (_menuTypeComboItems != null) return _menuTypeComboItems;
                using (var MenuModel = new MenuModel())
                {
                    // The "SubLeft" menu is left out. "MainTop" gets the blue label and every
                    // other menu gets the grey one.
                    _menuTypeComboItems = MenuModel.GetEntities(x => !x.IsDeleted && x.Name != "SubLeft").Select(x => new { Key = x.Id, Value = x.Name == "MainTop" ? "EntityTypes.MenuType.Blue.Label" : "EntityTypes.MenuType.Grey.Label" }).ToDictionary(x => x.Key, x => App.Resources.GetByKey(x.Value));
                }
                    return _menuTypeComboItems;
            }
        }

        //DynaSearch
        private UsersDynaSearchListViewModel _usersDynaSearchListViewModel;
        /// <summary>
        /// Created on first access and bound to this form's Window.
        /// </summary>
        public UsersDynaSearchListViewModel UsersDynaSearchListViewModel => _usersDynaSearchListViewModel ?? (_usersDynaSearchListViewModel = new UsersDynaSearchListViewModel(Window));

        public SensibleUserMenuItemEditViewModel(IEditableListViewModel<SensibleUserMenuItemModel, SensibleUserMenuItem> editableListViewModel, int sensibleUserMenuItemId) : base(editableListViewModel, sensibleUserMenuItemId)
        {
            // The includes are needed because the branch below reads MenuItem and
            // MenuItem.MainMenuItem.
            Model = new SensibleUserMenuItemModel(sensibleUserMenuItemId, DbContext, new List<string>(){ "MenuItem", "MenuItem.MainMenuItem" });
            // A MainMenuItemId of null or 0 counts as top level. Here only one parent level is
            // read, while the combo filter follows the whole chain.
            if (Model.Entity.MenuItem.MainMenuItemId.IsNullOrZero())
            {
                LoadedMenuTypeId = Model.Entity.MenuItem.MenuId;
            }
            else
            {
                LoadedMenuTypeId = Model.Entity.MenuItem.MainMenuItem.MenuId;
            }
            // Runs only after Model and LoadedMenuTypeId are set.
            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            // A null result from Model.Save is treated as a failed save.
            SensibleUserMenuItem entity = Model.Save(DbContext);
            if (entity != null)
            {
                // The snackbar message is queued on the window's UI thread.
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });
                return true;
            }

            Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")); });
            return false;
        }
        public override async Task CancelAsync()
        {
            // The dialog is closed first. The entity is then reloaded from the database, which
            // discards unsaved edits held in the shared context.
            Application.Current.Dispatcher.Invoke(() => { CloseDialog(); });
            DbContext.Entry(Model.Entity).Reload();
        }
        /// <summary>
        /// Recurses through MainMenuItemId until it reaches an item with no parent. It returns
        /// whether that root's MenuId equals LoadedMenuTypeId.
        /// </summary>
        private bool _checkFathermenu(MenuItem menuItem)
        {
            if (menuItem.MainMenuItemId != null)
            {
                return _checkFathermenu(new MenuItemModel().GetEntity(menuItem.MainMenuItemId ?? 0));
            }
            return menuItem.MenuId == LoadedMenuTypeId;
        }
    }
}
