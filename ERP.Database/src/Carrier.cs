/*
 * Holds a carrier record: identity and contact details, three trailer and three cab size values,
 * optional links to a city, a supplier and a type, and a required vehicle type id. It also carries
 * navigation objects for those links, plus collections of drivers and address books. Scalar
 * properties store through the inherited SetProperty helper, while the navigation properties are
 * plain auto-properties, so setting them bypasses that helper. The constructor fixes the starting
 * state of a new carrier before any caller fills it in.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    public class Carrier : BaseEntity
    {
        private int _id;
        private string _description;
        private string _vatNumber;
        private string _address;
        private string _cap;
        private int? _cityId;
        private int _trailerSize1;
        private int _trailerSize2;
        private int _trailerSize3;
        private int _cabSize1;
        private int _cabSize2;
        private int _cabSize3;
        private int? _supplierId;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        private string _register;
        private string _licensePlate;
        private string _phoneNumber;
        private int _vehicleTypeId;
        private int? _typeId;
        private string _trailerLicensePlate;
        private string _ownerName;
        private bool _isActive;

        /// <summary>
        /// A new carrier is active and not deleted, and both collections start empty rather than
        /// null, so callers can add drivers or address books at once. ObservableCollection raises
        /// CollectionChanged on each add or remove.
        /// </summary>
        public Carrier()
        {
            IsDeleted = false;
            IsActive = true;
            CarrierDrivers = new ObservableCollection<CarrierDriver>();
            AddressBooks = new ObservableCollection<AddressBook>();
        }

        public override int Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        public string VatNumber
        {
            get => _vatNumber;
            set => SetProperty(ref _vatNumber, value);
        }

        public string Address
        {
            get => _address;
            set => SetProperty(ref _address, value);
        }

        public string Cap
        {
            get => _cap;
            set => SetProperty(ref _cap, value);
        }

        /// <summary>
        /// Null means no city is linked. The City navigation property is a separate object, and no
        /// code here keeps it in step with this id.
        /// </summary>
        public int? CityId
        {
            get => _cityId;
            set => SetProperty(ref _cityId, value);
        }

        /// <summary>
        /// The six size values are plain ints that default to 0, with no range checks, so negative
        /// values are accepted.
        /// </summary>
        public int TrailerSize1
        {
            get => _trailerSize1;
            set => SetProperty(ref _trailerSize1, value);
        }

        public int TrailerSize2
        {
            get => _trailerSize2;
            set => SetProperty(ref _trailerSize2, value);
        }

        public int TrailerSize3
        {
            get => _trailerSize3;
            set => SetProperty(ref _trailerSize3, value);
        }

        public int CabSize1
        {
            get => _cabSize1;
            set => SetProperty(ref _cabSize1, value);
        }

        public int CabSize2
        {
            get => _cabSize2;
            set => SetProperty(ref _cabSize2, value);
        }

        public int CabSize3
        {
            get => _cabSize3;
            set => SetProperty(ref _cabSize3, value);
        }

        /// <summary>
        /// This is nullable like CityId, so a carrier can exist without a supplier.
        /// </summary>
        public int? SupplierId
        {
            get => _supplierId;
            set => SetProperty(ref _supplierId, value);
        }

        public override bool IsDeleted
        {
            get => _isDeleted;
            set => SetProperty(ref _isDeleted, value);
        }

        public override DateTime CreatedAt
        {
            get => _createdAt;
            set => SetProperty(ref _createdAt, value);
        }

        public override DateTime UpdatedAt
        {
            get => _updatedAt;
            set => SetProperty(ref _updatedAt, value);
        }

        public string Register
        {
            get => _register;
            set => SetProperty(ref _register, value);
        }

        public string LicensePlate
        {
            get => _licensePlate;
            set => SetProperty(ref _licensePlate, value);
        }

        public string PhoneNumber
        {
            get => _phoneNumber;
            set => SetProperty(ref _phoneNumber, value);
        }

        /// <summary>
        /// Unlike the other id properties, this one is not nullable: a new carrier holds 0 until a
        /// vehicle type id is assigned.
        /// </summary>
        public int VehicleTypeId
        {
            get => _vehicleTypeId;
            set => SetProperty(ref _vehicleTypeId, value);
        }

        /// <summary>
        /// This is optional. TypeIdComboBoxItem is a separate navigation member and is not derived
        /// from this value here.
        /// </summary>
        public int? TypeId
        {
            get => _typeId;
            set => SetProperty(ref _typeId, value);
        }

        public string TrailerLicensePlate
        {
            get => _trailerLicensePlate;
            set => SetProperty(ref _trailerLicensePlate, value);
        }

        public string OwnerName
        {
            get => _ownerName;
            set => SetProperty(ref _ownerName, value);
        }

        /// <summary>
        /// It starts true from the constructor and is independent of IsDeleted, so a carrier can be
        /// inactive without being deleted, or both at once.
        /// </summary>
        public bool IsActive
        {
            get => _isActive;
            set => SetProperty(ref _isActive, value);
        }

        public virtual Supplier Supplier { get; set; }
        public virtual VehicleType VehicleType { get; set; }
        public virtual City City { get; set; }
        public virtual ComboBoxItem TypeIdComboBoxItem { get; set; }
        /// <summary>
        /// The setters are public, so assigning a new collection replaces the empty one created in
        /// the constructor, and can also set it to null.
        /// </summary>
        public virtual ObservableCollection<CarrierDriver> CarrierDrivers { get; set; }
        public virtual ObservableCollection<AddressBook> AddressBooks { get; set; }
    }
}
