/*
 * Builds the menu tree as view models that carry the signed-in user's eight rights for each item.
 * The public constructor loads the user's right rows once. Every child built for the "SubLeft"
 * menu receives that same list through the private constructor, so a whole subtree resolves its
 * rights without further queries. Children are read on the first access to MenuItems, sorted by
 * SortIndex, and dropped when their list may not be seen. Setting SelectedMenuItem silently clears
 * the previous child's own selection and passes the new one, or null, to the callback the whole
 * tree shares.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels.Menus
{
    /// <summary>
    /// An item of the program's menus with the signed-in user's rights on it; its "SubLeft"
    /// children are loaded on first use, those the user may not list left out. Selecting a child
    /// hands it to the callback that opens its screen.
    /// </summary>
    public class MenuItemViewModel : BaseViewModel
    {
        private readonly Action<MenuItemViewModel> _onSelectedMenuItemChanged;
        private ObservableCollection<MenuItemViewModel> _menuItems;
        private MenuItemViewModel _selectedMenuItem;
        private List<SensibleUserMenuItem> _rights;

        /// <summary>
        /// A root item: passing null rights makes the private constructor query them.
        /// </summary>
        public MenuItemViewModel(MenuItemModel menuItemModel, Action<MenuItemViewModel> onSelectedMenuItemChanged)
            : this(menuItemModel, onSelectedMenuItemChanged, null)
        {
        }

        private MenuItemViewModel(MenuItemModel menuItemModel, Action<MenuItemViewModel> onSelectedMenuItemChanged, List<SensibleUserMenuItem> rights) : base(false)
        {
            MenuItemModel = menuItemModel;
            _onSelectedMenuItemChanged = onSelectedMenuItemChanged;
            // This must come before SetRights, which takes the row the helper resolves from this
            // list for the item's id. An empty list is not null, so children handed one never
            // query again.
            _rights = rights ?? LoadRights();
            SetRights(SensibleMenuItemHelper.Resolve(_rights, menuItemModel.Entity.Id));
        }

        public MenuItemModel MenuItemModel { get; set; }

        public bool CanSeeList { get; private set; }
        public bool CanView { get; private set; }
        public bool CanEdit { get; private set; }
        public bool CanAdd { get; private set; }
        public bool CanDelete { get; private set; }
        public bool CanDuplicate { get; private set; }
        public bool CanExportExcel { get; private set; }
        public bool CanExportCrystal { get; private set; }

        public ObservableCollection<MenuItemViewModel> MenuItems
        {
            get
            {
                if (_menuItems == null)
                {
                    // A temporary model on the same database is used only to query and is then
                    // disposed. Each child gets its own new MenuItemModel around its entity.
                    // ToList runs the query first, so ordering, building the child view models and
                    // the CanSeeList filter all happen in memory. Every child is built, and its
                    // rights resolved, before it can be filtered out. A child's own children wait
                    // until their MenuItems is read.
                    using (var menuItemModel = new MenuItemModel(null, MenuItemModel.DatabaseId))
                    {
                        _menuItems = new ObservableCollection<MenuItemViewModel>(menuItemModel
                            .GetEntities(x => !x.IsDeleted && x.Menu.Name == "SubLeft" && x.MainMenuItemId == MenuItemModel.Entity.Id).ToList()
                            .OrderBy(x => x.SortIndex)
                            .Select(x => new MenuItemViewModel(new MenuItemModel(x, MenuItemModel.DatabaseId), _onSelectedMenuItemChanged, _rights))
                            .Where(x => x.CanSeeList));
                    }
                }
                return _menuItems;
            }
        }

        public MenuItemViewModel SelectedMenuItem
        {
            get => _selectedMenuItem;
            set
            {
                // Only the previous child is reset, through SetPrivateSelectedMenuItem, so
                // clearing it does not fire the callback a second time.
                if (_selectedMenuItem != null)
                    _selectedMenuItem.SetPrivateSelectedMenuItem(null);
                _selectedMenuItem = value;
                NotifyPropertyChanged(nameof(SelectedMenuItem));
                _onSelectedMenuItemChanged?.Invoke(_selectedMenuItem);
            }
        }

        /// <summary>
        /// Sets the selection without notifying or opening anything.
        /// </summary>
        public void SetPrivateSelectedMenuItem(MenuItemViewModel selectedMenuItem)
        {
            _selectedMenuItem = selectedMenuItem;
        }

        /// <summary>
        /// The resource key of the item's title.
        /// </summary>
        public string GetTitle()
        {
            return MenuItemModel.Entity.NameResourceKey;
        }

        /// <summary>
        /// The title is looked up again on every read, so it follows the current resource language.
        /// </summary>
        public string Title => App.Resources.GetByKey(GetTitle());

        /// <summary>
        /// Takes the rights of the row that rules the item; everything is allowed without one.
        /// </summary>
        public void SetRights(SensibleUserMenuItem row)
        {
            // With no row every right is true; with a row, each right comes from its own column.
            CanSeeList = row?.CanSeeList ?? true;
            CanView = row?.CanView ?? true;
            CanEdit = row?.CanEdit ?? true;
            CanAdd = row?.CanAdd ?? true;
            CanDelete = row?.CanDelete ?? true;
            CanDuplicate = row?.CanDuplicate ?? true;
            CanExportExcel = row?.CanExportExcel ?? true;
            CanExportCrystal = row?.CanExportCrystal ?? true;
        }

        private static List<SensibleUserMenuItem> LoadRights()
        {
            var user = SessionHandler.GetUser();
            // Without a session the rights list is empty rather than null, and nothing is queried.
            if (user == null)
                return new List<SensibleUserMenuItem>();
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return SensibleMenuItemHelper.GetSensibleUserMenuItems(dbContext, user.Id, user.RoleId);
            }
        }
    }
}
