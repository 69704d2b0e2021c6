/*
 * Drives the paged, sortable list of product categories and opens the add, edit, read-only view,
 * delete and undocked views for it. The constructor wires the filter callback, builds the query,
 * sorter and paginator, and hands that paginator to an export view model so exports follow the
 * same query. It then starts loading the list. Every opened view receives this instance so it can
 * refresh the list through Filter.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.ProductCategories;
using ERP.Core.ViewModels.ProductCategories;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class ProductCategoriesEditableListViewModel : BaseEditableListViewModel<ProductCategoryModel, ProductCategory>
    {
        #region Public Constructors

        public ProductCategoriesEditableListViewModel(
            bool shouldPaginate = true
        ) : base(shouldPaginate)
        {
            // The filter view model calls Filter whenever its criteria change.
            FilterViewModel = new ProductCategoriesFilterViewModel(
                () => Filter()
            );

            IQueryBuilder<ProductCategory> queryBuilder = new QueryBuilder<ProductCategory>(DbContext.ProductCategories);

            // An always-true default condition, so every product category is included before user
            // filters.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Only Description has a priority set. Code and Description are given a direction
            // while ExternalCode uses the default.
            ISorter<ProductCategory> sorter = new Sorter<ProductCategory>(new List<SortableField<ProductCategory>>
            {
                new SortableField<ProductCategory>(entity => entity.Code, direction: 1),
                new SortableField<ProductCategory>(entity => entity.ExternalCode),
                new SortableField<ProductCategory>(entity => entity.Description, direction: 1, priority: 1),
            });

            // Created before both the export view model and BuildListAsync, since both use it.
            Paginator = new Paginator<ProductCategory>(queryBuilder, 15, 7, sorter);

            // The cast cannot yield null here because Paginator was just assigned a Paginator of
            // ProductCategory.
            DynaExportViewModel = new ProductCategoriesExportViewModel(Paginator as Paginator<ProductCategory>);

            // Starts loading the list last, once the filter, query and paginator are in place.
            BuildListAsync(ModelBuilder);
        }

        #endregion Public Constructors

        #region Public Methods

        public override ProductCategoryModel ModelBuilder(ProductCategory entity)
        {
            return new ProductCategoryModel(entity);
        }

        #endregion Public Methods

        #region Public Commands Methods

        public override void Add(object param)
        {
            // The add form gets a model around a new, empty entity and this list for refreshing
            // after save.
            WindowsManager.OpenWindow(new AddWindow(new ProductCategoryAdd(this, new ProductCategoryModel(new ProductCategory()))), "ProductCategories.ProductCategoryAdd.Title.Text");
        }

        public override void Edit(ProductCategoryModel model)
        {
            // Only the id is passed, so the edit form loads its own copy of the category.
            WindowsManager.OpenWindow(new EditWindow(new ProductCategoryEdit(this, model.Entity.Id)), "ProductCategories.ProductCategoryEdit.Title.Text");
        }

        public override void View(ProductCategoryModel model)
        {
            // The read-only view reuses the edit control inside a ViewWindow, so it loads the
            // category by id the same way.
            WindowsManager.OpenWindow(new ViewWindow(new ProductCategoryEdit(this, model.Entity.Id)), "ProductCategories.ProductCategoryView.Title.Text");
        }

        public override void Delete(ProductCategoryModel model)
        {
            // The confirmation dialog's data context is the delete view model, which re-filters
            // this list after deleting.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new ProductCategoryDeleteViewModel(this, model) }), string.Empty);
        }

        public override void UndockEditableList(object param)
        {
            // The base undock step runs first, then a fresh list control opens in a maximized
            // child window sized manually.
            base.UndockEditableList(param);

            WindowsManager.OpenWindow(
                                new Child(
                                    ContentPresenterTemplate.BuildContentPresenterTemplate(new ProductCategoriesEditableList()))
                                { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }
                                , "Views.MainWindow.Menu.Items.ProductCategories.Text"
                            );
        }
        #endregion Public Commands Methods
    }
}
