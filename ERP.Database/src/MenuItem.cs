/*
 * Describes one entry of a menu: its name or resource key, its position, free-form options, and
 * the full names of the user controls to show for the general, commercial, customer and
 * sales-agent cases. An item can sit under a main item and belong to a menu, and both links are
 * optional, so items form a tree per menu.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// An item of a menu: its name, order and the screens it opens for each kind of user.
    /// </summary>
    public class MenuItem : BaseEntity
    {
        /// <summary>
        /// Null means a top-level item. MainMenuItem is the linked object and is set independently
        /// of this id.
        /// </summary>
        private int? _mainMenuItemId;
        private int? _menuId;
        private string _name;
        private string _nameResourceKey;
        private string _options;
        /// <summary>
        /// SortIndex is 0 on a new instance, and this class does not keep it unique among sibling
        /// items.
        /// </summary>
        private int _sortIndex;
        /// <summary>
        /// There are four separate control names, one per kind of user. Each may be null on its
        /// own, and none falls back to another within this class.
        /// </summary>
        private string _userControlFullName;
        private string _commercialUserControlFullName;
        private string _customerUserControlFullName;
        private string _salesAgentUserControlFullName;

        public int? MainMenuItemId
        {
            get { return _mainMenuItemId; }
            set { SetProperty(ref _mainMenuItemId, value); }
        }

        public int? MenuId
        {
            get { return _menuId; }
            set { SetProperty(ref _menuId, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public string NameResourceKey
        {
            get { return _nameResourceKey; }
            set { SetProperty(ref _nameResourceKey, value); }
        }

        public string Options
        {
            get { return _options; }
            set { SetProperty(ref _options, value); }
        }

        public int SortIndex
        {
            get { return _sortIndex; }
            set { SetProperty(ref _sortIndex, value); }
        }

        public string UserControlFullName
        {
            get { return _userControlFullName; }
            set { SetProperty(ref _userControlFullName, value); }
        }

        public string CommercialUserControlFullName
        {
            get { return _commercialUserControlFullName; }
            set { SetProperty(ref _commercialUserControlFullName, value); }
        }

        public string CustomerUserControlFullName
        {
            get { return _customerUserControlFullName; }
            set { SetProperty(ref _customerUserControlFullName, value); }
        }

        public string SalesAgentUserControlFullName
        {
            get { return _salesAgentUserControlFullName; }
            set { SetProperty(ref _salesAgentUserControlFullName, value); }
        }

        public virtual MenuItem MainMenuItem { get; set; }
        public virtual Menu Menu { get; set; }
    }
}
