/*
 * Holds the filter values for the pickup dynamic search and exposes them as predicate fields over
 * GarbageCollectionDynaSearchItem. Each setter raises property change so that bound controls stay
 * current, and each predicate reads these properties when it runs. The advanced filter panel is
 * created on first read and given this same instance, so it edits the values the predicates use.
 * InitializeViewModel and CleanUpProperties both set Status to Planned, and the date setters null
 * whichever bound would put the start after the end. The second class gives that panel its
 * customer, supplier and carrier search lists and the status choices.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.GarbageCollections;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.DynaSearchs;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.GarbageCollections
{
    /// <summary>
    /// Filter state for the dynamic search; each field below is a predicate over search items plus
    /// its label, and the flags set whether it is loaded and active by default.
    /// </summary>
    public class GarbageCollectionsDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<GarbageCollectionDynaSearchItem>
    {
        /// <summary>
        /// Null until FilterableFields is first read. In the list it receives, a null CustomerId,
        /// SupplierId, CarrierId, StartDate, EndDate or Status makes that field's predicate true
        /// for every item. For example, with StartDate 1 March and EndDate 31 March, an item dated
        /// 15 March passes both date fields, while one dated 2 April fails the To field.
        /// </summary>
        private List<FilterableDynaSearchField<GarbageCollectionDynaSearchItem>> _filterableFields;
        /// <summary>
        /// The list is built once and the predicates read the properties below each time they run,
        /// so later property changes take effect without rebuilding it.
        /// </summary>
        public override List<FilterableDynaSearchField<GarbageCollectionDynaSearchItem>> FilterableFields => 
            _filterableFields ?? (_filterableFields = new List<FilterableDynaSearchField<GarbageCollectionDynaSearchItem>>
                                                      {
                                                          new FilterableDynaSearchField<GarbageCollectionDynaSearchItem>(garbageCollection => CustomerId == null || garbageCollection.CustomerId == CustomerId, App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"), loadByDefault: false, activeByDefault: true),
                                                          new FilterableDynaSearchField<GarbageCollectionDynaSearchItem>(garbageCollection => SupplierId == null || garbageCollection.SupplierId == SupplierId, App.Resources.GetByKey("Entities.Default.Properties.Supplier.Label"), loadByDefault: false, activeByDefault: true),
                                                          new FilterableDynaSearchField<GarbageCollectionDynaSearchItem>(garbageCollection => CarrierId == null || garbageCollection.CarrierId == CarrierId, App.Resources.GetByKey("ComboBoxes.SubjectTypes.Items.Carrier"), loadByDefault: false, activeByDefault: true),
                                                          new FilterableDynaSearchField<GarbageCollectionDynaSearchItem>(garbageCollection => garbageCollection.DocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Order.Properties.DocumentNumber.Label"), loadByDefault: true, activeByDefault: false),
                                                          new FilterableDynaSearchField<GarbageCollectionDynaSearchItem>(garbageCollection => 
                                                          StartDate == null || (StartDate != null && garbageCollection.DocumentDate >= StartDate), App.Resources.GetByKey("Entities.Default.Properties.From.Label"), loadByDefault: false, activeByDefault: true),
                                                          new FilterableDynaSearchField<GarbageCollectionDynaSearchItem>(garbageCollection => EndDate == null || (EndDate != null && garbageCollection.DocumentDate <= EndDate), App.Resources.GetByKey("Entities.Default.Properties.To.Label"), loadByDefault: false, activeByDefault: true),
                                                          new FilterableDynaSearchField<GarbageCollectionDynaSearchItem>(garbageCollection => Status == null || garbageCollection.Status == (int)Status, App.Resources.GetByKey("Entities.GarbageCollection.Properties.Status.Label"), loadByDefault: true, activeByDefault: true),
                                                      });

        /// <summary>
        /// Carrier to match by id in the Carrier field; null lets every carrier through.
        /// </summary>
        private int? _carrierId;
        public int? CarrierId
        {
            get { return _carrierId; }
            set
            {
                _carrierId = value;
                NotifyPropertyChanged("CarrierId");
            }
        }
        /// <summary>
        /// Customer to match by id in the Customer field; null lets every customer through.
        /// </summary>
        private int? _customerId;
        public int? CustomerId
        {
            get { return _customerId; }
            set
            {
                _customerId = value;
                NotifyPropertyChanged("CustomerId");
            }
        }
        /// <summary>
        /// Supplier to match by id in the Supplier field; null lets every supplier through.
        /// </summary>
        private int? _supplierId;
        public int? SupplierId
        {
            get { return _supplierId; }
            set
            {
                _supplierId = value;
                NotifyPropertyChanged("SupplierId");
            }
        }
        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                // A start later than the current end is stored as null, dropping that bound; with
                // no end set any value is kept.
                _startDate = EndDate >= value || EndDate == null ? value : null;
                // The change is raised even when the stored value became null. For example, with
                // EndDate 10 May, setting StartDate to 12 May stores null, and the bound control
                // is told of that cleared value.
                NotifyPropertyChanged("StartDate");
            }
        }
        private DateTime? _endDate;
        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                // An end earlier than the current start is stored as null, dropping that bound.
                _endDate = StartDate <= value || StartDate == null ? value : null;
                // For example, with StartDate 10 May, setting EndDate to 5 May stores null and
                // raises the change, so the To bound is dropped from filtering.
                NotifyPropertyChanged("EndDate");
            }
        }
        /// <summary>
        /// Compared as an int against each item's Status in the Status field; null lets any status
        /// through.
        /// </summary>
        private GarbageCollectionStatus? _status;
        public GarbageCollectionStatus? Status
        {
            get { return _status; }
            set
            {
                _status = value;
                NotifyPropertyChanged("Status");
            }
        }
        /// <summary>
        /// Null until AdvancedFilter is first read; after that, the same panel instance is returned
        /// on every read.
        /// </summary>
        private UserControl _advancedFilter;
        /// <summary>
        /// The panel receives this view model, so its controls work on the same properties that the
        /// predicates read.
        /// </summary>
        public override UserControl AdvancedFilter => _advancedFilter ?? (_advancedFilter = new GarbageCollectionsDynaSearchAdvancedFilter(this));

        /// <summary>
        /// The Func&lt;Task&gt; is passed to the base type unchanged; this class never calls it.
        /// </summary>
        public GarbageCollectionsDynaSearchFilterViewModel(Func<Task> filter) : base(filter) { }
        public override void InitializeViewModel()
        {
            // Initial and cleared state both filter on Planned, so clearing never shows every
            // status.
            Status = GarbageCollectionStatus.Planned;
        }
        public override void CleanUpProperties()
        {
            // Base cleanup runs before the fields below are reset, so any base state is cleared
            // first.
            base.CleanUpProperties();
            CustomerId = null;
            SupplierId = null;
            Status = GarbageCollectionStatus.Planned;
            // Clearing the three ids turns the Customer, Supplier and Carrier predicates true for
            // every item.
            CarrierId = null;
            // StartDate is cleared before EndDate so that EndDate is set with no start bound to
            // check against.
            StartDate = null;
            EndDate = null;
        }
    }
    /// <summary>
    /// Backs the advanced filter panel: the search lists and the status choices, which match the
    /// list screen's combo items.
    /// </summary>
    public class GarbageCollectionsDynaSearchAdvancedFilterViewModel : BaseDynaSearchAdvancedFilterViewModel<GarbageCollectionDynaSearchItem>
    {
        /// <summary>
        /// Each search list view model is null until its property is first read. The getter then
        /// creates it with the Window value at that moment, and a setter can replace it.
        /// </summary>
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private CarriersSearchListViewModel _carriersSearchListViewModel;
        /// <summary>
        /// Built once on first read of GarbageCollectionStatusComboItems. Its keys are the only
        /// status values the panel's combo offers: Planned, OnRoute and Completed.
        /// </summary>
        private Dictionary<GarbageCollectionStatus, string> _garbageCollectionStatusComboItems;
        public CustomersSearchListViewModel CustomersSearchListViewModel { get => _customersSearchListViewModel ?? (_customersSearchListViewModel = new CustomersSearchListViewModel(Window)); set => _customersSearchListViewModel = value; }
        public SuppliersSearchListViewModel SuppliersSearchListViewModel { get => _suppliersSearchListViewModel ?? (_suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window)); set => _suppliersSearchListViewModel = value; }
        public CarriersSearchListViewModel CarriersSearchListViewModel { get => _carriersSearchListViewModel ?? (_carriersSearchListViewModel = new CarriersSearchListViewModel(Window)); set => _carriersSearchListViewModel = value; }
        public Dictionary<GarbageCollectionStatus, string> GarbageCollectionStatusComboItems => _garbageCollectionStatusComboItems ?? (_garbageCollectionStatusComboItems = new Dictionary<GarbageCollectionStatus, string>()
        {
            { GarbageCollectionStatus.Planned, Properties.Resources.ComboBoxes_States_Items_Planned },
            { GarbageCollectionStatus.OnRoute, Properties.Resources.ComboBoxes_ActivityStatusTypes_Items_Underway },
            { GarbageCollectionStatus.Completed, Properties.Resources.ComboBoxes_ActivityStatusTypes_Items_Closed },
        });

        /// <summary>
        /// The filter view model goes to the base type, which is where the panel reaches the values
        /// it edits.
        /// </summary>
        public GarbageCollectionsDynaSearchAdvancedFilterViewModel(BaseDynaSearchFilterViewModel<GarbageCollectionDynaSearchItem> filterViewModel) : base(filterViewModel) { }
    }
}
