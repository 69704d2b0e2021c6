using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Models;
using ERP.Domain.Interfaces.Queries;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Logic view used to operate a list of <see cref="ReservationRowModel"/>s
    /// </summary>
    public class ReservationRowsViewListViewModel : BaseViewListViewModel<ReservationRowModel, ReservationRow>
    {
        /// <summary>
        /// Stores filtration state
        /// </summary>
        public bool _isFiltering;

        /// <summary>
        /// Stores base filter model. Base filter models combine all the other different filters.
        /// </summary>
        private ReservationRowFilterModel _baseFilterModel;

        /// <summary>
        /// Stores filter model, a filter model used by the <see cref="Paginator"/> to allow the application to filter
        /// </summary>
        private IFilterModel<ReservationRow, IGenericTable<ITableField>> _filterModel;

        /// <summary>
        /// Stores reservation model
        /// </summary>
        private ReservationModel _reservationModel;

        /// <summary>
        /// Gets or sets filtration state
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

        /// <summary>
        /// Gets or sets base filter model. Base filter models combine all the other different filters.
        /// </summary>
        public ReservationRowFilterModel BaseFilterModel
        {
            get
            {
                _baseFilterModel ??= new();
                return _baseFilterModel;
            }
            set
            {
                _baseFilterModel = value;
                NotifyPropertyChanged(nameof(BaseFilterModel));
            }
        }

        /// <summary>
        /// Gets or sets filter model, a filter model used by the <see cref="Paginator"/> to allow the application to filter
        /// </summary>
        public override IFilterModel<ReservationRow, IGenericTable<ITableField>> FilterModel
        {
            get
            {
                if (_filterModel is null)
                {
                    // Handlers are attached only when the filter model is first built, so every
                    // rebuild after a reset goes through this branch and wires the new instances
                    // again.
                    BaseFilterModel.PropertyChanged += OnPropertyChanged;

                    _filterModel = BaseFilterModel.FilterModel;
                    _filterModel.Entity.PropertyChanged += OnPropertyChanged;
                    // The callback runs Filter, so any change on the base filter model or on the
                    // filter entity reloads the list.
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
        /// On property changed event handler, invokes the filter callback
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnPropertyChanged(object sender, PropertyChangedEventArgs e) => _filterModel.OnFilterCallback.Invoke();

        /// <summary>
        /// Clears filter
        /// </summary>
        /// <param name="param"></param>
        public override void ClearFilter(object param)
        {
            // set both models to null, so a new instance can be built
            BaseFilterModel = null;
            // Setting both to null makes the next read of either getter build a fresh instance
            // through the lazy initialisers.
            FilterModel = null;

            IsFiltering = false;
            // The setters have already raised these notifications; raising them again makes
            // bindings read the getters, which at that moment rebuild the models and attach their
            // handlers.
            NotifyPropertyChanged(nameof(FilterModel));
            NotifyPropertyChanged(nameof(BaseFilterModel));

            // after the value is reset, reset the paginator
            FilterModel.OnFilterCallback.Invoke();

            // after everything was reset, re-assign again the event handler
            BaseFilterModel.PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Gets and sets the main container, the <see cref="ReservationModel"/> that contains the list handled by the current view.
        /// </summary>
        public ReservationModel ReservationModel
        {
            get => _reservationModel;
            set
            {
                _reservationModel = value;
                NotifyPropertyChanged(nameof(ReservationModel));
            }
        }

        /// <summary>
        /// Constructs a view model for <see cref="ReservationRowModel"/>s initializing its list
        /// </summary>
        public ReservationRowsViewListViewModel(bool shouldPaginate = true)
            : this(null, shouldPaginate) { }

        /// <summary>
        /// Constructs a view model for <see cref="ReservationRowModel"/>s initializing its list
        /// </summary>
        public ReservationRowsViewListViewModel(ReservationModel reservationModel, bool shouldPaginate = true)
            : base(shouldPaginate)
        {
            ReservationModel = reservationModel;

            // These include paths are loaded with each row, so the sort keys on Reservation and
            // the model conversion can read related data without extra queries.
            List<string> includes = new() { "Reservation", "Product", "Product.ProductGroup", "MainMeasureUnit", "AlternativeMeasureUnit" };
            IQueryBuilder<ReservationRow> queryBuilder = new QueryBuilder<ReservationRow>(DbContext.ReservationRows, includes: includes);

            // Define the rules for sorting the view model list
            List<SortableField<ReservationRow>> fields = new()
                {
                    new(entity => entity.Reservation.DocumentDate, SortDirection.Descending, 0),
                    new(entity => entity.Reservation.DocumentNumber, SortDirection.Descending, 1),
                    new(entity => entity.RowNumber.ToString(), SortDirection.Descending, 2),
                };
            // The sort runs by document date, then document number, then row number, all
            // descending, in the priority order given by the third argument.
            Sorter<ReservationRow> sorter = new(fields);

            // Initializes the paginator
            Paginator = new Paginator<ReservationRow>(queryBuilder, 15, 7, sorter: sorter);
        }

        /// <summary>
        /// Receives an entity with the desired Query and converts it to a <see cref="ReservationRowModel"/> command.
        /// </summary>
        /// <param name="entity">Entity delivered by the ORM</param>
        /// <returns>Converted entity</returns>
        public override ReservationRowModel ModelBuilder(ReservationRow entity) => new(entity);

        public override void View(ReservationRowModel model)
        {
        }

        /// <summary>
        /// Filters the data on the list
        /// </summary>
        public override void Filter()
        {
            if (Paginator != null)
            {
                // reset Paginator's query limits to its default
                Paginator.QueryBuilder.ResetDefaults();

                List<Expression<Func<ReservationRow, bool>>> filters = FilterViewModel.GetWhereExpressions();
                // A null page makes BuildList fall back to its default page rather than keep the
                // current one.
                Domain.Components.Paginator.Page page = null;
                IsFiltering = false;
                BuildList(ModelBuilder, page, filters);
            }
        }

        /// <summary>
        /// Changes the actual page of the paginator, invokes the rebuild of the query and the update of the list
        /// </summary>
        /// <param name="page"></param>
        public override void ChangePage(Domain.Components.Paginator.Page page) => BuildList(ModelBuilder, page);

        /// <summary>
        /// Sorting is not applied to this list
        /// </summary>
        /// <param name="sortableField">Sortable field with the desired information</param>
        public override void Sort(Domain.Components.Sorter.SortableField<ReservationRow> sortableField)
        {
        }
    }
}
