using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class MenuItem : BaseEntity
    {
        private int? _mainMenuItemId;
        private int? _menuId;
        private string _name;
        private string _nameResourceKey;
        private string _options;
        private int _sortIndex;
        private string _userControlFullName;
        private string _commercialUserControlFullName;
        private string _customerUserControlFullName;
        private string _salesAgentUserControlFullName;

        public int? MainMenuItemId
        {
            get { return _mainMenuItemId; }
            set { SetProperty(ref _mainMenuItemId, value, nameof(MainMenuItemId)); }
        }

        public int? MenuId
        {
            get { return _menuId; }
            set { SetProperty(ref _menuId, value, nameof(MenuId)); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, nameof(Name)); }
        }

        public string NameResourceKey
        {
            get { return _nameResourceKey; }
            set { SetProperty(ref _nameResourceKey, value, nameof(NameResourceKey)); }
        }

        public string Options
        {
            get { return _options; }
            set { SetProperty(ref _options, value, nameof(Options)); }
        }

        public int SortIndex
        {
            get { return _sortIndex; }
            set { SetProperty(ref _sortIndex, value, nameof(SortIndex)); }
        }

        public string UserControlFullName
        {
            get { return _userControlFullName; }
            set { SetProperty(ref _userControlFullName, value, nameof(UserControlFullName)); }
        }

        public string CommercialUserControlFullName
        {
            get { return _commercialUserControlFullName; }
            set { SetProperty(ref _commercialUserControlFullName, value, nameof(CommercialUserControlFullName)); }
        }

        public string CustomerUserControlFullName
        {
            get { return _customerUserControlFullName; }
            set { SetProperty(ref _customerUserControlFullName, value, nameof(CustomerUserControlFullName)); }
        }

        public string SalesAgentUserControlFullName
        {
            get { return _salesAgentUserControlFullName; }
            set { SetProperty(ref _salesAgentUserControlFullName, value, nameof(SalesAgentUserControlFullName)); }
        }

        public virtual MenuItem MainMenuItem { get; set; }
        public virtual Menu Menu { get; set; }
    }
}
