/*
 * Shows deliveries as a paged, sortable and filterable list on which adding is disabled and the
 * add, edit and delete actions do nothing. The constructor builds the query, the sorter and a
 * paginator of 15 rows per page, then loads the first list. The filter model is built lazily from
 * BaseFilterModel, and its first read subscribes the base filter and the filter entity to
 * OnPropertyChanged. Any property change then runs the filter callback, which calls Filter. Filter
 * turns the current filter values into predicate expressions and passes them, with a target page,
 * to BuildListAsync.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Models;
using System;
using System.ComponentModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class DeliveriesEditableListViewModel : BaseEditableListViewModel<DeliveryModel, Delivery>
    {
        private DeliveryFilterModel _baseFilterModel;
        /// <summary>
        /// Created on first read from a new DeliveryFilterModel given null, so setting it to null
        /// makes the next read supply a fresh one.
        /// </summary>
        public DeliveryFilterModel BaseFilterModel { get => _baseFilterModel ?? (_baseFilterModel = new DeliveryFilterModel(null)); set { _baseFilterModel = value; NotifyPropertyChanged(); } }


        /// <summary>
        /// Stays null until FilterModel is first read, which also wires the change handlers.
        /// </summary>
        private IFilterModel<Delivery, IGenericTable<ITableField>> _filterModel;
        public override IFilterModel<Delivery, IGenericTable<ITableField>> FilterModel
        {
            get
            {
                // The handlers are attached only when the model is built here, so assigning a
                // non-null FilterModel directly skips this wiring.
                if (_filterModel == null)
                {
                    BaseFilterModel.PropertyChanged += OnPropertyChanged;
                    _filterModel = BaseFilterModel.FilterModel;
                    _filterModel.Entity.PropertyChanged += OnPropertyChanged;

                    // Points the shared callback at this view model's Filter, so changes reported
                    // by either subscribed object reload the list.
                    _filterModel.OnFilterCallback = () => Filter();
                }

                return _filterModel;
            }
            set
            {
                _filterModel = value; NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Uses the backing field rather than the property, so it depends on FilterModel having
        /// been read at least once before any change is raised.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _filterModel.OnFilterCallback();
        }

        public override void ClearFilter(object param)
        {
            // Nulling both properties makes their getters rebuild a new base filter and a new
            // filter model on the next read.
            BaseFilterModel = null;
            FilterModel = null;
            NotifyPropertyChanged(nameof(FilterModel));
            NotifyPropertyChanged(nameof(BaseFilterModel));

            // Reapplies filtering with the fresh, empty filter values so the list shows unfiltered
            // results.
            _filterModel.OnFilterCallback();
            BaseFilterModel.PropertyChanged += OnPropertyChanged;
        }

        public DeliveriesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            var queryBuilder = new QueryBuilder<Delivery>(DbSet);

            // This default predicate matches every delivery, so the unfiltered query returns all
            // rows.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Ten sort keys reach through the sales order row to its order and product; only
            // ShippingDate is given a descending order.
            var sorterFields = new System.Collections.Generic.List<SortableField<Delivery>>
            {
                new SortableField<Delivery>(entity => entity.SalesOrderRow.RowNumber),
                new SortableField<Delivery>(entity => entity.SalesOrderRow.Order.Date),
                new SortableField<Delivery>(entity => entity.SalesOrderRow.Product.Code),
                new SortableField<Delivery>(entity => entity.SalesOrderRow.Product.Description1),
                new SortableField<Delivery>(entity => entity.SalesOrderRow.Product.Description2),
                new SortableField<Delivery>(entity => entity.SalesOrderRow.Product.Description3),
                new SortableField<Delivery>(entity => entity.SalesOrderRow.Order.CustomerReference),
                new SortableField<Delivery>(entity => entity.ShippingQuantity),
                new SortableField<Delivery>(entity => entity.ShippingDate, SortableField<Delivery>.Orders.Descending),
                new SortableField<Delivery>(entity => entity.Destination.Code),
            };
            var sorter = new Sorter<Delivery>(sorterFields);
            // Shows up to 7 page links at a time.
            Paginator = new Domain.Components.Paginator.Paginator<Delivery>(queryBuilder, pageSize: 15, pagesDisplayLimit: 7, sorter);

            // Loads the first list when the view model is created, before any filter has been
            // applied.
            BuildListAsync(ModelBuilder);
        }

        public override DeliveryModel ModelBuilder(Delivery entity)
        {
            return new DeliveryModel(entity);
        }

        public override bool CanAdd(object param) => false;

        public override void Add(object param)
        {
        }

        public override void Edit(DeliveryModel model)
        {
        }

        public override void Delete(DeliveryModel model)
        {
        }

        /// <summary>
        /// Rebuilds the predicate list from scratch on every call, starting from the query
        /// builder's defaults.
        /// </summary>
        public override void Filter()
        {
            Paginator.QueryBuilder.ResetDefaults();

            var filters = new System.Collections.Generic.List<System.Linq.Expressions.Expression<Func<Delivery, bool>>>();

            // Stays null when no filter value is present; any filter that is present moves the
            // list to the first page, since the old page number may not exist in the smaller
            // result.
            Domain.Components.Paginator.Page page = null;

            // mixed top filter
            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Each space-separated word becomes its own predicate; for example, "ABC 12" adds
                // one predicate for "ABC" and one for "12".
                var mixedFilters = FilterModel.MixedFilterString.Split(' ');

                foreach (var mixedFilter in mixedFilters)
                {
                    // A word matches a delivery if it appears in any of these fields, with numbers
                    // and dates compared through their string form.
                    System.Linq.Expressions.Expression<Func<Delivery, bool>> mixedFilterExpression = entity =>
                    entity.SalesOrderRow.RowNumber.ToString().Contains(mixedFilter) ||
                    entity.SalesOrderRow.Order.Date.ToString().Contains(mixedFilter) ||
                    entity.SalesOrderRow.Order.DocumentNumber.Contains(mixedFilter) ||
                    entity.SalesOrderRow.Product.Code.Contains(mixedFilter) ||
                    entity.SalesOrderRow.Product.Description1.Contains(mixedFilter) ||
                    entity.SalesOrderRow.Product.Description2.Contains(mixedFilter) ||
                    entity.SalesOrderRow.Product.Description3.Contains(mixedFilter) ||
                    entity.SalesOrderRow.Order.CustomerReference.Contains(mixedFilter) ||
                    entity.ShippingQuantity.ToString().Contains(mixedFilter) ||
                    entity.Destination.Code.Contains(mixedFilter);
                    filters.Add(mixedFilterExpression);
                }
                // The mixed search goes back to the first page but, unlike the other filters,
                // leaves IsFiltering as it is.
                page = Domain.Components.Paginator.Page.FirstPage;
            }

            if (BaseFilterModel.StartDate.HasValue)
            {
                // The lambda reads BaseFilterModel when the query runs, not when it is added here.
                filters.Add(x => x.ShippingDate >= BaseFilterModel.StartDate);
                IsFiltering = true;
                page = Domain.Components.Paginator.Page.FirstPage;
            }
            if (BaseFilterModel.EndDate.HasValue)
            {
                filters.Add(x => x.ShippingDate <= BaseFilterModel.EndDate);
                IsFiltering = true;
                page = Domain.Components.Paginator.Page.FirstPage;
            }
            if (BaseFilterModel.ProductId is not null)
            {
                // Matches the product through either the sales order row or the production order
                // row, checking each foreign key before using its navigation.
                filters.Add(x =>
                x.SalesOrderRowId != null && x.SalesOrderRow.ProductId == BaseFilterModel.ProductId ||
                x.ProductionOrderRowId != null && x.ProductionOrderRow.ProductId == BaseFilterModel.ProductId
                );
                IsFiltering = true;
                page = Domain.Components.Paginator.Page.FirstPage;
            }
            if (BaseFilterModel.CountryId is not null)
            {
                // The location filters match a delivery whose plant or whose destination lies in
                // the chosen area; country, region, province and city each follow the same path
                // down from the City.
                filters.Add(x =>
                x.PlantId != null && x.Plant.City.Province.Region.CountryId == BaseFilterModel.CountryId ||
                x.DestinationId != null && x.Destination.City.Province.Region.CountryId == BaseFilterModel.CountryId);
                IsFiltering = true;
                page = Domain.Components.Paginator.Page.FirstPage;
            }
            if (BaseFilterModel.DeliveryModeId is not null)
            {
                filters.Add(x => x.DeliveryModeId == BaseFilterModel.DeliveryModeId);
                IsFiltering = true;
                page = Domain.Components.Paginator.Page.FirstPage;
            }
            if (BaseFilterModel.RegionId is not null)
            {
                filters.Add(x =>
                x.PlantId != null && x.Plant.City.Province.RegionId == BaseFilterModel.RegionId ||
                x.DestinationId != null && x.Destination.City.Province.RegionId == BaseFilterModel.RegionId);
                IsFiltering = true;
                page = Domain.Components.Paginator.Page.FirstPage;
            }
            if (BaseFilterModel.ProvinceId is not null)
            {
                filters.Add(x =>
                x.PlantId != null && x.Plant.City.ProvinceId == BaseFilterModel.ProvinceId ||
                x.DestinationId != null && x.Destination.City.ProvinceId == BaseFilterModel.ProvinceId);
                IsFiltering = true;
                page = Domain.Components.Paginator.Page.FirstPage;
            }
            if (BaseFilterModel.CityId is not null)
            {
                filters.Add(x =>
                x.PlantId != null && x.Plant.CityId == BaseFilterModel.CityId ||
                x.DestinationId != null && x.Destination.CityId == BaseFilterModel.CityId);
                IsFiltering = true;
                page = Domain.Components.Paginator.Page.FirstPage;
            }
            // This lambda builds the same DeliveryModel as ModelBuilder.
            BuildListAsync(Delivery => new DeliveryModel(Delivery), page, filters);
        }

        public override void ChangePage(Domain.Components.Paginator.Page page)
        {
            // Changes page without passing any filters.
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<Delivery> sortableField)
        {
            // Updates the sort direction for the chosen field, then reloads the list.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
            BuildListAsync(ModelBuilder);
        }
    }
}
