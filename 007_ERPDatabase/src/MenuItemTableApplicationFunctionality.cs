using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class MenuItemTableApplicationFunctionality : BaseEntity
    {
        private int? _menuItemId;
        private int? _tableApplicationFunctionalityId;

        public int? MenuItemId
        {
            get { return _menuItemId; }
            set { SetProperty(ref _menuItemId, value, nameof(MenuItemId)); }
        }

        public int? TableApplicationFunctionalityId
        {
            get { return _tableApplicationFunctionalityId; }
            set { SetProperty(ref _tableApplicationFunctionalityId, value, nameof(TableApplicationFunctionalityId)); }
        }
    }
}
