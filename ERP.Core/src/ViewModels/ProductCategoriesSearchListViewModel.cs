/*
 * Drives the searchable, paged product category list, with one sort field on Description, filters
 * from ProductCategoriesFilterViewModel, and add, view and edit windows for single categories.
 * Sorting rebuilds the list through the paginator, and after an add the new category is reported
 * to AfterAdd and selected. InitializeViewModel only sets up the filter view model and paginator;
 * it loads no rows itself.
 */
using ERP.Core.Helpers;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductCategories;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class ProductCategoriesSearchListViewModel : BaseSearchListViewModel<ProductCategoryModel, ProductCategory>
    {

        /// <summary>
        /// Built anew on every read; holds the full type name of the editable categories list
        /// control.
        /// </summary>
        public override List<string> MenuItems => new List<string>
        {
            "ERP.Core.UserControls.ProductCategories.ProductCategoriesEditableList"
        };


        public ProductCategoriesSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow) { }
        public ProductCategoriesSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow) { }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            FilterViewModel = new ProductCategoriesFilterViewModel(Filter);
            var queryBuilder = new QueryBuilder<ProductCategory>(DbContext.ProductCategories);
            // Always-true default condition, so every category matches the base query.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            Paginator = new Paginator<ProductCategory>(queryBuilder,
                5, 7, new Sorter<ProductCategory>(new List<SortableField<ProductCategory>> {
                    new SortableField<ProductCategory>(entity => entity.Description, direction: 1),
                }));
        }

        public override ProductCategoryModel ModelBuilder(ProductCategory entity)
        {
            return new ProductCategoryModel(entity);
        }

        public override SearchListWindow GetSearchListWindow()
        {
            return new SearchListWindow(new ProductCategoriesSearchList() { DataContext = this });
        }

        private bool disposedValue;

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public override void Sort(SortableField<ProductCategory> sortableField)
        {
            // Hands the chosen field to the sorter with true, then rebuilds the list so the new
            // order shows.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
            BuildListAsync(ModelBuilder);
        }

        public override void Open(ProductCategoryModel model, bool canEdit)
        {
            DynaWindow dynaWindow = null;
            // The same edit control serves both modes; canEdit only picks whether it is wrapped in
            // an EditWindow or a ViewWindow.
            var lowerLevelList = new ProductCategoryEdit(null, model.Entity.Id);
            if (canEdit)
            {
                dynaWindow = new EditWindow(lowerLevelList);
            }
            else
            {
                dynaWindow = new ViewWindow(lowerLevelList);
            }
            WindowsManager.OpenWindow(dynaWindow, "ProductCategories.ProductCategoryEdit.Title.Text");
        }

        public override void Add()
        {
            using (var productCategoryModel = new ProductCategoryModel(new ProductCategory()))
            {
                // Opens the add control in a window 1300 wide and 600 high.
                var addWindow = new AddWindow(new ProductCategoryAdd(null, productCategoryModel)) { Height = 600, Width = 1300 };
                WindowsManager.OpenWindow(addWindow, "ProductCategories.ProductCategoryAdd.Title.Text", () =>
                {
                    // Reports the new category's Id to any AfterAdd subscriber, then selects that
                    // row in this list.
                    AfterAdd?.Invoke(productCategoryModel.Entity.Id);

                    SetSelectedModel(productCategoryModel.Entity.Id);
                });
            }
        }
    }
}
