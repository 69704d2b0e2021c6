/*
 * Lists products for a stock view as a paginated, sortable grid and narrows the list through a
 * filter model. The constructor wires a query builder, a sorter and a paginator over the products
 * set, then loads the first list. The first read of FilterModel hooks change events on the base
 * filter model and on its entity. Any later edit to either then calls Filter, which rebuilds the
 * where conditions from the current filter values and reloads the list. Opening a row checks a
 * menu permission, then shows the product's stock view in a maximized window titled with its code.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ProductStocks;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Helpers;
using ERP.Domain.Interfaces.Models;
using ERP.Domain.Interfaces.Paginator;
using ERP.Domain.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using ERP.Domain;

namespace ERP.Core.ViewModels.ProductStocks
{
    public class ProductStocksViewListViewModel : BaseViewListViewModel<ProductModel, Product>
    {
        /// <summary>
        /// Backing field for IsFiltering; Filter clears it at the start of each run and sets it
        /// again whenever it adds a structured condition.
        /// </summary>
        public bool _isFiltering;
        public bool IsFiltering
        {
            get => _isFiltering;
            set
            {
                _isFiltering = value;
                NotifyPropertyChanged("IsFiltering");
            }
        }

        /// <summary>
        /// Created on the first read of BaseFilterModel, so the property returns a fresh instance
        /// even after ClearFilter sets it to null.
        /// </summary>
        private ProductFilterModel _baseFilterModel;
        public ProductFilterModel BaseFilterModel
        {
            get
            {
                if (_baseFilterModel == null)
                    _baseFilterModel = new ProductFilterModel();

                return _baseFilterModel;
            }
            set
            {
                _baseFilterModel = value;
                NotifyPropertyChanged("BaseFilterModel");
            }
        }

        /// <summary>
        /// Taken from BaseFilterModel.FilterModel on its first read rather than built on its own,
        /// so both properties describe the same filter state.
        /// </summary>
        private IFilterModel<Product, IGenericTable<ITableField>> _filterModel;
        public override IFilterModel<Product, IGenericTable<ITableField>> FilterModel
        {
            get
            {
                // The wiring runs only when the field is null, so resetting the field is what
                // makes the next read hook up a fresh filter model.
                if (_filterModel == null)
                {
                    BaseFilterModel.PropertyChanged += OnPropertyChanged;
                    _filterModel = BaseFilterModel.FilterModel;
                    _filterModel.Entity.PropertyChanged += OnPropertyChanged;
                    // With the callback routed to Filter, OnPropertyChanged and ClearFilter both
                    // end up running the same rebuild.
                    _filterModel.OnFilterCallback = () => Filter();
                }

                return _filterModel;
            }
            set
            {
                _filterModel = value;
                NotifyPropertyChanged("FilterModel");
            }
        }

        /// <summary>
        /// Any property change on the base filter model or on the filter entity reruns the filter,
        /// whichever property changed.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _filterModel.OnFilterCallback();
        }

        public override void ClearFilter(object param)
        {
            // Clearing both fields makes the next read of FilterModel create a new BaseFilterModel
            // and rewire the handlers and the callback, so the old filter values are dropped.
            FilterModel = null;
            BaseFilterModel = null;
            IsFiltering = false;

            // Raised again so bindings read both properties anew, which rebuilds the empty filter
            // model through the lazy getters.
            NotifyPropertyChanged("FilterModel");
            NotifyPropertyChanged("BaseFilterModel");

            // Runs the filter with the reset values, so the list reloads without conditions.
            _filterModel.OnFilterCallback();

            BaseFilterModel.PropertyChanged += OnPropertyChanged;
        }

        public ProductStocksViewListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            Product _entity = new Product();
            // Each product is loaded together with its ProductTransactionRows.
            var queryBuilder = new QueryBuilder<Product>(DbSet, includes: new List<string>() { "ProductTransactionRows" });
            // An always-true default condition, so with no filter the query matches every product.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Columns the grid can sort on; Description1 starts descending, and all the others use
            // the default direction.
            var sortableFields = new List<SortableField<Product>>
            {
                new SortableField<Product>(entity => entity.Code,SortableField<Product>.DefaultSortDirection, 0),
                new SortableField<Product>(entity => entity.ExternalCode,SortableField<Product>.DefaultSortDirection, 0),
                new SortableField<Product>(entity => entity.Description1, SortDirection.Descending, 0),
                new SortableField<Product>(entity => entity.Description2,SortableField<Product>.DefaultSortDirection, 0),
                new SortableField<Product>(entity => entity.Description3,SortableField<Product>.DefaultSortDirection, 0),
                new SortableField<Product>(entity => entity.Dimension1,SortableField<Product>.DefaultSortDirection, 0),
                new SortableField<Product>(entity => entity.MainMeasureUnit.Description,SortableField<Product>.DefaultSortDirection, 0),
                new SortableField<Product>(entity => entity.AlternativeMeasureUnit.Description,SortableField<Product>.DefaultSortDirection, 0),
                new SortableField<Product>(entity => entity.ReOrderQuantity,SortableField<Product>.DefaultSortDirection, 0),
                new SortableField<Product>(entity => entity.AlarmStock,SortableField<Product>.DefaultSortDirection, 0),
                new SortableField<Product>(entity => entity.MinimumStock,SortableField<Product>.DefaultSortDirection, 0),
                new SortableField<Product>(entity => entity.OptimalProductionQuantity,SortableField<Product>.DefaultSortDirection, 0),
                new SortableField<Product>(entity => entity.ConaiCodification.Description,SortableField<Product>.DefaultSortDirection, 0),
                new SortableField<Product>(entity => entity.ConaiWeight,SortableField<Product>.DefaultSortDirection, 0),
                new SortableField<Product>(entity => entity.ProductStatus.Description,SortableField<Product>.DefaultSortDirection, 0),
                new SortableField<Product>(entity => entity.Quality.Code,SortableField<Product>.DefaultSortDirection,0),
                new SortableField<Product>(entity => entity.StandardPrice,SortableField<Product>.DefaultSortDirection, 0)

            };

            var sorter = new Sorter<Product>(sortableFields);

            Paginator = new Paginator<Product>(queryBuilder, sorter: sorter);

            BuildListAsync(ModelBuilder);
        }

        public override ProductModel ModelBuilder(Product entity = null)
        {
            return new ProductModel(entity);
        }

        public override void View(ProductModel model)
        {
            OpenViewWindow(model.Entity.Id);
        }

        /// <summary>
        /// Collects one where expression per active criterion and passes the list to
        /// BuildListAsync; the lambdas read the filter model properties when the query is
        /// evaluated, not when they are added.
        /// </summary>
        public override void Filter()
        {
            Paginator.QueryBuilder.ResetDefaults();

            var whereExpressions = new List<Expression<Func<Product, bool>>>();

            Page page = null;

            // IsFiltering is recomputed from scratch, and only the structured conditions below set
            // it; the free-text search does not.
            IsFiltering = false;

            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Each space-separated word becomes its own expression, so "box 120" adds two
                // expressions, one for "box" and one for "120"; consecutive spaces produce empty
                // words.
                string[] mixedFilters = FilterModel.MixedFilterString.Split(' ');

                foreach (string mixedFilter in mixedFilters)
                {
                    // A product matches a word if any listed field contains it. Dimensions are
                    // compared as text, so "12" also matches a dimension of 120, and a supplier or
                    // customer reference matches if any one of them contains the word.
                    var expression = (Expression<Func<Product, bool>>)(entity =>
                        entity.Code.Contains(mixedFilter) ||
                        entity.Description1.Contains(mixedFilter) ||
                        entity.Description2.Contains(mixedFilter) ||
                        entity.Description3.Contains(mixedFilter) ||
                        entity.MainMeasureUnit.Description.Contains(mixedFilter) ||
                        entity.Quality.Code.Contains(mixedFilter) ||
                        entity.AlternativeMeasureUnit.Description.Contains(mixedFilter) ||
                        entity.ConaiCodification.Description.Contains(mixedFilter) ||
                        entity.ProductStatus.Description.Contains(mixedFilter) ||
                        entity.ProductGroup.Description.Contains(mixedFilter) ||
                        entity.ConaiCodification.Code.Contains(mixedFilter) ||
                        entity.Dimension1.ToString().Contains(mixedFilter) ||
                        entity.Dimension2.ToString().Contains(mixedFilter) ||
                        entity.Dimension3.ToString().Contains(mixedFilter) ||
                        entity.ProductSupplierReferences.FirstOrDefault(y => y.Reference.Contains(mixedFilter)) != null ||
                        entity.ProductCustomerReferences.FirstOrDefault(y => y.Reference.Contains(mixedFilter)) != null
                    );

                    whereExpressions.Add(expression);
                }
            }

            // An Id of 0 means no product is selected.
            if (FilterModel.Entity.Id != 0)
            {
                whereExpressions.Add(x => x.Id == BaseFilterModel.Entity.Id);
                IsFiltering = true;
            }

            // A ProductGroupId of 0 means no group is selected.
            if (FilterModel.Entity.ProductGroupId != 0)
            {
                whereExpressions.Add(x => x.ProductGroupId == FilterModel.Entity.ProductGroupId);
                IsFiltering = true;
            }

            // The category is nullable, and both null and 0 mean no category is selected.
            if (FilterModel.Entity.ProductCategoryId != null && FilterModel.Entity.ProductCategoryId != 0)
            {
                whereExpressions.Add(x => x.ProductCategoryId == FilterModel.Entity.ProductCategoryId);
                IsFiltering = true;
            }

            // Only null means no status, so a StatusId of 0 is still applied as a condition.
            if (FilterModel.Entity.StatusId != null)
            {
                whereExpressions.Add(x => x.StatusId == FilterModel.Entity.StatusId);
                IsFiltering = true;
            }

            // Keeps products that have at least one customer reference to the chosen customer;
            // null and 0 both mean no customer.
            if (BaseFilterModel.CustomerId != null && BaseFilterModel.CustomerId != 0)
            {
            	whereExpressions.Add(x => x.ProductCustomerReferences.Any(y => y.CustomerId == BaseFilterModel.CustomerId));
                IsFiltering = true;
			}

            // The dimensions expression is added on every run, whether or not another filter is
            // set, and it leaves IsFiltering unchanged.
            whereExpressions.Add((FilterViewModel as ProductsFilterViewModel).GetDimensionsExpression(FilterViewModel.FilterModel as ProductFilterModel));

            // Any structured filter sends the list back to the first page; with text search alone
            // or no filter, page stays null.
            if (IsFiltering)
            {
                page = Page.FirstPage;
            }

            BuildListAsync(
                Product => new ProductModel(Product),
                page,
                whereExpressions
            );
        }

        /// <summary>
        /// Reloads with the requested page and the default model builder, passing no where
        /// expressions.
        /// </summary>
        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        /// <summary>
        /// Sort requests have no effect in this class.
        /// </summary>
        public override void Sort(SortableField<Product> sortableField)
        {
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// Wraps a ProductStockView for the product in a Child window that opens maximized;
        /// SizeToContent is set to Manual so the window is not resized to fit its content.
        /// </summary>
        private static DynaWindow _getViewWindow(int productId)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var windowContent = new Child(new ProductStockView(productId));

                windowContent.WindowState = WindowState.Maximized;
                windowContent.SizeToContent = SizeToContent.Manual;

                return windowContent;
            }
        }

        /// <summary>
        /// Opens the stock view only when the user has no entry for this menu item or the entry
        /// allows editing; otherwise it shows an error notification and opens nothing.
        /// </summary>
        public static void OpenViewWindow(int productId, Action onClosed = null, System.ComponentModel.CancelEventHandler willCloseEvent = null)
        {
            using (ErpDatabaseContainer containerTmp = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var viewPermission = SensibleMenuItemHelper.GetSensibleUserMenuItem("ERP.Core.UserControls.ProductStocksView.ProductStocksViewList");

                if (viewPermission == null || viewPermission.CanEdit)
                {
                    // Loaded without change tracking, only to read its code for the window title;
                    // First throws if no product has this Id.
                    Product product = containerTmp.Products.Where(x => x.Id == productId).AsNoTracking().First();

                    // The title is the localized menu text, then " - ", then the product code;
                    // onClosed and willCloseEvent are passed on unchanged.
                    WindowsManager.OpenWindow(_getViewWindow(productId), App.Resources.GetByKey("Views.MainWindow.Menu.Items.ProductStocks.Text", null, null)
                        + " - " + product.Code, onClosed, willCloseEvent);
                }
                else
                    NotificationAlertManager.Send(
                        Properties.Resources.Default_Messages_Warning_Label,
                        Properties.Resources.ApplicationFunctionalities_Action_CannotExecute_Text,
                        Notification.Wpf.NotificationType.Error,
                        "");
            }
        }
    }
}
