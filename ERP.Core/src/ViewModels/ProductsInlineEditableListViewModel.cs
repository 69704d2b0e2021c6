/*
 * Lists products in a paged grid whose changes are tracked by the shared DbContext and committed
 * all at once by Save. The constructor builds the query with the related lookups loaded and
 * seventeen sortable columns, then loads the first page through Filter. A validation tick keeps
 * the Save command's enabled state in step with whether the context has pending changes. The Add,
 * Edit and Delete overrides have empty bodies.
 */
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.Products;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Paginator;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class ProductsInlineEditableListViewModel : BaseInlineEditableListViewModel<ProductModel, Product>
    {
        public ProductsInlineEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            FilterViewModel = new ProductsFilterViewModel(() => Filter());

            // These includes cover the navigation properties that the sort fields below use, so
            // sorting by unit, CONAI codification, status and quality reads loaded data;
            // ProductGroup is loaded as well.
            List<string> includes = new List<string>() { "MainMeasureUnit", "AlternativeMeasureUnit", "ConaiCodification", "ProductStatus", "ProductGroup", "Quality" };
            IQueryBuilder<Product> queryBuilder = new QueryBuilder<Product>(DbContext.Products, null, null, null, includes);
            // A condition that is always true, so every product is in the default query.
            queryBuilder.DefaultWhereExpressions.Add((entity) => true);

            // Description1 is the only field given 1 as its second argument; the other sixteen use
            // 0.
            List<SortableField<Product>> sortableFields = new List<SortableField<Product>>
            {
                new SortableField<Product>(entity => entity.Code, 0 , 0),
                new SortableField<Product>(entity => entity.ExternalCode, 0 , 0),
                new SortableField<Product>(entity => entity.Description1, 1 , 0),
                new SortableField<Product>(entity => entity.Description2, 0 , 0),
                new SortableField<Product>(entity => entity.Description3, 0 , 0),
                new SortableField<Product>(entity => entity.Dimension1, 0 , 0),
                new SortableField<Product>(entity => entity.MainMeasureUnit.Description, 0 , 0),
                new SortableField<Product>(entity => entity.AlternativeMeasureUnit.Description, 0 , 0),
                new SortableField<Product>(entity => entity.ReOrderQuantity, 0 , 0),
                new SortableField<Product>(entity => entity.AlarmStock, 0 , 0),
                new SortableField<Product>(entity => entity.MinimumStock, 0 , 0),
                new SortableField<Product>(entity => entity.OptimalProductionQuantity, 0 , 0),
                new SortableField<Product>(entity => entity.ConaiCodification.Description, 0 , 0),
                new SortableField<Product>(entity => entity.ConaiWeight, 0 , 0),
                new SortableField<Product>(entity => entity.ProductStatus.Description, 0 , 0),
                new SortableField<Product>(entity => entity.Quality.Code, 0 , 0),
                new SortableField<Product>(entity => entity.StandardPrice, 0 , 0),
            };
            ISorter<Product> sorter = new Sorter<Product>(sortableFields);
            Paginator = new Paginator<Product>(queryBuilder, 15, 7, sorter);
            // Filter is called here to load the first page.
            Filter();
        }

        public override ProductModel ModelBuilder(Product entity)
        {
            return new ProductModel(entity);
        }

        public override void Add(object param)
        {
        }

        public override void Edit(ProductModel model)
        {
        }

        public override void Delete(ProductModel model)
        {
        }

        public override void UndockEditableList(object param)
        {
            // After the base undock step, this opens ProductsStandardPricesEditableList in a
            // maximized child window under the standard prices menu title.
            base.UndockEditableList(param);
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new ProductsStandardPricesEditableList())) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "Views.MainWindow.Menu.Items.ProductsStandardPrices.Text");
        }

        public override Task OnValidationTickElapsed()
        {
            // On each validation tick, Save's can-execute state is re-evaluated so the button
            // follows CanSave, and then the base tick work runs.
            SaveCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        public override bool CanSave(object param)
        {
            // The check covers every entity tracked by DbContext, not only the rows on the visible
            // page.
            if (DbContext.ChangeTracker.HasChanges())
            {
                return true;
            }
            return false;
        }

        public override bool Save(object param)
        {
            try
            {
                // Commits all pending changes in one SaveChanges call. Any exception is caught,
                // reported with the error snackbar on the window's dispatcher, and turned into
                // false; the changes stay tracked, so CanSave remains true and the save can be
                // tried again.
                DbContext.SaveChanges();
                return true;
            } catch (Exception)
            {
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar")); });
                return false;
            }
        }
    }
}
