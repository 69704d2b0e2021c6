/*
 * Builds the search definitions for the trip list: predicates over Trip, each paired with a
 * localized label. The plain fields test the shared MixedFilterString text. The advanced fields
 * compare a trip against ids held in one TripFilterModel instance, which every advanced predicate
 * captures and which is then exposed as FilterModel. The predicates therefore read whatever values
 * are on that object each time they run. The advanced filter control is created last, on the UI
 * dispatcher.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Trips;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class TripsFilterViewModel : BaseFilterViewModel<TripModel, Trip>
    {
        public TripsFilterViewModel(Action filter) : base(filter)
        {
        }

        /// <summary>
        /// Replaces FilterableFields and FilterModel on each call, so calling it again starts from
        /// a fresh TripFilterModel.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            var filterModel = new TripFilterModel();

            // A null or zero id in a combo field means no selection, and that field then matches
            // every trip.
            FilterableFields = new List<FilterableField<Trip>>
            {
                new FilterableField<Trip>(trip => trip.DocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label")),


                new FilterableField<Trip>(
                    trip => trip.TransportDateTime.ToString().Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Date.Label")),



                new FilterableField<Trip>(customers => customers.Carrier.Description.Contains(MixedFilterString),
                    App.Resources.GetByKey("ComboBoxes.SubjectTypes.Items.Carrier")),

                new FilterableField<Trip>(
                    trip => filterModel.StatusId == null || filterModel.StatusId == 0
                        || filterModel.StatusId != null && filterModel.StatusId != 0 && filterModel.StatusId == trip.StatusId,
                    App.Resources.GetByKey("Entities.Default.Properties.Status.Label"), isAdvanced: true),


                new FilterableField<Trip>(
                    trip => filterModel.CustomerId == null || filterModel.CustomerId == 0
                        || filterModel.CustomerId != null && filterModel.CustomerId != 0 && 
                        trip.TripRows.Any(x => filterModel.CustomerId == x.Delivery.SalesOrderRow.Order.CustomerId),
                    App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"), isAdvanced: true),

                new FilterableField<Trip>(
                    trip => filterModel.DestinationId == null || filterModel.DestinationId == 0
                        || filterModel.DestinationId != null && filterModel.DestinationId != 0 &&
                        trip.TripRows.Any(x => x.Delivery.DestinationId == filterModel.DestinationId),
                    App.Resources.GetByKey("ComboBoxes.CustomerTypes.Items.CustomersDestination"), isAdvanced: true),
                new FilterableField<Trip>(
                    trip => filterModel.CarrierId == null || filterModel.CarrierId == 0
                        || filterModel.CarrierId != null && filterModel.CarrierId != 0 && filterModel.CarrierId == trip.CarrierId,
                    App.Resources.GetByKey("ComboBoxes.SubjectTypes.Items.Carrier"), isAdvanced: true),

                new FilterableField<Trip>(
                    trip => filterModel.DepositId == null || filterModel.DepositId == 0
                        || filterModel.DepositId != null && filterModel.DepositId != 0 &&
                        trip.TripRows.Any(x => x.DepositId == filterModel.DepositId),
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.OriginDeposit.Label"), isActive: false, isAdvanced: true),

               new FilterableField<Trip>(
                   trip => filterModel.SupplierId == null || filterModel.SupplierId == 0
                       || filterModel.SupplierId != null && filterModel.SupplierId != 0 &&
                        trip.TripRows.Where(x => x.Plant.SupplierPlants.Select(s => s.SupplierId).FirstOrDefault() == filterModel.SupplierId).Any(),
                   App.Resources.GetByKey("Entities.Default.Properties.Supplier.Label"), isActive: false, isAdvanced: true),

            };

            // This is the same object the predicates captured; assigning a different instance to
            // FilterModel later would not change what they read, since they hold the local
            // variable.
            this.FilterModel = filterModel;

            // Invoke runs synchronously on the UI thread, so the TripsAdvancedFilter control,
            // which is given this view model, exists when this method returns.
            Application.Current.Dispatcher.Invoke(() =>
            {
                this.AdvancedFilter = new TripsAdvancedFilter(this, false);
            });
        }

        /// <summary>
        /// The empty override means the base handler's body does not run for this view model when
        /// the culture changes, and nothing here rebuilds the labels read at initialization.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
        }
    }
}
