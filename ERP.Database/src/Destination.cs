/*
 * Defines the Destination entity: a delivery point with names, address, coordinates, pallet and
 * label settings, and optional links to sales agents, a transport area and several type tables.
 * Scalar values live in private fields and are written only through SetProperty with the property
 * name. The constructor sets the boolean defaults, making a destination active, and creates four
 * child collections, so a new instance can take children before it is saved. Nullable ids and
 * values mean "not set", while non-nullable ones such as CityId start at 0.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace ERP.Database
{
    /// <summary>
    /// It overrides the same four base members as the other entities here: Id, IsDeleted, CreatedAt
    /// and UpdatedAt.
    /// </summary>
    public class Destination : BaseEntity
    {
        private int _id;
        private string _code;
        private string _externalCode;
        private string _name1;
        private string _name2;
        private string _name3;
        private string _cap;
        private string _address;
        private int _cityId;
        private int? _palletServiceId;
        /// <summary>
        /// This is a bool?, so it has three states (true, false, null); the constructor starts it
        /// at false, not null.
        /// </summary>
        private bool? _palletServiceFallBacksToDefault;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        /// <summary>
        /// The scalar Distance (decimal?) is separate from the Distances collection of Distance
        /// rows further down; the two are never kept in step here.
        /// </summary>
        private decimal? _distance;
        private int? _transportAreaId;
        /// <summary>
        /// Two independent, optional agent ids. Each one maps to its own navigation (SalesAgent2
        /// and SalesAgent), and both point to the same SalesAgent type.
        /// </summary>
        private int? _salesAgent2Id;
        private int? _salesAgentId;
        private bool _isActive;
        /// <summary>
        /// Latitude and Longitude are nullable one by one, so a destination can hold one coordinate
        /// without the other.
        /// </summary>
        private decimal? _latitude;
        private decimal? _longitude;
        private int? _vehicleTypeId;
        private int? _wrappingTypeId;
        /// <summary>
        /// The two pallet flags are plain bools, while the related StrappingTypeId and
        /// WrappingTypeId are nullable. A flag can therefore be true with no type chosen, or the
        /// reverse.
        /// </summary>
        private bool _isPalletStrapped;
        private bool _isPalletWrapped;
        private int? _strappingTypeId;
        private int? _palletTypeId;
        /// <summary>
        /// These size limits are all int?, so null means no limit has been recorded, which is not
        /// the same as a limit of 0.
        /// </summary>
        private int? _maxM3;
        private int? _palletMaxHeight;
        private int? _oversize2;
        private int? _oversize1;
        /// <summary>
        /// Labels come in quantity-and-type pairs, custom and standard. Each part is nullable on
        /// its own, so a quantity can exist without a type.
        /// </summary>
        private int? _customLabelQuantity;
        private string _customLabelType;
        private int? _standardLabelQuantity;
        private string _standardLabelType;
        private int? _vehicleUnloadTypeId;

        /// <summary>
        /// Unlike the other flags, IsActive starts as true. So new Destination() is active, while
        /// new Deposit() is not.
        /// </summary>
        public Destination()
        {
            PalletServiceFallBacksToDefault = false;
            IsDeleted = false;
            IsActive = true;
            IsPalletStrapped = false;
            IsPalletWrapped = false;
            // All four collections start empty, not null; their setters are public, so a caller
            // can still replace them.
            CustomerDestinations = new ObservableCollection<CustomerDestination>();
            AddressBooks = new ObservableCollection<AddressBook>();
            DestinationTimetables = new ObservableCollection<DestinationTimetable>();
            Distances = new ObservableCollection<Distance>();
        }

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value, nameof(Id)); }
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, nameof(Code)); }
        }

        public string ExternalCode
        {
            get { return _externalCode; }
            set { SetProperty(ref _externalCode, value, nameof(ExternalCode)); }
        }

        public string Name1
        {
            get { return _name1; }
            set { SetProperty(ref _name1, value, nameof(Name1)); }
        }

        public string Name2
        {
            get { return _name2; }
            set { SetProperty(ref _name2, value, nameof(Name2)); }
        }

        public string Name3
        {
            get { return _name3; }
            set { SetProperty(ref _name3, value, nameof(Name3)); }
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

        public int? PalletServiceId
        {
            get { return _palletServiceId; }
            set { SetProperty(ref _palletServiceId, value, nameof(PalletServiceId)); }
        }

        public bool? PalletServiceFallBacksToDefault
        {
            get { return _palletServiceFallBacksToDefault; }
            set { SetProperty(ref _palletServiceFallBacksToDefault, value, nameof(PalletServiceFallBacksToDefault)); }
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

        public decimal? Distance
        {
            get { return _distance; }
            set { SetProperty(ref _distance, value, nameof(Distance)); }
        }

        public int? TransportAreaId
        {
            get { return _transportAreaId; }
            set { SetProperty(ref _transportAreaId, value, nameof(TransportAreaId)); }
        }

        public int? SalesAgent2Id
        {
            get { return _salesAgent2Id; }
            set { SetProperty(ref _salesAgent2Id, value, nameof(SalesAgent2Id)); }
        }

        public int? SalesAgentId
        {
            get { return _salesAgentId; }
            set { SetProperty(ref _salesAgentId, value, nameof(SalesAgentId)); }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value, nameof(IsActive)); }
        }

        public decimal? Latitude
        {
            get { return _latitude; }
            set { SetProperty(ref _latitude, value, nameof(Latitude)); }
        }

        public decimal? Longitude
        {
            get { return _longitude; }
            set { SetProperty(ref _longitude, value, nameof(Longitude)); }
        }

        public int? VehicleTypeId
        {
            get { return _vehicleTypeId; }
            set { SetProperty(ref _vehicleTypeId, value, nameof(VehicleTypeId)); }
        }

        public int? WrappingTypeId
        {
            get { return _wrappingTypeId; }
            set { SetProperty(ref _wrappingTypeId, value, nameof(WrappingTypeId)); }
        }

        public bool IsPalletStrapped
        {
            get { return _isPalletStrapped; }
            set { SetProperty(ref _isPalletStrapped, value, nameof(IsPalletStrapped)); }
        }

        public bool IsPalletWrapped
        {
            get { return _isPalletWrapped; }
            set { SetProperty(ref _isPalletWrapped, value, nameof(IsPalletWrapped)); }
        }

        public int? StrappingTypeId
        {
            get { return _strappingTypeId; }
            set { SetProperty(ref _strappingTypeId, value, nameof(StrappingTypeId)); }
        }

        public int? PalletTypeId
        {
            get { return _palletTypeId; }
            set { SetProperty(ref _palletTypeId, value, nameof(PalletTypeId)); }
        }

        public int? MaxM3
        {
            get { return _maxM3; }
            set { SetProperty(ref _maxM3, value, nameof(MaxM3)); }
        }

        public int? PalletMaxHeight
        {
            get { return _palletMaxHeight; }
            set { SetProperty(ref _palletMaxHeight, value, nameof(PalletMaxHeight)); }
        }

        public int? Oversize2
        {
            get { return _oversize2; }
            set { SetProperty(ref _oversize2, value, nameof(Oversize2)); }
        }

        public int? Oversize1
        {
            get { return _oversize1; }
            set { SetProperty(ref _oversize1, value, nameof(Oversize1)); }
        }

        public int? CustomLabelQuantity
        {
            get { return _customLabelQuantity; }
            set { SetProperty(ref _customLabelQuantity, value, nameof(CustomLabelQuantity)); }
        }

        public string CustomLabelType
        {
            get { return _customLabelType; }
            set { SetProperty(ref _customLabelType, value, nameof(CustomLabelType)); }
        }

        public int? StandardLabelQuantity
        {
            get { return _standardLabelQuantity; }
            set { SetProperty(ref _standardLabelQuantity, value, nameof(StandardLabelQuantity)); }
        }

        public string StandardLabelType
        {
            get { return _standardLabelType; }
            set { SetProperty(ref _standardLabelType, value, nameof(StandardLabelType)); }
        }

        public int? VehicleUnloadTypeId
        {
            get { return _vehicleUnloadTypeId; }
            set { SetProperty(ref _vehicleUnloadTypeId, value, nameof(VehicleUnloadTypeId)); }
        }

        /// <summary>
        /// The navigation properties are virtual so Entity Framework proxies can load them.
        /// PalletServiceIdComboBoxItem pairs with PalletServiceId, which has no other navigation
        /// here.
        /// </summary>
        public virtual ObservableCollection<CustomerDestination> CustomerDestinations { get; set; }
        public virtual City City { get; set; }
        public virtual ComboBoxItem PalletServiceIdComboBoxItem { get; set; }
        public virtual ObservableCollection<AddressBook> AddressBooks { get; set; }
        public virtual ObservableCollection<DestinationTimetable> DestinationTimetables { get; set; }
        public virtual TransportArea TransportArea { get; set; }
        /// <summary>
        /// Inside this class, Distance in a type argument resolves to the Distance entity type, not
        /// the decimal? property of the same name, because type-name lookup ignores properties.
        /// </summary>
        public virtual ObservableCollection<Distance> Distances { get; set; }
        public virtual SalesAgent SalesAgent { get; set; }
        public virtual SalesAgent SalesAgent2 { get; set; }
        public virtual VehicleType VehicleType { get; set; }
        public virtual PalletType PalletType { get; set; }
        public virtual WrappingType WrappingType { get; set; }
        public virtual StrappingType StrappingType { get; set; }
    }
}
