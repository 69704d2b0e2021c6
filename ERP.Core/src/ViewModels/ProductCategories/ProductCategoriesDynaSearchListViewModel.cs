/*
 * Lets users search product categories, and opens windows to view, edit or add them. The filter
 * view model matches categories whose code or description contains the typed text. The list view
 * model creates that filter on first use and hands it BuildList, so that filtering rebuilds this
 * list. Open puts one edit control in an edit or read-only window, chosen by canEdit. Add opens an
 * add window and, when it completes, passes the new category's id to AfterAdd and selects it in
 * the list.
 */
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
namespace ERP.Core.ViewModels.ProductCategories
{
	public class ProductCategoriesDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<ProductCategoryDynaSearchItem>
	{
		/// <summary>
		/// Built once on first read and cached afterwards. Each lambda reads MixedFilterString when
		/// it is evaluated, not when the list is built, so the cached list still follows the
		/// current filter text.
		/// </summary>
		private List<FilterableDynaSearchField<ProductCategoryDynaSearchItem>> _filterableFields;
		public override List<FilterableDynaSearchField<ProductCategoryDynaSearchItem>> FilterableFields
		{
			get
			{
				if (_filterableFields is null)
				{
					_filterableFields = new List<FilterableDynaSearchField<ProductCategoryDynaSearchItem>>
					{
						new FilterableDynaSearchField<ProductCategoryDynaSearchItem>(productCategory => productCategory.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
						new FilterableDynaSearchField<ProductCategoryDynaSearchItem>(productCategory => productCategory.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
					};
				}

				return _filterableFields;
			}
		}

		/// <summary>
		/// The filter delegate goes to the base class. Here it is always the owning list's
		/// BuildList.
		/// </summary>
		public ProductCategoriesDynaSearchFilterViewModel(Func<Task> filter) : base(filter) { }

		public override void InitializeViewModel()
		{
		}
	}

	public class ProductCategoriesDynaSearchListViewModel : BaseDynaSearchListViewModel<ProductCategoryDynaSearchItem>
	{
		private ProductCategoriesDynaSearchFilterViewModel _filterViewModel;
		/// <summary>
		/// Created on first access with BuildList as the callback, so running the filter
		/// repopulates this list's results.
		/// </summary>
		public override BaseDynaSearchFilterViewModel<ProductCategoryDynaSearchItem> FilterViewModel 
		{
			get
			{
				if(_filterViewModel is null)
				{
					_filterViewModel = new ProductCategoriesDynaSearchFilterViewModel(BuildList);
				}
				return _filterViewModel;
			}
		}

		/// <summary>
		/// Builds a new list on each read, holding only the full type name of the editable category
		/// list control.
		/// </summary>
		public override List<string> MenuItems
		{
			get
			{
				return new List<string>
				{
					typeof(UserControls.ProductCategories.ProductCategoriesEditableList).FullName
				};
			}
		}

		public ProductCategoriesDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow, true) { }

        public ProductCategoriesDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, true) { }

		/// <summary>
		/// The search-list control binds to this view model as its DataContext, and is then wrapped
		/// in a search-list window.
		/// </summary>
		public override DynaSearchListWindow GetSearchListWindow()
		{
			var viewModel = new UserControls.ProductCategories.ProductCategoriesDynaSearchList()
			{
				DataContext = this
			};
			return new DynaSearchListWindow(viewModel);
		}

		/// <summary>
		/// Both branches wrap the same edit control, created for the selected item's Id. canEdit
		/// only decides whether it is shown in an EditWindow or a ViewWindow.
		/// </summary>
		public override void Open(ProductCategoryDynaSearchItem searchItem, bool canEdit)
		{
			DynaWindow window = null;
			var editControl = new UserControls.ProductCategories.ProductCategoryEdit(null, searchItem.Id);
			if (canEdit)
			{
				window = new EditWindow(editControl, false);
			}
			else
			{
				window = new ViewWindow(editControl, false);
			}
			WindowsManager.OpenWindow(window, "ProductCategories.ProductCategoryEdit.Title.Text");
		}

		/// <summary>
		/// Starts from a new, empty ProductCategory entity, wrapped in a model that the add control
		/// edits.
		/// </summary>
		public override void Add(object param)
		{
			var entity = new ProductCategory();
			using (var model = new Models.ProductCategoryModel(entity))
			{
				var addControl = new UserControls.ProductCategories.ProductCategoryAdd(null, model);
				var addWindow = new AddWindow(addControl, false) { Height = 600, Width = 1300 };

				// Passed to OpenWindow as a completion callback. It first notifies AfterAdd
				// subscribers with the new entity's Id, then selects that Id in the list.
				WindowsManager.OpenWindow(addWindow, "ProductCategories.ProductCategoryAdd.Title.Text", () =>
				{
					AfterAdd?.Invoke(model.Entity.Id);
					SetSelectedModel(model.Entity.Id);
				});
			}
		}
	}
}
