/*
 * Backs the dialog that adds a per-user menu item entry: the chosen user lives on Model.Entity,
 * the chosen menu type in its own field, and three combo lists are loaded lazily and cached.
 * Setting either the user or the menu type clears the menu-item cache and raises a change for
 * MenuItemsComboItems, so the next read rebuilds it from the database. The menu-item list keeps
 * only items whose top-level ancestor belongs to the loaded menu type, found by walking parent
 * links in _checkFathermenu. SaveAsync writes the model through the shared DbContext and reports
 * the outcome in the window's message queue.
 */
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.SensibleUserMenuItems;
using ERP.Core.ViewModels.Users;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Exporter;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.SensibleUserMenuItems
{
    public class SensibleUserMenuItemAddViewModel : BaseAddViewModel<SensibleUserMenuItemModel, SensibleUserMenuItem>
    {
        #region Properties

        /// <summary>
        /// Menu type chosen in the dialog; while it is null, only items whose root has a null
        /// MenuId pass the filter.
        /// </summary>
        private int? _loadedMenuTypeId;
        public int? LoadedMenuTypeId
        {
            get => _loadedMenuTypeId;
            set
            {
                _loadedMenuTypeId = value;
                // Dropping the cached list makes the next MenuItemsComboItems read rebuild it for
                // the new type, and the notification tells bindings to re-read it.
                _menuitemsComboItems = null;
                NotifyPropertyChanged(nameof(MenuItemsComboItems));
            }
        }
        /// <summary>
        /// Hides the base UserId and stores the value directly on the entity being added.
        /// </summary>
        public new int? UserId
        {
            get => Model.Entity.UserId;
            set
            {
                Model.Entity.UserId = value;

                _menuitemsComboItems = null;  // Reset the ComboBox values

                // An already chosen menu item is looked up again through a MenuItemModel built
                // with the new user id; if that lookup returns null, MenuItemId becomes null and
                // the selection is cleared.
                if (value != null && Model.Entity.MenuItemId != null)
                {
                    using (var menuitem = new MenuItemModel((int)value))
                    {
                        Model.Entity.MenuItemId = (
                        menuitem.GetEntity((int)Model.Entity.MenuItemId))?.Id;
                    }
                }
                NotifyPropertyChanged(nameof(UserId));
                NotifyPropertyChanged(nameof(MenuItemsComboItems));
            }
        }

        private Dictionary<int, string> _rolesComboItems;
        public Dictionary<int, string> RolesComboItems
        {
            get
            {
                // Loaded once per view model and never reset in this class; roles with a null name
                // are shown as an empty string.
                if (_rolesComboItems == null)
                {
                    using (var roleModel = new RoleModel())
                    {
                        _rolesComboItems = roleModel
                            .GetEntities(x => !x.isDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Name ?? "" })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _rolesComboItems;
            }
        }

        private Dictionary<int, string> _menuitemsComboItems;
        public Dictionary<int, string> MenuItemsComboItems
        {
            get
            {
                // Rebuilt only after the UserId or LoadedMenuTypeId setter clears the cache; a
                // null user is passed to MenuItemModel as 0.
                if (_menuitemsComboItems == null)
                {
                    using (var menuItemModel = new MenuItemModel(UserId ?? 0))
                    {
                        // Deleted items are filtered out, and the MenuItem and MainMenuItem
                        // include paths are passed along with the filter.
                        var menuitems = menuItemModel.GetEntities(x =>
                        !x.IsDeleted, new List<string>() { "MenuItem", "MainMenuItem" }).ToList();

                        var selectedMenuitems = new List<MenuItem>();

                        foreach (var menuItem in menuitems)
                        {
                            // A top-level item is kept when its own MenuId matches; any other item
                            // is kept when its root ancestor matches. Example: item C under B
                            // under A, with A.MenuId 3 and LoadedMenuTypeId 3, keeps C.
                            if (menuItem.MainMenuItemId == null && menuItem.MenuId == LoadedMenuTypeId)
                            {
                                selectedMenuitems.Add(menuItem);
                            }
                            else if (_checkFathermenu(menuItem))
                            {
                                selectedMenuitems.Add(menuItem);
                            }
                        }

                        // The label key prefers NameResourceKey, then Name, then an empty string,
                        // and the displayed text is whatever App.Resources.GetByKey returns for
                        // it.
                        _menuitemsComboItems = selectedMenuitems.Select(x => new { Key = x.Id, Value = x.NameResourceKey ?? x.Name ?? "" })
                        .ToDictionary(x => x.Key, x => App.Resources.GetByKey(x.Value));
                    }
                }

                return _menuitemsComboItems;
            }
        }

        private Dictionary<int, string> _menuTypeComboItems;

        public Dictionary<int, string> MenuTypeComboItems
        {
            get
            {
                if (_menuTypeComboItems == null)
                {
                    using (var menuModel = new MenuModel())
                    {
                        // Menus named SubLeft are left out; MainTop gets the Blue label key and
                        // every other menu the Grey one, both resolved through App.Resources.
                        _menuTypeComboItems = menuModel
                            .GetEntities(x => !x.IsDeleted && x.Name != "SubLeft")
                            .Select(x => new
                            {
                                Key = x.Id,

                                Value = (x.Name == "MainTop") ? "EntityTypes.MenuType.Blue.Label" : "EntityTypes.MenuType.Grey.Label"
                            })
                            .ToDictionary(x => x.Key, x => App.Resources.GetByKey(x.Value));
                    }
                }

                return _menuTypeComboItems;
            }
        }

        private UsersDynaSearchListViewModel _usersDynaSearchListViewModel;
        /// <summary>
        /// Created on first access and bound to this dialog's Window.
        /// </summary>
        public UsersDynaSearchListViewModel UsersDynaSearchListViewModel => _usersDynaSearchListViewModel ??
        (_usersDynaSearchListViewModel = new UsersDynaSearchListViewModel(Window));

        #endregion

        #region Constructors

        public SensibleUserMenuItemAddViewModel(IEditableListViewModel<SensibleUserMenuItemModel, SensibleUserMenuItem> editableListViewModel = null,
            SensibleUserMenuItemModel entityModel = null)
            : base(editableListViewModel, entityModel)
        {
        }

        #endregion

        #region Methods

        public override async Task<bool> SaveAsync()
        {
            // A null result from Model.Save is treated as a failed save.
            var savedEntity = Model.Save(DbContext);

            if (savedEntity != null)
            {
                // The message is queued through the window's dispatcher before the result is
                // returned.
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });

                return false;
            }
        }

        public override async Task CancelAsync()
        {
            // CloseDialog is run on the application's UI dispatcher.
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Follows MainMenuItemId links upward, loading each parent with a new MenuItemModel, until
        /// it reaches an item with no parent; the result is whether that root's MenuId equals
        /// LoadedMenuTypeId.
        /// </summary>
        private bool _checkFathermenu(MenuItem menuItem)
        {
            if (menuItem.MainMenuItemId != null)
            {
                return _checkFathermenu(new MenuItemModel().GetEntity((int)menuItem.MainMenuItemId));
            }
            else
            {
                return menuItem.MenuId == LoadedMenuTypeId;
            }
        }
        #endregion
    }
}
