using System;

namespace ERP.Database
{
    /// <summary>
    /// Links a menu item to a table's part of the program.
    /// </summary>
    public class MenuItemTableApplicationFunctionality : BaseEntity
    {
        private int? _menuItemId;
        private int? _tableApplicationFunctionalityId;

        public int? MenuItemId
        {
            get { return _menuItemId; }
            set { SetProperty(ref _menuItemId, value); }
        }

        public int? TableApplicationFunctionalityId
        {
            get { return _tableApplicationFunctionalityId; }
            set { SetProperty(ref _tableApplicationFunctionalityId, value); }
        }
    }
}
