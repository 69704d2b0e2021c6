/*
 * Lists products in pages, narrowed by a free-text search and by group, category, status and
 * customer filters. The first read of FilterModel takes the filter model from a lazily created
 * ProductFilterModel and subscribes to changes on it and on its filter entity, so each such change
 * reruns Filter through the stored callback. Filter turns the current filter values into LINQ
 * expressions and passes them to BuildListAsync, while ChangePage reloads without them.
 * ClearFilter drops both filter models so the next read rebuilds and rewires them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.Models;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Interfaces.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class AlarmStocksViewListViewModel : BaseViewListViewModel<ProductModel, Database.Product>
    {
        public bool _isFiltering;
        private ProductFilterModel _baseFilterModel;
        private IFilterModel<Database.Product, IGenericTable<ITableField>> _filterModel;

        /// <summary>
        /// Raises a change notification on every set; Filter clears it and sets it again only for a
        /// group, category, status or customer filter, never for the free-text search alone.
        /// </summary>
        public bool IsFiltering 
        {
            get => _isFiltering;
            set
            {
                _isFiltering = value;
                NotifyPropertyChanged(nameof(IsFiltering));
            }
        }

        public ProductFilterModel BaseFilterModel 
        {
            // Created on first read, so after ClearFilter assigns null the next read returns a
            // new, empty ProductFilterModel.
            get => _baseFilterModel ?? (_baseFilterModel = new ProductFilterModel());
            set
            {
                _baseFilterModel = value;
                NotifyPropertyChanged(nameof(BaseFilterModel));
            }
        }

        public override IFilterModel<Database.Product, IGenericTable<ITableField>> FilterModel 
        {
            get
            {
                // Wiring runs once per backing instance: afterwards a property change on the base
                // filter model or on the filter entity calls OnPropertyChanged, which invokes the
                // callback set here and so reruns Filter.
                if (_filterModel == null)
                {
                    BaseFilterModel.PropertyChanged += OnPropertyChanged;
                    _filterModel = BaseFilterModel.FilterModel;
                    _filterModel.Entity.PropertyChanged += OnPropertyChanged;
                    _filterModel.OnFilterCallback = () => Filter();
                }
                return _filterModel;
            }
            set
            {
                _filterModel = value;
                NotifyPropertyChanged(nameof(FilterModel));
            }
        }

        /// <summary>
        /// Reads the backing field rather than the property, so it relies on the FilterModel getter
        /// having already stored the filter model and its callback.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _filterModel.OnFilterCallback();
        }

        /// <summary>
        /// Resetting both backing fields to null makes the next FilterModel read build a fresh
        /// ProductFilterModel and hook it up again. The callback is reached through the property,
        /// so the getter rebuilds it if no observer has done so yet.
        /// </summary>
        public override void ClearFilter(object param)
        {
            BaseFilterModel = null;
            FilterModel = null;
            IsFiltering = false;
            NotifyPropertyChanged(nameof(FilterModel));
            NotifyPropertyChanged(nameof(BaseFilterModel));
            FilterModel.OnFilterCallback();
            BaseFilterModel.PropertyChanged += OnPropertyChanged;
        }

        public AlarmStocksViewListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            return;
        }

        public override ProductModel ModelBuilder(Database.Product entity = null)
        {
            return new ProductModel(entity);
        }

        public override void View(ProductModel model){}

        public override void Filter()
        {
            Paginator.QueryBuilder.ResetDefaults();
            List<Expression<Func<Database.Product, bool>>> expressions = new List<Expression<Func<Database.Product, bool>>>();
            Page page = null;
            IsFiltering = false;

            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Splitting on single spaces gives one expression per term: "box 40" yields the
                // terms "box" and "40", and two spaces in a row yield an empty term between them.
                string[] splitedMixedFilter = FilterModel.MixedFilterString.Split(' ');
                foreach (var mixedFilter in splitedMixedFilter)
                {
                    // A product matches a term through its code, descriptions, related units,
                    // quality, status, group, codification, the text of any dimension, or any
                    // supplier or customer reference.
                    Expression<Func<Database.Product, bool>> expression = entity =>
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
                        entity.ProductCustomerReferences.FirstOrDefault(y => y.Reference.Contains(mixedFilter)) != null;

                    expressions.Add(expression);
                }
            }

            // A group id of zero counts as no group selected, whereas the category and status
            // filters below are skipped only when null.
            if (FilterModel.Entity.ProductGroupId != 0)
            {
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

            // Skipped for both null and zero; otherwise it keeps products with at least one
            // customer reference for that customer.
            if (BaseFilterModel.CustomerId != null && BaseFilterModel.CustomerId != 0)
            {
                expressions.Add(x => x.ProductCustomerReferences.Any(y => y.CustomerId == BaseFilterModel.CustomerId));
                IsFiltering = true;
                page = Page.FirstPage;
            }

            // With no field filter active, page stays null; once one is active the list is
            // reloaded from the first page.
            BuildListAsync(Product => new ProductModel(Product), page, expressions);
        }
        /// <summary>
        /// Reloads the requested page through ModelBuilder without the expression list that Filter
        /// builds.
        /// </summary>
        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }
        /// <summary>
        /// Both overrides are empty, so sort requests and culture changes leave the list unchanged.
        /// </summary>
        public override void Sort(Domain.Components.Sorter.SortableField<Database.Product> sortableField) { }
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args) { }
    }
}
