/*
 * Keeps one trip's record: carrier and driver ids, plates, load and transport times, costs,
 * weights, invoice data and a status. It also holds the transactions, extra-cost adjustments and
 * rows that belong to the trip. All scalar values go through BaseEntity's SetProperty. The object
 * properties and collections at the end are plain virtual properties set apart from their ids. The
 * constructor creates the three collections empty, so rows and transactions can be added to a new
 * trip at once.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A trip: carrier, driver, plates, dates, costs, status and invoice, with its rows and transactions.
    /// </summary>
    public class Trip : BaseEntity
    {
        private int? _carrierId;
        private string _documentNumber;
        private int? _driverId;
        private decimal? _extraCost;
        /// <summary>
        /// InvoiceDate, InvoiceNumber and InvoiceProductTransactionRowId are all optional and
        /// stored separately, so a trip can hold a number with no date or row.
        /// InvoiceProductTransactionRow below is set apart from its id.
        /// </summary>
        private DateTime? _invoiceDate;
        private string _invoiceNumber;
        private int? _invoiceProductTransactionRowId;
        /// <summary>
        /// LicensePlate and TrailerLicensePlate are free strings, and nothing here checks their
        /// format.
        /// </summary>
        private string _licensePlate;
        /// <summary>
        /// LoadDateTime, PrintedAt and TransportDateTime are non-nullable, so a new trip holds
        /// DateTime.MinValue in each until set. Readers cannot tell an unset value from that date
        /// without their own check.
        /// </summary>
        private DateTime _loadDateTime;
        private DateTime _printedAt;
        /// <summary>
        /// This flag starts as false on a new trip, like IsGroupage below.
        /// </summary>
        private bool _shouldAutoCreateOutbound;
        /// <summary>
        /// StatusId is a required int, while StatusIdComboBoxItemId is a nullable int with its own
        /// StatusIdComboBoxItem object. The three are not kept in step here.
        /// </summary>
        private int _statusId;
        private int? _statusIdComboBoxItemId;
        private string _trailerLicensePlate;
        /// <summary>
        /// ExtraCost and TransportCost are nullable and held separately. TripExtraCostAdjustments
        /// holds further rows, and no property here adds them into a total.
        /// </summary>
        private decimal? _transportCost;
        private DateTime _transportDateTime;
        /// <summary>
        /// TruckloadM3 is a nullable whole number, so fractions are not kept.
        /// </summary>
        private int? _truckloadM3;
        private int? _garbageCollectionId;
        private bool _isGroupage;
        /// <summary>
        /// The gross, tare and net weights are each stored as given, and no setter derives one from
        /// the others. A caller that wants NetWeight to equal gross minus tare, for example 1200 −
        /// 200 = 1000, must set it itself.
        /// </summary>
        private decimal? _grossWeight;
        private decimal? _tareWeight;
        private decimal? _netWeight;

        /// <summary>
        /// Creates the transaction, extra-cost-adjustment and row collections empty, so a new trip
        /// never starts with a null list. The public setters can still replace them later.
        /// </summary>
        public Trip()
        {
            ProductTransactions = new ObservableCollection<ProductTransaction>();
            TripExtraCostAdjustments = new ObservableCollection<TripExtraCostAdjustment>();
            TripRows = new ObservableCollection<TripRow>();
        }

        public int? CarrierId
        {
            get { return _carrierId; }
            set { SetProperty(ref _carrierId, value); }
        }

        public string DocumentNumber
        {
            get { return _documentNumber; }
            set { SetProperty(ref _documentNumber, value); }
        }

        public int? DriverId
        {
            get { return _driverId; }
            set { SetProperty(ref _driverId, value); }
        }

        public decimal? ExtraCost
        {
            get { return _extraCost; }
            set { SetProperty(ref _extraCost, value); }
        }

        public DateTime? InvoiceDate
        {
            get { return _invoiceDate; }
            set { SetProperty(ref _invoiceDate, value); }
        }

        public string InvoiceNumber
        {
            get { return _invoiceNumber; }
            set { SetProperty(ref _invoiceNumber, value); }
        }

        public int? InvoiceProductTransactionRowId
        {
            get { return _invoiceProductTransactionRowId; }
            set { SetProperty(ref _invoiceProductTransactionRowId, value); }
        }

        public string LicensePlate
        {
            get { return _licensePlate; }
            set { SetProperty(ref _licensePlate, value); }
        }

        public DateTime LoadDateTime
        {
            get { return _loadDateTime; }
            set { SetProperty(ref _loadDateTime, value); }
        }

        public DateTime PrintedAt
        {
            get { return _printedAt; }
            set { SetProperty(ref _printedAt, value); }
        }

        public bool ShouldAutoCreateOutbound
        {
            get { return _shouldAutoCreateOutbound; }
            set { SetProperty(ref _shouldAutoCreateOutbound, value); }
        }

        public int StatusId
        {
            get { return _statusId; }
            set { SetProperty(ref _statusId, value); }
        }

        public int? StatusIdComboBoxItemId
        {
            get { return _statusIdComboBoxItemId; }
            set { SetProperty(ref _statusIdComboBoxItemId, value); }
        }

        public string TrailerLicensePlate
        {
            get { return _trailerLicensePlate; }
            set { SetProperty(ref _trailerLicensePlate, value); }
        }

        public decimal? GrossWeight
        {
            get { return _grossWeight; }
            set { SetProperty(ref _grossWeight, value); }
        }

        public decimal? TareWeight
        {
            get { return _tareWeight; }
            set { SetProperty(ref _tareWeight, value); }
        }

        public decimal? NetWeight
        {
            get { return _netWeight; }
            set { SetProperty(ref _netWeight, value); }
        }

        public decimal? TransportCost
        {
            get { return _transportCost; }
            set { SetProperty(ref _transportCost, value); }
        }

        public DateTime TransportDateTime
        {
            get { return _transportDateTime; }
            set { SetProperty(ref _transportDateTime, value); }
        }

        public int? TruckloadM3
        {
            get { return _truckloadM3; }
            set { SetProperty(ref _truckloadM3, value); }
        }

        public int? GarbageCollectionId
        {
            get { return _garbageCollectionId; }
            set { SetProperty(ref _garbageCollectionId, value); }
        }

        public bool IsGroupage
        {
            get { return _isGroupage; }
            set { SetProperty(ref _isGroupage, value); }
        }

        /// <summary>
        /// These object properties are virtual and independent of the matching ids above; for
        /// example, assigning Carrier leaves CarrierId unchanged.
        /// </summary>
        public virtual Carrier Carrier { get; set; }
        public virtual Driver Driver { get; set; }
        public virtual ProductTransactionRow InvoiceProductTransactionRow { get; set; }
        public virtual ComboBoxItem StatusIdComboBoxItem { get; set; }
        /// <summary>
        /// Changes to these collections raise ObservableCollection's CollectionChanged. Swapping a
        /// whole collection through its setter does not go through SetProperty.
        /// </summary>
        public virtual ObservableCollection<ProductTransaction> ProductTransactions { get; set; }
        public virtual ObservableCollection<TripExtraCostAdjustment> TripExtraCostAdjustments { get; set; }
        public virtual ObservableCollection<TripRow> TripRows { get; set; }
    }
}
