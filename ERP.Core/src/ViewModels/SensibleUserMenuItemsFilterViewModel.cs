/*
 * Drives filtering for the menu-item permission list. InitializeViewModel defines four predicates
 * over the entity. Three of them read the user, menu and role ids and the menu-item id list from a
 * shared SensibleUserMenuItemFilterModel at query time, and the fourth uses MixedFilterString. The
 * filter model and the advanced filter control are created on first read if nothing has set them
 * yet.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.SensibleUserMenuItems;
using ERP.Database;
using ERP.Domain;
using System;
using System.Windows.Controls;
using ERP.Database.Authentication;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Database.Views;

namespace ERP.Core.ViewModels
{
    public class SensibleUserMenuItemsFilterViewModel : BaseFilterViewModel<SensibleUserMenuItemModel, SensibleUserMenuItem>
	{
		#region Fields

		private BaseFilterModel<SensibleUserMenuItem, ERP.Database.IGenericTable<ERP.Database.ITableField>> _filterModel;
		private UserControl _advancedFilter;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SensibleUserMenuItemsFilterViewModel" /> class.
		/// </summary>
		public SensibleUserMenuItemsFilterViewModel(Action filter) : base(filter, true)
		{
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// The cast relies on FilterModel being a SensibleUserMenuItemFilterModel, which the getter
		/// below creates by default. The lambdas capture that object, so values changed later in
		/// the UI are picked up when the query runs.
		/// </summary>
		public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
		{
			SensibleUserMenuItemFilterModel filterModel = (SensibleUserMenuItemFilterModel)FilterModel;

			#region FilterableFields

			// Each id predicate has an "== null" branch, so an unset user, menu or role matches
			// every row. In the menu predicate, an item with a MainMenuItemId matches only when
			// its MenuItemId is in FilteredMenuItemIds. An item without one matches when its own
			// MenuId equals the chosen menu.
			FilterableFields = new List<FilterableField<SensibleUserMenuItem>>
			{
				new FilterableField<SensibleUserMenuItem>(SensibleUserMenuItem => SensibleUserMenuItem.MenuItem.Name.Contains(MixedFilterString), App.Resources.GetByKey("Entities.SensibleUserMenuItems.MenuItem.Label"), true, false),

				new FilterableField<SensibleUserMenuItem>(SensibleUserMenuItem => (SensibleUserMenuItem.UserId == filterModel.UserId && filterModel.UserId != null) || filterModel.UserId == null, App.Resources.GetByKey("Entities.UsersTableFieldApplicationFunctionalities.Properties.User.Label"), true, true),

				new FilterableField<SensibleUserMenuItem>(SensibleUserMenuItem => (filterModel.MenuId != null && SensibleUserMenuItem.MenuItem.MainMenuItemId != null && filterModel.FilteredMenuItemIds.Contains(SensibleUserMenuItem.MenuItemId.Value)) ||
				                                                                  (filterModel.MenuId != null && SensibleUserMenuItem.MenuItem.MainMenuItemId == null && SensibleUserMenuItem.MenuItem.MenuId == filterModel.MenuId)
				                                                                   || filterModel.MenuId == null,
					App.Resources.GetByKey("EntityTypes.MenuType.Label"), false, true),

				new FilterableField<SensibleUserMenuItem>(SensibleUserMenuItem => (SensibleUserMenuItem.RoleId == filterModel.RoleId && filterModel.RoleId != null) || filterModel.RoleId == null, App.Resources.GetByKey("Entities.Rules.Properties.Role.Label"), false, true)


			};

			#endregion FilterableFields

			FilterModel = filterModel;

			// Replaces any advanced filter control the getter may already have created with a new
			// one bound to this instance.
			AdvancedFilter = new SensibleUserMenuItemAdvancedFilter(this);
    }

		/// <summary>
		/// Empty on purpose, so culture changes do not rebuild anything here. The field labels stay
		/// in the culture that was active when InitializeViewModel ran.
		/// </summary>
		protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
		{
		}

    #endregion Methods

    #region Properties

    /// <summary>
    /// Created on first read with a null argument when nothing else has set it.
    /// </summary>
    public override BaseFilterModel<SensibleUserMenuItem, IGenericTable<ITableField>> FilterModel
		{
			get
			{
				if (_filterModel == null)
				{
					_filterModel = new SensibleUserMenuItemFilterModel(null);
				}
				return _filterModel;
			}
		}

		public override UserControl AdvancedFilter
		{
			get
			{
				if (_advancedFilter == null)
				{
					_advancedFilter = new SensibleUserMenuItemAdvancedFilter(this);
				}
				return _advancedFilter;
			}
		}

		#endregion Properties
	}
}
