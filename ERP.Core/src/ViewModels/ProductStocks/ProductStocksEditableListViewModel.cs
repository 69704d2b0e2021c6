/*
 * Builds a read-only, paginated list of products for viewing stock. With pagination on, the
 * constructor sets up a product filter, a query over Products that loads related entities and is
 * limited to the user's product groups, a sorter and a paginator. It then gives the paginator to
 * an export view model and starts building the list. GetCustomWhereExpressions adds the filter's
 * dimension condition, and ModelBuilder wraps each entity in a ProductModel. Adding, deleting and
 * sorting do nothing here, while editing opens a separate stock view window for the chosen
 * product.
 */
using ERP.Core.Helpers;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductStocks;
using ERP.Core.UserControls.ProductStocksView;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

namespace ERP.Core.ViewModels.ProductStocks
{
    public class ProductStocksEditableListViewModel : BaseEditableListViewModel<ProductModel, Product>
    {
        public bool _isFiltering;

        public bool IsFiltering
        {
            get { return _isFiltering; }
            set { _isFiltering = value; NotifyPropertyChanged("IsFiltering"); }
        }

        public ProductStocksEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            if (shouldPaginate)
            {
                // The delegate lets the filter view model call back into this list's Filter.
                FilterViewModel = new ProductsFilterViewModel(() => Filter());

                // These names match the navigation properties read by the sortable fields below.
                List<string> includes = new List<string>() { "MainMeasureUnit", "ConaiCodification", "ProductStatus", "AlternativeMeasureUnit", "Quality", "ProductGroup", "ProductCategory" };
                IQueryBuilder<Product> defaultQueryBuilder = new QueryBuilder<Product>(DbContext.Products, includes: includes);
                // This always-true condition keeps one default condition in place even when no
                // group restriction is added.
                defaultQueryBuilder.DefaultWhereExpressions.Add(entity => true);

                List<int> userProductGroups = AuthenticationHelper.GetUserProductGroups();

                // An empty list means no restriction. For a user with groups 3 and 5, only
                // products whose ProductGroupId is 3 or 5 remain.
                if (userProductGroups.Any())
                {
                    defaultQueryBuilder.DefaultWhereExpressions.Add(entity => userProductGroups.Contains(entity.ProductGroupId));
                }

                // Description1 is the only field given 1 as its second argument.
                List<SortableField<Product>> productSortableFields = new List<SortableField<Product>>()
                {
                    new SortableField<Product>(entity => entity.Code, 0),
                    new SortableField<Product>(entity => entity.ExternalCode, 0),
                    new SortableField<Product>(entity => entity.Description1, 1),
                    new SortableField<Product>(entity => entity.Description2, 0),
                    new SortableField<Product>(entity => entity.Description3, 0),
                    new SortableField<Product>(entity => entity.Dimension1, 0),
                    new SortableField<Product>(entity => entity.Grammage, 0),
                    new SortableField<Product>(entity => entity.Dimension1, 0),
                    new SortableField<Product>(entity => entity.MainMeasureUnit.Description, 0),
                    new SortableField<Product>(entity => entity.AlternativeMeasureUnit.Description, 0),
                    new SortableField<Product>(entity => entity.ReOrderQuantity, 0),
                    new SortableField<Product>(entity => entity.AlarmStock, 0),
                    new SortableField<Product>(entity => entity.MinimumStock, 0),
                    new SortableField<Product>(entity => entity.OptimalProductionQuantity, 0),
                    new SortableField<Product>(entity => entity.ConaiCodification.Description, 0),
                    new SortableField<Product>(entity => entity.ConaiWeight, 0),
                    new SortableField<Product>(entity => entity.ProductStatus.Description, 0),
                    new SortableField<Product>(entity => entity.Quality.Code, 0),
                    new SortableField<Product>(entity => entity.StandardPrice, 0),
                    new SortableField<Product>(entity => entity.ProductGroup.Code, 0),
                    new SortableField<Product>(entity => entity.ProductCategory.Code, 0),
                };
                Sorter<Product> productSorter = new Sorter<Product>(productSortableFields);

                Paginator = new Paginator<Product>(defaultQueryBuilder, 15, 7, productSorter);
            }

            // When pagination is off, Paginator is whatever the base set, and the "as" cast yields
            // null if it is not a Paginator of Product.
            DynaExportViewModel = new ProductStocksExportViewModel(Paginator as Paginator<Database.Product>);

            // ModelBuilder is passed as the conversion from each loaded Product to a ProductModel.
            BuildListAsync(ModelBuilder);
        }

        /// <summary>
        /// The casts rely on FilterViewModel being the ProductsFilterViewModel created in the
        /// constructor, with a ProductFilterModel as its FilterModel.
        /// </summary>
        public override List<Expression<Func<Product, bool>>> GetCustomWhereExpressions()
        {
            List<Expression<Func<Product, bool>>> expressions = new List<Expression<Func<Product, bool>>>();

            expressions.Add((FilterViewModel as ProductsFilterViewModel).GetDimensionsExpression(FilterViewModel.FilterModel as ProductFilterModel));

            return expressions;
        }

        /// <summary>
        /// A null entity is passed straight through to the ProductModel constructor.
        /// </summary>
        public override ProductModel ModelBuilder(Product entity = null)
        {
            return new ProductModel(entity);
        }

        /// <summary>
        /// Returning false keeps adding turned off, and the empty Add below matches that.
        /// </summary>
        public override bool CanAdd(object param)
        {
            return false;
        }

        public override void Add(object param)
        {
        }

        public override void Edit(ProductModel model)
        {
            // Only the product's Id is passed; the other two arguments are null.
            ProductStocksViewListViewModel.OpenViewWindow(model.Entity.Id, null, null);
        }

        public override void Delete(ProductModel model)
        {
        }

        /// <summary>
        /// After the base handling, a new ProductStocksViewList is hosted in a maximized child
        /// window that keeps its own size. The dotted key is passed as-is to WindowsManager.
        /// </summary>
        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);

            DynaWindow window = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new ProductStocksViewList()))
            { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual };
            WindowsManager.OpenWindow(window, "Views.MainWindow.Menu.Items.ProductStocks.Text");
        }

        /// <summary>
        /// Rebuilds the list for the requested page with the same ModelBuilder.
        /// </summary>
        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        /// <summary>
        /// Empty override, so sort requests leave the order unchanged.
        /// </summary>
        public override void Sort(SortableField<Product> sortableField)
        { }

        /// <summary>
        /// Empty override, so culture changes trigger no work in this list.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        { }
    }
}
