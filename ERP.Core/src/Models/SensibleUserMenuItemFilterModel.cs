/*
 * Filters sensible user menu items by user, role and menu, and derives from the selected menu the
 * ids of every non-deleted menu item that belongs to it. Setting MenuId clears the cached id list,
 * and the next read of FilteredMenuItemIds reloads all menu items from the database. For each
 * item, CheckFatherMenu follows the MainMenuItemId chain up to a top-level item and compares that
 * item's MenuId.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models;

public class SensibleUserMenuItemFilterModel(SensibleUserMenuItem entity = null) : BaseFilterModel<SensibleUserMenuItem, IGenericTable<ITableField>>(entity ?? new())
{
    private int? _userId;
    public int? UserId
    {
        get => _userId;
        set
        {
            _userId = value;
            NotifyPropertyChanged();
        }
    }

    private int? _roleId;
    public int? RoleId
    {
        get => _roleId;
        set
        {
            _roleId = value;
            NotifyPropertyChanged();
        }
    }

    private int? _menuId;
    public int? MenuId
    {
        get => _menuId;
        set
        {
            _menuId = value;
            // Clearing the cache here makes the next read rebuild the list for the new menu;
            // UserId and RoleId do not affect the list, so their setters keep it.
            _filteredMenuItemIds = null;
            NotifyPropertyChanged(nameof(FilteredMenuItemIds));
            NotifyPropertyChanged();
        }
    }

    /// <summary>
    /// Recursive: each parent is fetched separately through MenuItemModel.GetEntity, so an item
    /// three levels deep costs three lookups before the root's MenuId is compared.
    /// </summary>
    public bool CheckFatherMenu(MenuItem menuItem)
    {
        return !menuItem.MainMenuItemId.IsNullOrZero() ? CheckFatherMenu(new MenuItemModel().GetEntity((int)menuItem.MainMenuItemId)) : menuItem.MenuId == MenuId;
    }

    private List<int> _filteredMenuItemIds;
    public List<int> FilteredMenuItemIds
    {
        get
        {
            // The list is built only once per MenuId and then kept until MenuId changes.
            if (_filteredMenuItemIds == null)
            {
                using ErpDatabaseContainer erpDatabaseContext =
                    new(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                List<MenuItem> filteredMenuItems = [.. erpDatabaseContext.MenuItems.Where(x => x.IsDeleted == false)];

                _filteredMenuItemIds = [];

                foreach (MenuItem menuItem in filteredMenuItems)
                {
                    // A top-level item is matched directly, so CheckFatherMenu is only called for
                    // items that have a parent.
                    if (menuItem.MainMenuItemId.IsNullOrZero() && menuItem.MenuId == MenuId)
                        _filteredMenuItemIds.Add(menuItem.Id);
                    else if (CheckFatherMenu(menuItem))
                        _filteredMenuItemIds.Add(menuItem.Id);
                }
            }
            return _filteredMenuItemIds;
        }
    }

    /// <summary>
    /// Property changes are passed on to OnEntityPropertyChanged.
    /// </summary>
    public override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        OnEntityPropertyChanged(sender, e);
    }
}
