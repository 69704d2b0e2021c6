/*
 * Sets up the trip search list: a trips filter whose callback reruns filtering, a query over all
 * trips with the carrier included, a three-field sorter, and a paginator over all of these. Rows
 * are built as one trip model per entity and shown in a search-list window, and no row can be
 * opened.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Trips;
using ERP.Database;
using ERP.Domain.Components.Queries;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain;
using System.ComponentModel;
using ERP.Core.Interfaces.ViewModels;
using ERP.Database.Authentication;
using System.Windows;
using ERP.Core.Helpers;
using LinqKit;
using System.Xml.Serialization;
using CrystalDecisions.CrystalReports.Engine;

namespace ERP.Core.ViewModels
{
    public class TripsSearchListViewModel : BaseSearchListViewModel<TripModel, Trip>
    {
        #region Constructors

        public TripsSearchListViewModel(int id, DynaWindow dynaWindow = null)
            : base(id, dynaWindow)
        {
        }

        public TripsSearchListViewModel(DynaWindow dynaWindow = null)
            : base(dynaWindow)
        {
        }

        #endregion

        #region Methods

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Create filter
            FilterViewModel = new TripsFilterViewModel(() => { Filter(); });

            // Carrier is passed as an include because one of the sort fields navigates to the
            // carrier description.
            var includes = new List<string>
                {
                                "Carrier"
                };

            IQueryBuilder<Trip> queryBuilder = new QueryBuilder<Trip>(DbContext.Trips, null, null, null, includes);
            // This condition is true for every entity, so the default query restricts nothing.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Document number starts with no direction, while transport date and carrier
            // description start ascending.
            var initialSortableFields = new List<Domain.Components.Sorter.SortableField<Trip>>
            {
                new Domain.Components.Sorter.SortableField<Trip>(entity => entity.DocumentNumber,
                    Domain.Components.Sorter.SortableField<Trip>.None, 0),
                new Domain.Components.Sorter.SortableField<Trip>(entity => entity.TransportDateTime,
                    Domain.Components.Sorter.SortableField<Trip>.ASC, 0),
                new Domain.Components.Sorter.SortableField<Trip>(entity => entity.Carrier.Description,
                    Domain.Components.Sorter.SortableField<Trip>.ASC, 0),
            };

            var sorter = new Domain.Components.Sorter.Sorter<Trip>(initialSortableFields);

            Paginator = new Domain.Components.Paginator.Paginator<Trip>(queryBuilder, 5, 7, sorter);
        }

        public override TripModel ModelBuilder(Trip entity)
        {
            return new TripModel(entity);
        }

        public override SearchListWindow GetSearchListWindow()
        {
            return new SearchListWindow(new TripsSearchList
            {
                DataContext = this
            });
        }

        #region IDisposable

        private bool disposedValue;

        /// <summary>
        /// Base disposal runs first; the local flag is set only once and releases nothing of its
        /// own.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Returns false for every model, so no trip in this list can be opened in a window.
        /// </summary>
        public override bool CanOpenWindow(TripModel model)
        {
            return false;
        }

        /// <summary>
        /// Updates the chosen field's direction on the paginator's sorter, then rebuilds the list
        /// through ModelBuilder so the new order is shown.
        /// </summary>
        public override void Sort(Domain.Components.Sorter.SortableField<Trip> sortableField)
        {
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);

            BuildListAsync(ModelBuilder);
        }
    }
}
