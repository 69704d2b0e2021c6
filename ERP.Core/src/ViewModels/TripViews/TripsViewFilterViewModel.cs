/*
 * Holds the criteria for filtering a trip list and turns them into a cached list of predicates
 * over TripItem, each labelled with a localized resource text. The predicates read the criteria
 * properties each time they run, so setting a date range, customer, destination, carrier, status,
 * deposit, supplier or transport area changes the result without rebuilding the list. The
 * constructor stores a filter callback and the trip-pickings flag, then calls InitializeViewModel
 * and LoadUserFilterableFields in that order. The advanced filter control and the transport-area
 * selector are created lazily on first access, and CleanUpProperties resets the scalar criteria.
 */
using ERP.Core.Components;
using ERP.Core.UserControls.TripsView;
using ERP.Database.Views;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ERP.Core.ViewModels.TripViews
{
    public class TripsViewFilterViewModel : BaseViewFilterViewModel<TripItem>
    {
        /// <summary>
        /// Built once on first read of FilterableFields and then reused; the ShowOnlyOpen getter
        /// may append one more field to this same list.
        /// </summary>
        private List<FilterableViewField<TripItem>> _filterableFields;
        private UserControl _advancedFilter;
        private Func<Task> _filterAction;

        private TransportAreaSelectionViewModel _transportAreaSelectionViewModel;

        private DateTime? _startDate;
        private DateTime? _endDate;
        private int? _customerId;
        private int? _destinationId;
        private bool? _showOnlyClosed;
        private int? _carrierId;
        private int? _statusId;
        private int? _depositId;
        private int? _supplierId;

        public override List<FilterableViewField<TripItem>> FilterableFields
        {
            get 
            {
                if (_filterableFields == null)
                {
                    // Read from application settings when the list is built and captured by the
                    // "only open" predicate below, so a later change to that setting does not
                    // reach this list.
                    int closedStatusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TripStatus:Closed");

                    // For most criteria a null or 0 value makes the predicate pass every trip;
                    // DepositId skips only on null, and transport areas pass when nothing is
                    // selected. Customer and destination match comma-wrapped ids: with CustomerId
                    // 15 the test looks for ",15," in x.CustomerIds, so ",3,15," matches while
                    // ",150," does not.
                    _filterableFields = new List<FilterableViewField<TripItem>>
                    {
                        new FilterableViewField<TripItem>(x => x.DocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"), false, false),
                        new FilterableViewField<TripItem>(x => x.CarrierDescription.Contains(MixedFilterString), App.Resources.GetByKey("ComboBoxes.SubjectTypes.Items.Carrier"), false, false),
                        new FilterableViewField<TripItem>(x => StatusId == null || StatusId == 0 || (StatusId != null && StatusId != 0 && StatusId == x.StatusId), App.Resources.GetByKey("Entities.Default.Properties.Status.Label"), true, true),
                        new FilterableViewField<TripItem>(x => StartDate == null || (StartDate != null && DbFunctions.TruncateTime(x.TransportDateTime) >= StartDate), App.Resources.GetByKey("Entities.Default.Properties.From.Label"), false, true),
                        new FilterableViewField<TripItem>(x => EndDate == null || (EndDate != null && DbFunctions.TruncateTime(x.TransportDateTime) <= EndDate), App.Resources.GetByKey("Entities.Default.Properties.To.Label"), false, true),
                        new FilterableViewField<TripItem>(x => CustomerId == null || CustomerId == 0 || (CustomerId != null && CustomerId != 0 && x.CustomerIds.Contains(StringCustomerId)), App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"), false, true),
                        new FilterableViewField<TripItem>(x => DestinationId == null || DestinationId == 0 || (DestinationId != null && DestinationId != 0 && x.CustomerDestinationIds.Contains(StringDestinationId)), App.Resources.GetByKey("ComboBoxes.CustomerTypes.Items.CustomersDestination"), false, true),
                        new FilterableViewField<TripItem>(x => CarrierId == null || CarrierId == 0 || (CarrierId != null && CarrierId != 0 && CarrierId == x.CarrierId), App.Resources.GetByKey("ComboBoxes.SubjectTypes.Items.Carrier"), false, true),
                        new FilterableViewField<TripItem>(x => x.StatusId != closedStatusId, App.Resources.GetByKey("ComboBoxes.PurchaseOrderRowsEditableListFilters.Items.OnlyOpen"), false, true, "TripStatus"),
                        new FilterableViewField<TripItem>(x => x.LicensePlate.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Carrier.Properties.LicensePlate.Label"), false, false),
                        new FilterableViewField<TripItem>
                        (trip => TransportAreaSelectionViewModel.SelectedIds.Any(id => trip.TripRowItems.Any(x => x.TransportAreaId == id)) || TransportAreaSelectionViewModel.SelectedIds.Count == 0,
                        App.Resources.GetByKey("EntityTypes.TransportArea.Label"), false, true),
                        new FilterableViewField<TripItem>
                        (trip => DepositId == null || DepositId != null && trip.TripRowItems.Any(x => x.DepositId == DepositId),
                        App.Resources.GetByKey("Entities.ProductTransaction.Properties.OriginDeposit.Label"), false, true),
                        new FilterableViewField<TripItem>
                        (
                            trip => SupplierId == null || SupplierId == 0 || ((SupplierId != null && SupplierId != 0) && trip.TripRowItems.Where(x => x.SupplierId == SupplierId).Any()),
                            App.Resources.GetByKey("Entities.Default.Properties.Supplier.Label"), false, true
                        )
                    };
                }
                // Later calls return the same cached list, including any field appended by
                // ShowOnlyOpen.
                return _filterableFields;
            }
        }

        public override UserControl AdvancedFilter
        {
            get
            {
                // Created on the first read and kept. IsFromTripPickingsCustom is passed only at
                // this point, so changing it afterwards does not affect an existing control.
                if (_advancedFilter == null)
                {
                    _advancedFilter = new TripsViewAdvancedFilter(this, IsFromTripPickingsCustom);
                }
                return _advancedFilter;
            }
        }

        public override Func<Task> FilterAction
        {
            get => _filterAction;
            set => _filterAction = value;
        }

        /// <summary>
        /// Its SelectedIds drive the transport-area predicate, which passes a trip when any of its
        /// rows has a selected area, or when nothing is selected.
        /// </summary>
        public TransportAreaSelectionViewModel TransportAreaSelectionViewModel
        {
            get
            {
                if (_transportAreaSelectionViewModel == null)
                {
                    _transportAreaSelectionViewModel = new TransportAreaSelectionViewModel(Core.Properties.Resources.Entities_Customer_Properties_TransportArea_Label);
                }
                return _transportAreaSelectionViewModel;
            }
        }

        /// <summary>
        /// ToList returns a new list on each read, so callers who change it do not alter the
        /// selection.
        /// </summary>
        public List<int> SelectedTransportAreaIds { get => TransportAreaSelectionViewModel.SelectedIds.ToList(); }

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // A start is accepted only when there is no end date or it is not after the end
                // date; otherwise the start is cleared rather than rejected. Example: with EndDate
                // on day 10, setting day 12 leaves StartDate null. Setting null always results in
                // null.
                if ((value != null && EndDate != null && value <= EndDate) || EndDate == null)
                {
                    _startDate = value;
                }
                else
                {
                    _startDate = null;
                }

                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // Mirrors the StartDate rule: with StartDate on day 5, setting an end on day 3
                // clears EndDate to null.
                if ((value != null && StartDate != null && value >= StartDate) || StartDate == null)
                {
                    _endDate = value;
                }
                else
                {
                    _endDate = null;
                }

                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        public int? DestinationId
        {
            get => _destinationId;
            set
            {
                _destinationId = value;
                NotifyPropertyChanged(nameof(DestinationId));
            }
        }

        public bool ShowOnlyOpen
        {
            get
            {
                // Decided on the first read only; once _showOnlyClosed has a value, later reads
                // skip this block.
                if (!_showOnlyClosed.HasValue)
                {
                    _showOnlyClosed = false;

                    // Only when CustomizedCode.IsMilalor() returns true are closed trips hidden by
                    // default, through an extra field that excludes the closed status.
                    if (CustomizedCode.IsMilalor())
                    {
                        _showOnlyClosed = true;

                        var closedStatusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TripStatus:Closed");
                        // Appends a second closed-status exclusion, labelled "IsClosed", to the
                        // cached list, so it relies on _filterableFields having been built before
                        // this getter first runs.
                        _filterableFields.Add(new FilterableViewField<TripItem>(x => x.StatusId != closedStatusId, "IsClosed", true, true));
                    }
                }

                return _showOnlyClosed.Value;
            }
            set
            {
                // Only stores and notifies; it neither adds nor removes the field appended by the
                // getter.
                _showOnlyClosed = value;
                NotifyPropertyChanged(nameof(ShowOnlyOpen));
            }
        }

        public int? CarrierId
        {
            get => _carrierId;
            set
            {
                _carrierId = value;
                NotifyPropertyChanged(nameof(CarrierId));
            }
        }

        public int? StatusId
        {
            get => _statusId;
            set
            {
                _statusId = value;
                NotifyPropertyChanged(nameof(StatusId));
            }
        }

        /// <summary>
        /// Wraps the id in commas for whole-id containment in comma-separated lists; a null id
        /// yields ",,".
        /// </summary>
        public string StringCustomerId { get => "," + CustomerId + ","; }
        public string StringDestinationId { get => "," + DestinationId + ","; }
        public string StringSupplierId { get => "," + SupplierId + ","; }

        public int? DepositId
        {
            get => _depositId;
            set
            {
                _depositId = value;
                NotifyPropertyChanged(nameof(DepositId));
            }
        }

        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        /// <summary>
        /// The callback and the flag are set before the two setup calls, so the base loading step
        /// and a later AdvancedFilter read can see them.
        /// </summary>
        public TripsViewFilterViewModel(Func<Task> filterAction, bool isFromTripPickingsCustom = false) 
        {
            FilterAction = filterAction;
            IsFromTripPickingsCustom = isFromTripPickingsCustom;
            InitializeViewModel();
            LoadUserFilterableFields();
        }

        public bool IsFromTripPickingsCustom { get; set; }

        /// <summary>
        /// Intentionally empty; the constructor still calls it before LoadUserFilterableFields.
        /// </summary>
        public override void InitializeViewModel()
        {
        }

        public override void CleanUpProperties()
        {
            base.CleanUpProperties();

            // StartDate is cleared first, so when EndDate is then set to null its setter sees no
            // start date and accepts the value. The transport-area selection and ShowOnlyOpen are
            // not reset by this override.
            StartDate = null;
            EndDate = null;
            CustomerId = null;
            DestinationId = null;
            CarrierId = null;
            StatusId = null;
            SupplierId = null;
            DepositId = null;
        }
    }
}
