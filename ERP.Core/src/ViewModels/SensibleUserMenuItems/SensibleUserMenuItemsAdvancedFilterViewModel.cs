/*
 * Supplies the advanced filter panel for menu-item permissions with lookup data. It provides two
 * id-to-label dictionaries, one for menus and one for roles, and a users search list. Each is
 * built on first read and then kept for the life of the instance.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Users;
using ERP.Database;
using ERP.Database.Authentication;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.SensibleUserMenuItems
{
    public class SensibleUserMenuItemsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<SensibleUserMenuItemModel, SensibleUserMenuItem>
    {
		#region Fields
		
        private Dictionary<int, string> _menuComboItems;
        private Dictionary<int, string> _rolesComboItems;
        private UsersDynaSearchListViewModel _usersDynaSearchListViewModel;

        #endregion Fields



        #region Properties

        /// <summary>
        /// Keyed by menu Id, and filled once from the database.
        /// </summary>
        public Dictionary<int, string> MenuComboItems
        {
            get
            {
                if (_menuComboItems == null)
                {
                    using (MenuModel menuModel = new MenuModel()) {
                        // Deleted menus and the "SubLeft" menu are left out. "MainTop" maps to the
                        // blue label key and every other menu maps to the grey label key. The key
                        // is resolved through App.Resources, so two menus can end up with the same
                        // text.
                        _menuComboItems = menuModel.GetEntities(x => !x.IsDeleted && x.Name != "SubLeft").Select(x => new { Key = x.Id, Value = x.Name == "MainTop" ? "EntityTypes.MenuType.Blue.Label" : "EntityTypes.MenuType.Grey.Label" }).ToDictionary(x => x.Key, x => App.Resources.GetByKey(x.Value));
                    }
                }
                return _menuComboItems;
            }
        }

        /// <summary>
        /// Non-deleted roles keyed by Id with their raw Name. A role added or renamed after the
        /// first read is not seen until a new instance is created.
        /// </summary>
        public Dictionary<int, string> RolesComboItems
        {
            get
            {
                if (_rolesComboItems == null)
                {
                    using (RoleModel roleModel = new RoleModel()) {
                        _rolesComboItems = roleModel.GetEntities(x => !x.isDeleted).Select(x => new { Key = x.Id, Value = x.Name }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _rolesComboItems;
            }
        }

    /// <summary>
    /// Gets the users dyna search list view model.
    /// </summary>
    public UsersDynaSearchListViewModel UsersDynaSearchListViewModel
      {
        get
        {
          if (this._usersDynaSearchListViewModel == null)
          {
            // Created on first access and tied to this view model's Window.
            this._usersDynaSearchListViewModel = new UsersDynaSearchListViewModel(this.Window);
          }
          return this._usersDynaSearchListViewModel;
        }
      } 
        #endregion  Properties


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SensibleUserMenuItemsAdvancedFilterViewModel" /> class.
        /// </summary>
        public SensibleUserMenuItemsAdvancedFilterViewModel(SensibleUserMenuItemsFilterViewModel searchViewModel) : base(searchViewModel)
        {
            SearchViewModel = searchViewModel;
        }

        #endregion Constructors
    }
}
