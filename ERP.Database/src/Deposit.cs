/*
 * Defines the Deposit entity, one warehouse-like record with its codes, address, flags and
 * optional links to other records. Every scalar property keeps its value in a private field and
 * writes it only through the base class's SetProperty, passing the field by reference together
 * with the property name. Foreign keys appear twice: once as an id property and once as a virtual
 * navigation property that Entity Framework can fill in. The constructor is the only place
 * defaults are set, and it also creates the three child collections so a new deposit never starts
 * with null lists.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace ERP.Database
{
    /// <summary>
    /// Id, IsDeleted, CreatedAt and UpdatedAt are declared with override, so BaseEntity must
    /// declare them as virtual or abstract; every other property here is new to this class.
    /// </summary>
    public class Deposit : BaseEntity
    {
        /// <summary>
        /// Backing fields for the properties below; in this class each one is written only inside
        /// its property's setter.
        /// </summary>
        private int _id;
        /// <summary>
        /// A nullable id field such as this one holds null when the deposit has no linked row,
        /// which is different from holding 0.
        /// </summary>
        private int? _seriesId;
        private string _code;
        private string _description;
        private int _depositTypeId;
        private int? _defaultInboundLocationId;
        private int? _defaultSplitLocationId;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        private string _cap;
        private string _address;
        private int _cityId;
        private bool _isUdcHandled;
        private int? _counterId;
        private decimal? _distance;
        private string _externalCode;
        private bool _isTripDeparture;
        private bool _showOnWMS;
        private int? _qualityDepositId;
        private int? _businessUnitId;
        private bool _isInboundTemporary;
        private int? _wMSTransferTransactionTypeId;
        private int? _defaultLocationId;
        private bool _isActive;

        /// <summary>
        /// The flags are assigned through their setters, so each initial value passes through
        /// SetProperty. IsActive is not assigned here, so a new Deposit reads as inactive (the
        /// field default, false) until a caller sets it.
        /// </summary>
        public Deposit()
        {
            IsDeleted = false;
            IsUdcHandled = false;
            IsTripDeparture = false;
            ShowOnWMS = false;
            IsInboundTemporary = false;
            // The collections start empty rather than null, so children can be added to a deposit
            // that has not been saved yet. Their setters are public, so a caller can still replace
            // or clear them.
            DepositLocations = new ObservableCollection<DepositLocation>();
            AddressBooks = new ObservableCollection<AddressBook>();
            DepositLoadingZones = new ObservableCollection<DepositLoadingZone>();
        }

        public override int Id
        {
            get { return _id; }
            // The same pattern repeats in every setter below: the field goes by ref so the base
            // method can assign it, and nameof keeps the property name in step with a rename.
            set { SetProperty(ref _id, value, nameof(Id)); }
        }

        public int? SeriesId
        {
            get { return _seriesId; }
            set { SetProperty(ref _seriesId, value, nameof(SeriesId)); }
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, nameof(Code)); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        /// <summary>
        /// This is a non-nullable int, so a Deposit that has never had it set carries DepositTypeId
        /// 0, not "no type"; CityId behaves the same way.
        /// </summary>
        public int DepositTypeId
        {
            get { return _depositTypeId; }
            set { SetProperty(ref _depositTypeId, value, nameof(DepositTypeId)); }
        }

        public int? DefaultInboundLocationId
        {
            get { return _defaultInboundLocationId; }
            set { SetProperty(ref _defaultInboundLocationId, value, nameof(DefaultInboundLocationId)); }
        }

        public int? DefaultSplitLocationId
        {
            get { return _defaultSplitLocationId; }
            set { SetProperty(ref _defaultSplitLocationId, value, nameof(DefaultSplitLocationId)); }
        }

        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value, nameof(IsDeleted)); }
        }

        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value, nameof(CreatedAt)); }
        }

        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value, nameof(UpdatedAt)); }
        }

        public string Cap
        {
            get { return _cap; }
            set { SetProperty(ref _cap, value, nameof(Cap)); }
        }

        public string Address
        {
            get { return _address; }
            set { SetProperty(ref _address, value, nameof(Address)); }
        }

        public int CityId
        {
            get { return _cityId; }
            set { SetProperty(ref _cityId, value, nameof(CityId)); }
        }

        public bool IsUdcHandled
        {
            get { return _isUdcHandled; }
            set { SetProperty(ref _isUdcHandled, value, nameof(IsUdcHandled)); }
        }

        public int? CounterId
        {
            get { return _counterId; }
            set { SetProperty(ref _counterId, value, nameof(CounterId)); }
        }

        /// <summary>
        /// Nullable, so a null Distance means no value has been recorded, while 0 is a real
        /// distance of zero.
        /// </summary>
        public decimal? Distance
        {
            get { return _distance; }
            set { SetProperty(ref _distance, value, nameof(Distance)); }
        }

        public string ExternalCode
        {
            get { return _externalCode; }
            set { SetProperty(ref _externalCode, value, nameof(ExternalCode)); }
        }

        public bool IsTripDeparture
        {
            get { return _isTripDeparture; }
            set { SetProperty(ref _isTripDeparture, value, nameof(IsTripDeparture)); }
        }

        public bool ShowOnWMS
        {
            get { return _showOnWMS; }
            set { SetProperty(ref _showOnWMS, value, nameof(ShowOnWMS)); }
        }

        /// <summary>
        /// Points at another Deposit row through the QualityDeposit navigation below, so a deposit
        /// can refer to a second deposit of the same type.
        /// </summary>
        public int? QualityDepositId
        {
            get { return _qualityDepositId; }
            set { SetProperty(ref _qualityDepositId, value, nameof(QualityDepositId)); }
        }

        public int? BusinessUnitId
        {
            get { return _businessUnitId; }
            set { SetProperty(ref _businessUnitId, value, nameof(BusinessUnitId)); }
        }

        public bool IsInboundTemporary
        {
            get { return _isInboundTemporary; }
            set { SetProperty(ref _isInboundTemporary, value, nameof(IsInboundTemporary)); }
        }

        public int? WMSTransferTransactionTypeId
        {
            get { return _wMSTransferTransactionTypeId; }
            set { SetProperty(ref _wMSTransferTransactionTypeId, value, nameof(WMSTransferTransactionTypeId)); }
        }

        public int? DefaultLocationId
        {
            get { return _defaultLocationId; }
            set { SetProperty(ref _defaultLocationId, value, nameof(DefaultLocationId)); }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value, nameof(IsActive)); }
        }

        /// <summary>
        /// The navigation properties are virtual so Entity Framework can generate proxies that load
        /// related rows on demand. Each one pairs with an id property above, for example City with
        /// CityId and Series with SeriesId.
        /// </summary>
        public virtual ObservableCollection<DepositLocation> DepositLocations { get; set; }
        public virtual ComboBoxItem DepositTypeIdComboBoxItem { get; set; }
        public virtual City City { get; set; }
        public virtual DepositLocation DefaultInboundLocation { get; set; }
        public virtual Counter Counter { get; set; }
        public virtual ObservableCollection<AddressBook> AddressBooks { get; set; }
        public virtual ObservableCollection<DepositLoadingZone> DepositLoadingZones { get; set; }
        /// <summary>
        /// This is a self-reference: QualityDeposit is itself a Deposit, so loading it can bring in
        /// yet another deposit's links.
        /// </summary>
        public virtual Deposit QualityDeposit { get; set; }
        public virtual DepositLocation DefaultSplitDepositLocation { get; set; }
        public virtual BusinessUnit BusinessUnit { get; set; }
        public virtual Series Series { get; set; }
        public virtual TransactionType WMSTransferTransactionType { get; set; }
    }
}
