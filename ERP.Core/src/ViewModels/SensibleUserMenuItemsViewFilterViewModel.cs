/*
 * Supplies the filter criteria for the sensible user menu item list. The predicates in
 * FilterableFields read the UserId, RoleId, MenuType and MenuItemId properties, plus the
 * MixedFilterString text from the base class. The name field matches only when that text is
 * non-empty and appears in the row's Name with case-sensitive Contains. The advanced filter
 * control is created lazily and receives this instance. Setting MenuType also clears MenuItemId
 * and the advanced view model's menu-item combo cache, so the menu-item choices are rebuilt for
 * the new type.
 */
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Linq.Expressions;
using ERP.Core.Models;
using ERP.Database.Authentication;
using ERP.Core.UserControls.SensibleUserMenuItems;
using ERP.Core.ViewModels.SensibleUserMenuItems;
using ERP.Database.Views;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// List filter for sensible user menu items; a null criterion lets every row pass.
    /// </summary>
    public class SensibleUserMenuItemsViewFilterViewModel : BaseViewFilterViewModel<SensibleUserMenuItemItem>
    {
        /// <summary>
        /// Filters definition
        /// </summary>
        private List<FilterableViewField<SensibleUserMenuItemItem>> _filterableFields;
        /// <summary>
        /// Built once on first read. The lambdas capture this instance, so later property changes
        /// take effect without rebuilding the list.
        /// </summary>
        public override List<FilterableViewField<SensibleUserMenuItemItem>> FilterableFields => _filterableFields ??
                                                                                               (_filterableFields =
                                                                                                   new List<
                                                                                                       FilterableViewField<SensibleUserMenuItemItem>>
                                                                                                   {
                                                                                                       new FilterableViewField<SensibleUserMenuItemItem>(
                                                                                                           sensibleUserMenuItem =>
                                                                                                               MixedFilterString != null &&
                                                                                                               MixedFilterString != "" &&
                                                                                                               sensibleUserMenuItem.Name.Contains(MixedFilterString),
                                                                                                           App.Resources.GetByKey("SensibleUserMenuItems.Filter.MenuItemName.Label"), isActive : true),
                                                                                                       new FilterableViewField<SensibleUserMenuItemItem>(
                                                                                                           sensibleUserMenuItem =>
                                                                                                               sensibleUserMenuItem.UserId == UserId && UserId != null || UserId == null,
                                                                                                           App.Resources.GetByKey("Entities.UsersTableFieldApplicationFunctionalities.Properties.User.Label"), true),
                                                                                                       new FilterableViewField<SensibleUserMenuItemItem>(
                                                                                                           sensibleUserMenuItem =>
                                                                                                               sensibleUserMenuItem.MenuType == MenuType && MenuType != null || MenuType == null,
                                                                                                           App.Resources.GetByKey("EntityTypes.MenuType.Label")),
                                                                                                       new FilterableViewField<SensibleUserMenuItemItem>(
                                                                                                           sensibleUserMenuItem =>
                                                                                                               sensibleUserMenuItem.RoleId == RoleId && RoleId != null || RoleId == null,
                                                                                                           App.Resources.GetByKey("Entities.Rules.Properties.Role.Label")),
                                                                                                       new FilterableViewField<SensibleUserMenuItemItem>(
                                                                                                           sensibleUserMenuItem =>
                                                                                                               sensibleUserMenuItem.MenuItemId == MenuItemId && MenuItemId != null || MenuItemId == null,
                                                                                                           App.Resources.GetByKey("Entities.SensibleUserMenuItems.MenuItem.Label"))
                                                                                                   });

        /// <summary>
        /// Cached after the first read, so every access returns the same control and the same
        /// DataContext that the MenuType setter casts.
        /// </summary>
        private UserControl _advancedFilter;
        public override UserControl AdvancedFilter
        {
            get
            {
                if (_advancedFilter == null)
                {
                    // The control is given this instance, so it works on the same criteria that
                    // the predicates read.
                    _advancedFilter = new SensibleUserMenuItemAdvancedFilter(this);
                }
                return _advancedFilter;
            }
        }

        /// <summary>
        /// Used by the user predicate. For example, with UserId 5 a row with UserId 5 passes and a
        /// row with UserId 7 is rejected.
        /// </summary>
        private int? _userId;
        public int? UserId
        {
            get => _userId;
            set
            {
                _userId = value;
                // The setter only raises the notification and does not run the filter. The
                // predicates pick up the new value the next time they are evaluated, because they
                // read the property itself.
                NotifyPropertyChanged("UserId");
            }
        }

        /// <summary>
        /// Used by the role predicate. For example, with RoleId 2 only rows whose RoleId is 2 pass.
        /// </summary>
        private int? _roleId;
        public int? RoleId
        {
            get => _roleId;
            set
            {
                _roleId = value;
                NotifyPropertyChanged("RoleId");
            }
        }

        /// <summary>
        /// Cleared whenever MenuType is set, so a menu item picked under one menu type is not
        /// carried over as a criterion for another type.
        /// </summary>
        private int? _menuItemId;
        public int? MenuItemId
        {
            get => _menuItemId;
            set
            {
                _menuItemId = value;
                NotifyPropertyChanged("MenuItemId");
            }
        }

        /// <summary>
        /// Compared with == against each row's MenuType string, so a match needs the exact text,
        /// including letter case.
        /// </summary>
        private string _menuType;
        public string MenuType
        {
            get => _menuType;
            set
            {
                // The field is stored before the reset below, so by the time the menu-item combo
                // is rebuilt it can already see the new menu type.
                _menuType = value;
                NotifyPropertyChanged("MenuType");
                // Reading AdvancedFilter creates the control if needed, so the next line never
                // sees a null control; the cast must still match that control's DataContext type.
                MenuItemId = null;
                (AdvancedFilter.DataContext as SensibleUserMenuItemsAdvancedViewFilterViewModel).MenuItemsComboItems = null;
            }
        }

        /// <summary>
        /// The filter delegate is passed straight to the base class, and this class keeps no
        /// reference of its own to it.
        /// </summary>
        public SensibleUserMenuItemsViewFilterViewModel(Func<Task> filter) : base(filter)
        {

        }

        /// <summary>
        /// Nothing needs setting up here, because the filter fields and the advanced control are
        /// built on their first read.
        /// </summary>
        public override void InitializeViewModel()
        {

        }

        /// <summary>
        /// MenuType is cleared before MenuItemId because its setter already resets MenuItemId and
        /// the menu-item list.
        /// </summary>
        public override void CleanUpProperties()
        {
            // The base cleanup runs first, and then each criterion is reset through its setter, so
            // every binding receives a change notification.
            base.CleanUpProperties();
            UserId = null;
            RoleId = null;
            MenuType = null;
            // MenuItemId is already null after the MenuType reset. Setting it again only raises
            // one more notification, since the setter does not compare the old and new values.
            MenuItemId = null;
        }

    }
}
