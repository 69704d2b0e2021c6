/*
 * Backs a screen that edits per-menu-item permission flags (add, edit, view, list, Excel and
 * Crystal export, delete, duplicate) for one user or one role. The Settings and MainTop menu trees
 * are loaded lazily into mockup view models. Choosing a user or role clears the other selection
 * and fills every node's flags from SensibleUserMenuItems rows, falling back to the owner's
 * default row and then to full rights. Save replaces all stored rows for the selected owner with
 * one row per node of both trees inside a transaction, and PermitAll sets every flag in both trees
 * at once. Each database access takes its connection from DatabaseId, or from the selected
 * connection string when DatabaseId is null or zero.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.Users;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Database.DynaSearchs;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels.SensibleUserMenuItems
{
    public class SensibleUserMenuItemsBuilderViewModel : BaseViewModel
    {
        private DelegateCommand _saveCommand;
        private DelegateCommand _permitAllCommand;
        /// <summary>
        /// Lazily built cache of the Settings tree; the UserId setter sets it to null so the next
        /// read reloads it from the database.
        /// </summary>
        private ObservableCollection<MenuItemMockupViewModel> _settingsMenuItems;
        private ObservableCollection<MenuItemMockupViewModel> _mainTopMenuItems;
        private int? _databaseId;
        private int? _userId;
        /// <summary>
        /// Holds the user passed to the constructor until OnAfterWindowLoaded assigns it to UserId.
        /// </summary>
        private int? _tempUserId;
        private int? _roleId;
        private UsersDynaSearchListViewModel _usersDynaSearchListViewModel;
        private Dictionary<int, string> _rolesComboItems;

        /// <summary>
        /// Enabled only while a user or role is selected; the UserId and RoleId setters raise
        /// CanExecuteChanged so the command follows the selection.
        /// </summary>
        public DelegateCommand SaveCommand =>
            _saveCommand ?? (_saveCommand = new DelegateCommand(param => Save(), param => CanSave()));

        /// <summary>
        /// The command parameter arrives as a string: "0" grants every flag and any other value
        /// revokes them.
        /// </summary>
        public DelegateCommand PermitAllCommand =>
            _permitAllCommand ?? (_permitAllCommand =
                new DelegateCommand(param => PermitAll((string) param), param => CanPermitAll()));

        public ObservableCollection<MenuItemMockupViewModel> SettingsMenuItems
        {
            get
            {
                if (_settingsMenuItems == null)
                {
                    // The ObservableCollection constructor enumerates the projection inside the
                    // using block, so the entities are read while the model is still open. Items
                    // of the menu named "Settings" that are not flagged deleted are taken in
                    // SortIndex order.
                    using (var model = new MenuItemModel(null, DatabaseId))
                    {
                        // UserId is copied onto the model before GetEntities runs, and a missing
                        // user is passed as 0.
                        model.UserId = UserId ?? 0;
                        _settingsMenuItems = new ObservableCollection<MenuItemMockupViewModel>(
                            model.GetEntities(x => !x.IsDeleted && x.Menu.Name == "Settings").OrderBy(x => x.SortIndex)
                                .ToList().Select(x => new MenuItemModel(x, DatabaseId))
                                .Select(x => new MenuItemMockupViewModel(x)));
                    }
                }

                return _settingsMenuItems;
            }
        }

        public ObservableCollection<MenuItemMockupViewModel> MainTopMenuItems
        {
            get
            {
                if (_mainTopMenuItems == null)
                {
                    // Same loading as SettingsMenuItems, but for the menu named "MainTop".
                    using (var model = new MenuItemModel(null, DatabaseId))
                    {
                        model.UserId = UserId ?? 0;
                        _mainTopMenuItems = new ObservableCollection<MenuItemMockupViewModel>(
                            model.GetEntities(x => !x.IsDeleted && x.Menu.Name == "MainTop").OrderBy(x => x.SortIndex)
                                .ToList().Select(x => new MenuItemModel(x, DatabaseId))
                                .Select(x => new MenuItemMockupViewModel(x)));
                    }
                }

                return _mainTopMenuItems;
            }
        }

        /// <summary>
        /// When null or zero, every connection below uses DatabaseContextManager's selected
        /// connection string instead of looking up a database record.
        /// </summary>
        public int? DatabaseId
        {
            get => _databaseId;
            set
            {
                _databaseId = value;
                NotifyPropertyChanged(nameof(DatabaseId));
            }
        }

        /// <summary>
        /// Choosing a user drops both cached trees, clears RoleId and starts the asynchronous load
        /// of that user's stored permissions. Trace: setting UserId to 5 sets RoleId to null, and
        /// the RoleId setter skips its own branch because null counts as empty, so the two setters
        /// stop after one step. Setting null or 0 only clears the trees, which are rebuilt on next
        /// read without any stored permissions applied.
        /// </summary>
        public int? UserId
        {
            get => _userId;
            set
            {
                _userId = value;
                SaveCommand.RaiseCanExecuteChanged();
                // Cleared before _setUserPermissions runs, so it fills freshly loaded trees, which
                // it reads through the properties.
                _settingsMenuItems = null;
                _mainTopMenuItems = null;
                if (!_userId.IsNullOrZero())
                {
                    RoleId = null;
                    _setUserPermissions(UserId.Value);
                }

                PermitAllCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(UserId));
                // RoleId is announced here too because this setter may have cleared it.
                NotifyPropertyChanged(nameof(RoleId));
                NotifyPropertyChanged(nameof(MainTopMenuItems));
                NotifyPropertyChanged(nameof(SettingsMenuItems));
            }
        }

        /// <summary>
        /// Choosing a role sets UserId to null, which through the UserId setter also drops the
        /// cached trees, then loads the role's permissions into newly built trees.
        /// </summary>
        public int? RoleId
        {
            get => _roleId;
            set
            {
                _roleId = value;
                SaveCommand.RaiseCanExecuteChanged();
                if (!_roleId.IsNullOrZero())
                {
                    UserId = null;
                    _setRolePermissions(RoleId.Value);
                }

                PermitAllCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(RoleId));
                NotifyPropertyChanged(nameof(UserId));
            }
        }

        /// <summary>
        /// Built once. With a DatabaseId it looks up that database record, builds a DynaSearchs
        /// connection string for it and hands a new context plus the current UserId (0 when none)
        /// to the list view model; otherwise it uses the constructor that takes only the window.
        /// First throws if no database record has that Id.
        /// </summary>
        public UsersDynaSearchListViewModel UsersDynaSearchListViewModel
        {
            get
            {
                if (_usersDynaSearchListViewModel == null)
                {
                    if (!DatabaseId.IsNullOrZero())
                    {
                        using (var authenticationDatabaseContext = new AuthenticationDatabaseContainer())
                        {
                            var database = authenticationDatabaseContext.Databases.First(x => x.Id == DatabaseId);
                            var dynaSearchsDatabaseContext =
                                new DynaSearchsDbContext(
                                    DatabaseContextManager.BuildConnectionString(database, "DynaSearchs"));
                            _usersDynaSearchListViewModel = new UsersDynaSearchListViewModel(UserId ?? 0,
                                dynaSearchsDatabaseContext, Window);
                        }
                    }
                    else
                        _usersDynaSearchListViewModel = new UsersDynaSearchListViewModel(Window);
                }

                return _usersDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// Maps each non-deleted role's Id to its name, with a null name shown as an empty string.
        /// Built on first read and not rebuilt for this instance.
        /// </summary>
        public Dictionary<int, string> RolesComboItems
        {
            get
            {
                if (_rolesComboItems == null)
                {
                    using (var roleModel = new RoleModel())
                    {
                        _rolesComboItems = roleModel.GetEntities(x => !x.isDeleted).Select(x =>
                            new
                            {
                                Key = x.Id,
                                Value = x.Name ?? ""
                            }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _rolesComboItems;
            }
        }

        public SensibleUserMenuItemsBuilderViewModel() : base(false)
        {
        }

        /// <summary>
        /// userId is held back rather than assigned, so its permissions are loaded only once the
        /// window exists.
        /// </summary>
        public SensibleUserMenuItemsBuilderViewModel(int? databaseId, int? userId) : base(false)
        {
            DatabaseId = databaseId;
            _tempUserId = userId;
        }

        /// <summary>
        /// Applies the constructor's user only when both it and DatabaseId are non-empty, which
        /// starts _setUserPermissions and its progress dialog on the loaded window.
        /// </summary>
        public override void OnAfterWindowLoaded()
        {
            if (!_tempUserId.IsNullOrZero() && !DatabaseId.IsNullOrZero())
            {
                UserId = _tempUserId;
            }

            base.OnAfterWindowLoaded();
        }

        /// <summary>
        /// Shows an indeterminate progress dialog, then reads the role's per-item rows and its
        /// default row from the selected database and pushes them into both trees. The default row
        /// is one with no MenuItemId and CanAdd, CanEdit and CanSeeList all false; if several
        /// match, the first is used. Being async void, callers such as the RoleId setter return
        /// before this finishes.
        /// </summary>
        private async void _setRolePermissions(int roleId)
        {
            ProgressDialogController loader = await DialogManager.ShowProgressAsync((MetroWindow) Window, string.Empty, string.Empty);
            loader.SetIndeterminate();
            ErpDatabaseContainer dbContext;
            if (!DatabaseId.IsNullOrZero())
            {
                // The authentication context is needed only to find the database record; the ERP
                // context built from it outlives the using block and is disposed after the trees
                // are updated.
                using (var authenticationDatabaseContext = new AuthenticationDatabaseContainer())
                {
                    var database = authenticationDatabaseContext.Databases.First(x => x.Id == DatabaseId);
                    dbContext = new ErpDatabaseContainer(DatabaseContextManager.BuildConnectionString(database));
                }
            }
            else
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            }
            var sensibleUserMenuItems = await dbContext.SensibleUserMenuItems.Where(x =>
                !x.IsDeleted && x.RoleId == roleId &&
                x.MenuItemId != null).ToListAsync();
            var defaultSensibleUserMenuItem = await dbContext.SensibleUserMenuItems.Where(x =>
                !x.IsDeleted && x.MenuItemId == null &&
                x.RoleId == roleId && x.CanAdd == false && x.CanEdit == false && x.CanSeeList == false).FirstOrDefaultAsync();
            await Task.Delay(200);
            // With any per-item row, each node uses its own row, else the default row, else full
            // rights; with none, every node gets the default row or full rights.
            if (sensibleUserMenuItems.Any())
            {
                foreach (var menuItem in SettingsMenuItems)
                {
                    _setPermissions(menuItem, sensibleUserMenuItems, defaultSensibleUserMenuItem);
                }

                foreach (var menuItem in MainTopMenuItems)
                {
                    _setPermissions(menuItem, sensibleUserMenuItems, defaultSensibleUserMenuItem);
                }
            }
            else
            {
                foreach (var menuItem in SettingsMenuItems)
                {
                    _setDefaultPermissions(menuItem, defaultSensibleUserMenuItem);
                }

                foreach (var menuItem in MainTopMenuItems)
                {
                    _setDefaultPermissions(menuItem, defaultSensibleUserMenuItem);
                }
            }

            // Raised so bindings re-read the trees, which may have been rebuilt during this
            // method.
            NotifyPropertyChanged(nameof(SettingsMenuItems));
            NotifyPropertyChanged(nameof(MainTopMenuItems));
            dbContext.Dispose();
            await loader.CloseAsync();
        }

        /// <summary>
        /// Same flow as _setRolePermissions but keyed on the user; here the default row is one with
        /// no MenuItemId and CanAdd, CanView and CanEdit all false.
        /// </summary>
        private async void _setUserPermissions(int userId)
        {
            ProgressDialogController loader = await DialogManager.ShowProgressAsync((MetroWindow) Window, string.Empty, string.Empty);
            loader.SetIndeterminate();
            ErpDatabaseContainer dbContext;
            if (!DatabaseId.IsNullOrZero())
            {
                using (var authenticationDatabaseContext = new AuthenticationDatabaseContainer())
                {
                    var database = authenticationDatabaseContext.Databases.First(x => x.Id == DatabaseId);
                    dbContext = new ErpDatabaseContainer(DatabaseContextManager.BuildConnectionString(database));
                }
            }
            else
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            }
            var sensibleUserMenuItems = await dbContext.SensibleUserMenuItems.Where(x =>
                !x.IsDeleted && x.UserId == userId &&
                x.MenuItemId != null).ToListAsync();
            var defaultSensibleUserMenuItem = await dbContext.SensibleUserMenuItems.Where(x =>
                !x.IsDeleted && x.MenuItemId == null &&
                x.UserId == userId && x.CanAdd == false && x.CanView == false && x.CanEdit == false).FirstOrDefaultAsync();
            await Task.Delay(200);
            if (sensibleUserMenuItems.Any())
            {
                foreach (var menuItem in SettingsMenuItems)
                {
                    _setPermissions(menuItem, sensibleUserMenuItems, defaultSensibleUserMenuItem);
                }

                foreach (var menuItem in MainTopMenuItems)
                {
                    _setPermissions(menuItem, sensibleUserMenuItems, defaultSensibleUserMenuItem);
                }
            }
            else
            {
                foreach (var menuItem in SettingsMenuItems)
                {
                    _setDefaultPermissions(menuItem, defaultSensibleUserMenuItem);
                }

                foreach (var menuItem in MainTopMenuItems)
                {
                    _setDefaultPermissions(menuItem, defaultSensibleUserMenuItem);
                }
            }
            dbContext.Dispose();
            
            NotifyPropertyChanged(nameof(SettingsMenuItems));
            NotifyPropertyChanged(nameof(MainTopMenuItems));
            await loader.CloseAsync();
        }

        /// <summary>
        /// Resolves one node and, recursively, all of its children. Precedence: the node's own row
        /// matched by MenuItemId, then the owner's default row, then all eight flags true. Example:
        /// with a row for item 7 whose only false flag is CanDelete, item 7 gets exactly those
        /// flags, while item 8 with no row takes the default row if one exists, otherwise full
        /// rights. If two rows share a MenuItemId, the first in the list wins.
        /// </summary>
        private void _setPermissions(MenuItemMockupViewModel menuItem, List<SensibleUserMenuItem> sensibleUserMenuItems, SensibleUserMenuItem defaultSensibleUserMenuItem)
        {
            var sensibleUserMenuItem =
                sensibleUserMenuItems.Where(x => x.MenuItemId == menuItem.MenuItemModel.Entity.Id).FirstOrDefault();
            if (sensibleUserMenuItem != null)
            {
                menuItem.CanAdd = sensibleUserMenuItem.CanAdd;
                menuItem.CanEdit = sensibleUserMenuItem.CanEdit;
                menuItem.CanView = sensibleUserMenuItem.CanView;
                menuItem.CanSeeList = sensibleUserMenuItem.CanSeeList;
                menuItem.CanExportExcel = sensibleUserMenuItem.CanExportExcel;
                menuItem.CanExportCrystal = sensibleUserMenuItem.CanExportCrystal;
                menuItem.CanDelete = sensibleUserMenuItem.CanDelete;
                menuItem.CanDuplicate = sensibleUserMenuItem.CanDuplicate;
            }
            else if (defaultSensibleUserMenuItem != null)
            {
                menuItem.CanAdd = defaultSensibleUserMenuItem.CanAdd;
                menuItem.CanEdit = defaultSensibleUserMenuItem.CanEdit;
                menuItem.CanView = defaultSensibleUserMenuItem.CanView;
                menuItem.CanSeeList = defaultSensibleUserMenuItem.CanSeeList;
                menuItem.CanExportExcel = defaultSensibleUserMenuItem.CanExportExcel;
                menuItem.CanExportCrystal = defaultSensibleUserMenuItem.CanExportCrystal;
                menuItem.CanDelete = defaultSensibleUserMenuItem.CanDelete;
                menuItem.CanDuplicate = defaultSensibleUserMenuItem.CanDuplicate;
            }
            else
            {
                menuItem.CanAdd = true;
                menuItem.CanEdit = true;
                menuItem.CanView = true;
                menuItem.CanSeeList = true;
                menuItem.CanExportExcel = true;
                menuItem.CanExportCrystal = true;
                menuItem.CanDuplicate = true;
                menuItem.CanDelete = true;
            }

            foreach (var item in menuItem.MenuItems)
            {
                _setPermissions(item, sensibleUserMenuItems, defaultSensibleUserMenuItem);
            }
        }
        
        /// <summary>
        /// Used when the owner has no per-item rows: copies the default row's flags onto the node
        /// and every descendant, or grants all eight flags when there is no default row either.
        /// </summary>
        private void _setDefaultPermissions(MenuItemMockupViewModel menuItem, SensibleUserMenuItem defaultSensibleUserMenuItem)
        {
            if (defaultSensibleUserMenuItem != null)
            {
                menuItem.CanAdd = defaultSensibleUserMenuItem.CanAdd;
                menuItem.CanEdit = defaultSensibleUserMenuItem.CanEdit;
                menuItem.CanView = defaultSensibleUserMenuItem.CanView;
                menuItem.CanSeeList = defaultSensibleUserMenuItem.CanSeeList;
                menuItem.CanExportExcel = defaultSensibleUserMenuItem.CanExportExcel;
                menuItem.CanExportCrystal = defaultSensibleUserMenuItem.CanExportCrystal;
                menuItem.CanDuplicate = defaultSensibleUserMenuItem.CanDuplicate;
                menuItem.CanDelete = defaultSensibleUserMenuItem.CanDelete;
            }
            else
            {
                menuItem.CanAdd = true;
                menuItem.CanEdit = true;
                menuItem.CanView = true;
                menuItem.CanSeeList = true;
                menuItem.CanExportExcel = true;
                menuItem.CanExportCrystal = true;
                menuItem.CanDuplicate = true;
                menuItem.CanDelete = true;
            }

            foreach (var item in menuItem.MenuItems)
            {
                _setDefaultPermissions(item, defaultSensibleUserMenuItem);
            }
        }

        /// <summary>
        /// True when either a user or a role is selected; null and 0 both count as no selection.
        /// </summary>
        private bool CanSave()
        {
            return (!UserId.IsNullOrZero() || !RoleId.IsNullOrZero());
        }

        /// <summary>
        /// Runs on a worker thread behind an indeterminate progress dialog. It deletes the stored
        /// rows for the selected user and/or role, saves, then adds one row per node of both trees,
        /// saves again and commits. An exception before Commit leaves the transaction uncommitted,
        /// and disposing it rolls the deletes back.
        /// </summary>
        private async void Save()
        {
            ProgressDialogController loader = await DialogManager.ShowProgressAsync((MetroWindow) Window, string.Empty, string.Empty);
            loader.SetIndeterminate();
            await Task.Run(() =>
            {
                ErpDatabaseContainer dbContext = null;
                
                if (!DatabaseId.IsNullOrZero())
                {
                    using (var authenticationDatabaseContext = new AuthenticationDatabaseContainer())
                    {
                        var database = authenticationDatabaseContext.Databases.First(x => x.Id == DatabaseId);
                        dbContext = new ErpDatabaseContainer(DatabaseContextManager.BuildConnectionString(database));
                    }
                }
                else
                {
                    dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                }
                
                using var transaction = dbContext.Database.BeginTransaction();
                var visibleSensibleUserMenuItems = new List<SensibleUserMenuItem>();
                var disabledSensibleUserMenuItems = new List<SensibleUserMenuItem>();
                // Every existing row is deleted, including deleted-flagged and fallback rows. The
                // first SaveChanges sends these deletes inside a transaction that is committed only
                // after the new rows are saved, in a separate save.
                if (!UserId.IsNullOrZero())
                {
                    dbContext.SensibleUserMenuItems.RemoveRange(
                        dbContext.SensibleUserMenuItems.Where(x => x.UserId == UserId).ToList()
                    );
                }

                if (!RoleId.IsNullOrZero())
                {
                    dbContext.SensibleUserMenuItems.RemoveRange(
                        dbContext.SensibleUserMenuItems.Where(x => x.RoleId == RoleId).ToList()
                    );
                }

                dbContext.SaveChanges();

                // The trees are read through the properties, so a cleared cache is reloaded from
                // the database here, on the worker thread.
                foreach (var menuItem in SettingsMenuItems)
                {
                    _buildPermissions(menuItem, ref visibleSensibleUserMenuItems, ref disabledSensibleUserMenuItems);
                }

                foreach (var menuItem in MainTopMenuItems)
                {
                    _buildPermissions(menuItem, ref visibleSensibleUserMenuItems, ref disabledSensibleUserMenuItems);
                }

                // Only per-item rows are written, never a row without MenuItemId, so a later load
                // of this owner takes the per-item branch of _setPermissions whenever the trees
                // have nodes.
                foreach (var item in disabledSensibleUserMenuItems)
                {
                    dbContext.SensibleUserMenuItems.Add(item);
                }

                dbContext.SaveChanges();
                transaction.Commit();
                dbContext.Dispose();
            });
            await loader.CloseAsync();
        }

        /// <summary>
        /// Adds a row for this node carrying the current UserId and RoleId, then recurses into its
        /// children, so a parent's row comes before its children's. Because the setters keep only
        /// one owner selected, the other Id is normally null. Example: a root with two children
        /// yields three rows, in the order root, first child, second child.
        /// </summary>
        private void _buildPermissions(MenuItemMockupViewModel menuItem,
            ref List<SensibleUserMenuItem> visibleSensibleUserMenuItems,
            ref List<SensibleUserMenuItem> disabledSensibleUserMenuItems)
        {
            var model = new SensibleUserMenuItem()
            {
                UserId = UserId,
                MenuItemId = menuItem.MenuItemModel.Entity.Id,
                CanView = menuItem.CanView,
                CanSeeList = menuItem.CanSeeList,
                CanAdd = menuItem.CanAdd,
                CanEdit = menuItem.CanEdit,
                CanExportExcel = menuItem.CanExportExcel,
                CanExportCrystal = menuItem.CanExportCrystal,
                CanDelete = menuItem.CanDelete,
                CanDuplicate = menuItem.CanDuplicate,
                RoleId = RoleId
            };
            disabledSensibleUserMenuItems.Add(model);
            foreach (var item in menuItem.MenuItems)
            {
                _buildPermissions(item, ref visibleSensibleUserMenuItems, ref disabledSensibleUserMenuItems);
            }
        }

        /// <summary>
        /// Same rule as CanSave: a user or role must be selected.
        /// </summary>
        private bool CanPermitAll()
        {
            return !UserId.IsNullOrZero() || !RoleId.IsNullOrZero();
        }

        /// <summary>
        /// Sets all eight flags to permit on every item of models and on its descendants; a null or
        /// empty collection is left alone. The method contains no await, so all its work is done
        /// before it returns.
        /// </summary>
        private async Task _permitAll(ObservableCollection<MenuItemMockupViewModel> models, bool permit)
        {
            if (models != null && models.Any())
            {
                foreach (var item in models)
                {
                    item.CanAdd = permit;
                    item.CanDelete = permit;
                    item.CanDuplicate = permit;
                    item.CanEdit = permit;
                    item.CanExportCrystal = permit;
                    item.CanExportExcel = permit;
                    item.CanView = permit;
                    item.CanSeeList = permit;
                    if (item.MenuItems.Any())
                    {
                        _permitAll(item.MenuItems, permit);
                    }
                }
            }
        }

        /// <summary>
        /// Changes flags in memory only; nothing is stored until Save. Example: "0" gives permit
        /// true, while "1" or null gives false. MainTop is processed before Settings, and each
        /// top-level item is set before its descendants.
        /// </summary>
        private async Task PermitAll(string param)
        {
            var permit = param == "0";
            foreach (var item in MainTopMenuItems)
            {
                item.CanAdd = permit;
                item.CanDelete = permit;
                item.CanDuplicate = permit;
                item.CanEdit = permit;
                item.CanExportCrystal = permit;
                item.CanExportExcel = permit;
                item.CanView = permit;
                item.CanSeeList = permit;
                await _permitAll(item.MenuItems, permit);
            }

            foreach (var item in SettingsMenuItems)
            {
                item.CanAdd = permit;
                item.CanDelete = permit;
                item.CanDuplicate = permit;
                item.CanEdit = permit;
                item.CanExportCrystal = permit;
                item.CanExportExcel = permit;
                item.CanView = permit;
                item.CanSeeList = permit;
                await _permitAll(item.MenuItems, permit);
            }
        }
    }
}
