/*
 * Models a menu item tree for editing a user's permissions: each node holds eight permission
 * flags, all true by default, and loads its child nodes from the database the first time they are
 * read. Turning CanSeeList off also turns off the node's other seven flags and sets CanSeeList to
 * false on each child, so the change spreads through the whole subtree. Turning it back on
 * restores nothing. SelectedMenuItem and SetPrivateSelectedMenuItem let two nodes clear each
 * other's selection without raising notifications.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.Menus;
using ERP.Database;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels.SensibleUserMenuItems
{
    /// <summary>
    /// Classe usada apenas para mostrar os filhos de um item de menu na UI dependendo das permissões do utilizador
    /// É utilizada em EditUserMenuItems
    /// </summary>
    public class MenuItemMockupViewModel : BaseViewModel
    {



        private ObservableCollection<MenuItemMockupViewModel> _menuItems;

        /// <summary>
        /// Setting this to false on a node also sets it to false on every descendant, and each step
        /// loads that level's children.
        /// </summary>
        public bool CanSeeList
        {
            get => _canSeeList;
            set
            {
                _canSeeList = value;
                if (!_canSeeList)
                {
                    CanEdit = false;
                    CanAdd = false;
                    CanExportExcel = false;
                    CanExportCrystal = false;
                    CanDelete = false;
                    CanDuplicate = false;
                    CanView = false;
                    // Reading MenuItems here triggers the child query if the children were not
                    // loaded yet.
                    foreach (var menuItem in MenuItems)
                    {
                        menuItem.CanSeeList = false;
                    }
                }
                NotifyPropertyChanged(nameof(CanSeeList)); ;
            }
        }
        public bool CanView
        {
            get => _canView;
            set
            {
                _canView = value;

                NotifyPropertyChanged(nameof(CanView));
            }
        }
        public bool CanEdit
        {
            get => _canEdit;
            set
            {
                _canEdit = value;

                NotifyPropertyChanged(nameof(CanEdit));
            }
        }
        public bool CanAdd
        {
            get => _canAdd;
            set
            {
                _canAdd = value;

                NotifyPropertyChanged(nameof(CanAdd));
            }
        }

        public bool CanDelete
        {
            get => _canDelete;
            set
            {
                _canDelete = value;

                NotifyPropertyChanged(nameof(CanDelete));
            }
        }
        public bool CanDuplicate
        {
            get => _canDuplicate;
            set
            {
                _canDuplicate = value;

                NotifyPropertyChanged(nameof(CanDuplicate));
            }
        }
        public bool CanExportExcel
        {
            get => _canExportExcel;
            set
            {
                _canExportExcel = value;

                NotifyPropertyChanged(nameof(CanExportExcel));
            }
        }
        public bool CanExportCrystal
        {
            get => _canExportCrystal;
            set
            {
                _canExportCrystal = value;

                NotifyPropertyChanged(nameof(CanExportCrystal));
            }
        }
        public MenuItemModel MenuItemModel { get; set; }

        public ObservableCollection<MenuItemMockupViewModel> MenuItems
        {
            get
            {
                if (_menuItems == null)
                {
                    using (var menuItemModel = new MenuItemModel(null, MenuItemModel.DatabaseId))
                    {
                        // Children are items not marked IsDeleted, in the menu named "SubLeft",
                        // whose MainMenuItemId is this item's entity Id. ToList runs before
                        // OrderBy, so the sort by SortIndex happens in memory, and each child gets
                        // a new model with the same DatabaseId.
                        _menuItems = new ObservableCollection<MenuItemMockupViewModel>(menuItemModel
                            .GetEntities(x => !x.IsDeleted && x.Menu.Name == "SubLeft" && x.MainMenuItemId == MenuItemModel.Entity.Id).ToList().OrderBy(x => x.SortIndex).Select(x => new MenuItemModel(x, MenuItemModel.DatabaseId))
                            .Select(x => new MenuItemMockupViewModel(x)));
                    }
                }
                return _menuItems;
            }
        }

        /// <summary>
        /// All flags start true, so a node grants everything until a flag is turned off.
        /// </summary>
        private bool _canSeeList = true;
        private bool _canView = true;
        private bool _canEdit = true;
        private bool _canAdd = true;
        private bool _canDelete = true;
        private bool _canDuplicate = true;
        private bool _canExportExcel = true;
        private bool _canExportCrystal = true;
        private MenuItemViewModel _selectedMenuItem;

        public MenuItemMockupViewModel(MenuItemModel menuItemModel) : base(false)
        {
            MenuItemModel = menuItemModel;
        }



        public MenuItemViewModel SelectedMenuItem
        {
            get => _selectedMenuItem;
            set
            {
                // The previous item's selection is cleared through its private setter, which
                // raises no notification.
                if (_selectedMenuItem != null)
                {
                    _selectedMenuItem.SetPrivateSelectedMenuItem(null);
                }

                _selectedMenuItem = value;
                NotifyPropertyChanged(nameof(SelectedMenuItem));
            }
        }

        /// <summary>
        /// Sets the field without notifying and without clearing any earlier selection.
        /// </summary>
        public void SetPrivateSelectedMenuItem(MenuItemViewModel selectedMenuItem)
        {
            _selectedMenuItem = selectedMenuItem;

        }
    }
}
