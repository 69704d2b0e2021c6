/*
 * Builds a paginated list of menu items for one menu name and one parent item, ordered by
 * SortIndex, and keeps it in ModelsListAsync. When that load first finishes successfully while
 * ModelsList is still null, the loaded models are passed through the optional MenuItemsConditions
 * predicate on a background thread and the result becomes ModelsList. Filter, ChangePage and Sort
 * all rebuild the list through BuildListAsync with the same paginator, while Add, Edit and Delete
 * do nothing.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
	public class MenuItemsEditableListViewModel : BaseEditableListViewModel<MenuItemModel, MenuItem>
	{
		/// <summary>
		/// Applied in memory to the already loaded models, not to the database query.
		/// </summary>
		public Func<MenuItemModel, bool> MenuItemsConditions;

		public MenuItemsEditableListViewModel(string type = null, int? mainMenuItemId = null, bool shouldPaginate = true, Func<MenuItemModel, bool> menuItemsConditions = null) : base(shouldPaginate)
		{
			List<string> includes = new List<string> { "SubMenuItems", "MainMenuItem" };
			MenuItemsConditions = menuItemsConditions;

			IQueryBuilder<MenuItem> queryBuilder = new QueryBuilder<MenuItem>(BaseModel<MenuItem, IGenericTable<ITableField>>.DbSet, null, null, null, includes);
			if (type != null)
			{
				queryBuilder.DefaultWhereExpressions.Add(entity => entity.Menu.Name == type);
			}

			// This filter is added even when mainMenuItemId is null, so the list holds only items
			// whose parent id equals the argument.
			queryBuilder.DefaultWhereExpressions.Add(entity => entity.MainMenuItemId == mainMenuItemId);
			queryBuilder.DefaultOrderAscExpressions.Add(entity => entity.SortIndex);

			List<SortableField<MenuItem>> sortableFields = new List<SortableField<MenuItem>> {new SortableField<MenuItem>(entity => entity.SortIndex, 0, 0)};
			Sorter<MenuItem> sorter = new Sorter<MenuItem>(sortableFields);
			
			Paginator = new Paginator<MenuItem>(queryBuilder, 15, 7, sorter);

			BuildListAsync(ModelBuilder);

			// The handler is attached after the first build is started and reacts when that load's
			// completion flag changes.
			this.ModelsListAsync.PropertyChanged += this.OnModelsListAsyncPropertyChanged;
		}

		private void OnModelsListAsyncPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// The ModelsList null check means the predicate pass runs only while no filtered list
			// has been assigned yet.
			if (e.PropertyName == "IsSuccessfullyCompleted" && this.ModelsListAsync.IsSuccessfullyCompleted && this.ModelsList == null)
			{
				// The returned task is not awaited, so the handler returns before the filtering
				// finishes.
				this.EvaluateMenusPermissionsAndSetModelsListAsync();
			}
		}

		private async Task EvaluateMenusPermissionsAndSetModelsListAsync()
		{
			// The filtering runs on the thread pool, and the assignment runs after the await
			// completes.
			this.ModelsList = await Task.Run(() => this.EvaluateMenusPermissions());
		}

		private ObservableCollection<MenuItemModel> EvaluateMenusPermissions()
		{
			// When MenuItemsConditions is null every entry is kept.
			return new ObservableCollection<MenuItemModel>(this.ModelsListAsync.Result.Where(this.MenuItemsConditions ?? (model => true)));
		}

		public override MenuItemModel ModelBuilder(MenuItem entity)
		{
			return new MenuItemModel(entity);
		}

		public override void Add(object param)
		{
		}

		public override void Edit(MenuItemModel model)
		{
		}

		public override void Delete(MenuItemModel model)
		{
		}

		public override void Filter()
		{
			// Clears the query builder's default state before a new set of filter expressions is
			// built.
			this.Paginator.QueryBuilder.ResetDefaults();
			var filterExpresions = new List<System.Linq.Expressions.Expression<Func<MenuItem, bool>>>();
			Page goToPage = null;

			if (!string.IsNullOrEmpty(this.FilterModel.MixedFilterString))
			{
				// Splitting on single spaces gives empty terms for repeated spaces, and Contains
				// with an empty term matches every name.
				var filterParams = this.FilterModel.MixedFilterString.Split(' ');
				for (var i = 0; i < filterParams.Length; i++)
				{
					int k = i;
					//you need to create temp Var in this context so a new var will be created every loop
					var tempMixedFilter = filterParams[k];
					System.Linq.Expressions.Expression<Func<MenuItem, bool>> whereName = (entity => entity.Name.Contains(tempMixedFilter));

					// Each word becomes its own expression on Name, for example "main menu" gives
					// two Contains checks.
					filterExpresions.Add(whereName);
				}
				// Any non-empty filter text sends the list back to the first page, while an empty
				// one leaves goToPage null.
				goToPage = Page.FirstPage;
			}

			this.BuildListAsync(
				MenuItem => new MenuItemModel(MenuItem), goToPage, filterExpresions);

		}

		public override void ChangePage(Page page)
		{
			this.BuildListAsync(this.ModelBuilder, page);
		}

		public override void Sort(SortableField<MenuItem> sortableField)
		{
			// Updates the sorter's direction for the chosen field, then reloads the list with it.
			this.Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
			this.BuildListAsync(this.ModelBuilder);
		}
	}
}
