using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class MenuItemTableApplicationFunctionality : BaseEntity
    {
        private int? _menuItemId;

        public int? MenuItemId
        {
            get { return _menuItemId; }
            set { SetProperty(ref _menuItemId, value, nameof(MenuItemId)); }
        }
    }
}
