/*
 * Sets up filtering of trips for picking by building an advanced filter control on the UI thread
 * and registering text and advanced predicates over Trip. All advanced predicates read one
 * TripFilterModel instance that they capture, and that same instance is then published as
 * FilterModel, so later edits to it change what the predicates match.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Products;
using ERP.Core.UserControls.Trips;
using ERP.Database;
using Infralution.Localization.Wpf;
using System;
using System.ComponentModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class TripPickingsFilterViewModel : BaseFilterViewModel<TripModel, Trip>
    {
        public TripPickingsFilterViewModel(Action filter) : base(filter, true)
        {
        }
        /// <summary>
        /// In the advanced predicates, a null or 0 id means no constraint. A status id of 13
        /// rejects every trip, so with StatusId 5 only status-5 trips pass, but with 13 none do.
        /// Customer and destination match when any trip row's delivery matches.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Initialize advanced filter
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // Dispatcher.Invoke runs this synchronously on the UI thread, because WPF controls
                // must be created on their dispatcher's thread.
                AdvancedFilter = new TripsAdvancedFilter(this,true);
            });

            // Create filter model
            TripFilterModel filterModel = new TripFilterModel();

            // Initialize filterable fields
            FilterableFields = new()
            {
                new(trip=>trip.DocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label")),
                new(trip=>trip.TransportDateTime.ToString().Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Date.Label")),
                new(trip=>(trip.Carrier).Description.Contains(MixedFilterString), App.Resources.GetByKey("ComboBoxes.SubjectTypes.Items.Carrier")),
                new(trip=>(filterModel.StatusId!=13)&&(filterModel.StatusId==null||filterModel.StatusId==0||(filterModel.StatusId!=null&&filterModel.StatusId!=0&&filterModel.StatusId==trip.StatusId)), App.Resources.GetByKey("Entities.Default.Properties.Status.Label"), isAdvanced: true),
                new(trip=>(filterModel.CustomerId==null||filterModel.CustomerId==0||(filterModel.CustomerId!=null&&filterModel.CustomerId!=0&&trip.TripRows.Any(x=>filterModel.CustomerId==x.Delivery.SalesOrderRow.Order.CustomerId))), App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"), isAdvanced: true),
                new(trip=>(filterModel.DestinationId==null||filterModel.DestinationId==0||(filterModel.DestinationId!=null&&filterModel.DestinationId!=0&&trip.TripRows.Any(x=>x.Delivery.DestinationId==filterModel.DestinationId))), App.Resources.GetByKey("ComboBoxes.CustomerTypes.Items.CustomersDestination"), isAdvanced: true),
                new(trip=>(filterModel.CarrierId==null||filterModel.CarrierId==0||(filterModel.CarrierId!=null&&filterModel.CarrierId!=0&&filterModel.CarrierId==trip.CarrierId)), App.Resources.GetByKey("ComboBoxes.SubjectTypes.Items.Carrier"), isAdvanced: true),
            };
            
            // The predicates capture the local variable, not this property, so assigning a new
            // model here later would not reach them.
            FilterModel = filterModel;
        }
        /// <summary>
        /// This override does nothing, so a culture change does not refresh the field labels read
        /// in InitializeViewModel.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
