/*
 * Keeps a paged, sortable list of products whose query is rebuilt from filter state when that
 * state changes. The FilterModel getter lazily takes the filter from BaseFilterModel and
 * subscribes OnPropertyChanged to both the base filter and its entity. Any property change there
 * runs the callback, which calls Filter. Filter turns the free-text string and the selected ids
 * into a list of predicate expressions and passes them to BuildListAsync, while ChangePage and
 * Sort call BuildListAsync without them. ClearFilter drops both filter objects, so the getters
 * build new ones on next access.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Interfaces.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class ProductsViewListViewModel : BaseViewListViewModel<ProductModel, Product>
    {
        #region Properties

        public bool _isFiltering = false;
        /// <summary>
        /// True only when Filter adds a group, category, status or customer condition; a free-text
        /// search alone leaves it false.
        /// </summary>
        public bool IsFiltering
        {
            get
            {
                return _isFiltering;
            }
            set
            {
                _isFiltering = value;
                NotifyPropertyChanged("IsFiltering");
            }
        }

        private ProductFilterModel _baseFilterModel;
        public ProductFilterModel BaseFilterModel
        {
            get
            {
                // Created on first read, so after ClearFilter nulls it the next access yields a
                // new, empty filter.
                if (_baseFilterModel == null)
                {
                    _baseFilterModel = new ProductFilterModel();
                }
                return _baseFilterModel;
            }
            set
            {
                _baseFilterModel = value;
                NotifyPropertyChanged("BaseFilterModel");
            }
        }

        private IFilterModel<Product, IGenericTable<ITableField>> _filterModel;
        public override IFilterModel<Product, IGenericTable<ITableField>> FilterModel
        {
            get
            {
                // Handlers are attached only here on first read; a value assigned through the
                // setter gets no handlers and no callback.
                if (_filterModel == null)
                {
                    BaseFilterModel.PropertyChanged += OnPropertyChanged;
                    _filterModel = BaseFilterModel.FilterModel;
                    _filterModel.Entity.PropertyChanged += OnPropertyChanged;
                    // The callback re-runs Filter, so each watched property change refreshes the
                    // list.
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
        /// Which property changed is ignored: any change on the base filter or the filter entity
        /// causes a full requery.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _filterModel.OnFilterCallback();
        }

        #endregion

        #region ClearFilter

        public override void ClearFilter(object param)
        {
            // Reset de los filtros
            FilterModel = null;
            // With both backing fields null, the next FilterModel read rebuilds from a new
            // ProductFilterModel and attaches its handlers again.
            BaseFilterModel = null;
            IsFiltering = false;
            NotifyPropertyChanged("FilterModel");
            NotifyPropertyChanged("BaseFilterModel");
            _filterModel.OnFilterCallback();
            // Adds a handler to the rebuilt base filter. Any handler the FilterModel getter already
            // attached is removed first, so the base filter holds only one subscription.
            BaseFilterModel.PropertyChanged -= OnPropertyChanged;
            BaseFilterModel.PropertyChanged += OnPropertyChanged;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// shouldPaginate is passed unchanged to the base list view model.
        /// </summary>
        public ProductsViewListViewModel(bool shouldPaginate = true) : base(shouldPaginate) { }

        #endregion

        #region ModelBuilder

        public override ProductModel ModelBuilder(Product entity)
        {
            return new ProductModel(entity);
        }

        #endregion

        #region Filter

        public override void Filter()
        {
            Paginator.QueryBuilder.ResetDefaults();
            List<System.Linq.Expressions.Expression<Func<Product, bool>>> expressions = new List<System.Linq.Expressions.Expression<Func<Product, bool>>>();
            // Stays null unless an id condition is added, which sends the query back to the first
            // page. For example, picking a group while on page 3 shows page 1.
            Page page = null;
            IsFiltering = false;

            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Each space-separated term adds its own expression. For example, "box 200" yields
                // one expression for "box" and one for "200". Each is tested against codes,
                // descriptions, measure units, dimensions and supplier or customer references.
                string[] mixedFilters = FilterModel.MixedFilterString.Split(' ');
                foreach (string mixedFilter in mixedFilters)
                {
                    System.Linq.Expressions.Expression<Func<Product, bool>> mixedFilterExpression =
                        entity => entity.Code.Contains(mixedFilter)
                        || entity.ExternalCode.Contains(mixedFilter)
                        || entity.Description1.Contains(mixedFilter)
                        || entity.Description2.Contains(mixedFilter)
                        || entity.Description3.Contains(mixedFilter)
                        || entity.MainMeasureUnit.Description.Contains(mixedFilter)
                        || entity.Quality.Code.Contains(mixedFilter)
                        || entity.AlternativeMeasureUnit.Description.Contains(mixedFilter)
                        || entity.ConaiCodification.Description.Contains(mixedFilter)
                        || entity.ProductStatus.Description.Contains(mixedFilter)
                        || entity.ProductGroup.Description.Contains(mixedFilter)
                        || entity.ConaiCodification.Code.Contains(mixedFilter)
                        || entity.Dimension1.ToString().Contains(mixedFilter)
                        || entity.Dimension2.ToString().Contains(mixedFilter)
                        || entity.Dimension3.ToString().Contains(mixedFilter)
                        || entity.ProductSupplierReferences.FirstOrDefault(y => y.Reference.Contains(mixedFilter)) != null
                        || entity.ProductCustomerReferences.FirstOrDefault(y => y.Reference.Contains(mixedFilter)) != null;
                    expressions.Add(mixedFilterExpression);
                }
            }

            // The group id uses 0 to mean no selection, while category and status use null.
            if (FilterModel.Entity.ProductGroupId != 0)
            {
                // The lambda reaches FilterModel.Entity through the captured view model rather
                // than a copied value, so the id is read when the expression is evaluated.
                expressions.Add(x => x.ProductGroupId == FilterModel.Entity.ProductGroupId);
                IsFiltering = true;
                page = Page.FirstPage;
            }

            if (FilterModel.Entity.ProductCategoryId != null)
            {
                expressions.Add(x => x.ProductCategoryId == FilterModel.Entity.ProductCategoryId);
                IsFiltering = true;
                page = Page.FirstPage;
            }

            if (FilterModel.Entity.StatusId != null)
            {
                expressions.Add(x => x.StatusId == FilterModel.Entity.StatusId);
                IsFiltering = true;
                page = Page.FirstPage;
            }

            // Both null and 0 mean no customer. Otherwise only products having a customer
            // reference for that customer are kept.
            if (BaseFilterModel.CustomerId != null && BaseFilterModel.CustomerId != 0)
            {
                expressions.Add(x => x.ProductCustomerReferences.Any(y => y.CustomerId == BaseFilterModel.CustomerId));
                IsFiltering = true;
                page = Page.FirstPage;
            }
            // Query a BBDD mediante método genérico
            BuildListAsync((Product Product) => new ProductModel(Product), page, expressions);
        }
        #endregion

        #region ChangePage

        /// <summary>
        /// Only the page is passed here; no expression list is given.
        /// </summary>
        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        #endregion

        #region Sort

        public override void Sort(Domain.Components.Sorter.SortableField<Product> sortableField)
        {
            // The chosen field's direction is set first, then the list is rebuilt without a page
            // argument.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
            BuildListAsync(ModelBuilder);
        }

        #endregion


    }


}
