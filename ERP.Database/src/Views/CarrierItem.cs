/*
 * Holds one carrier row as flat fields, each read and written unchanged through a matching
 * property with no checks, so any value, null included, is stored as given.
 */
using ERP.Database;

namespace ERP.Database.Views
{
    /// <summary>
    /// Derives from BaseViewItem and overrides its Id with a plain stored value.
    /// </summary>
    public class CarrierItem : BaseViewItem
    {



        /// <summary>
        /// Starts at 0, so a new instance reports Id 0 until it is set.
        /// </summary>
        private int _id = default(int);

        private string _description = default(string);

        private string _trailerSizes = default(string);

        private string _cabSizes = default(string);

        private string _register = default(string);

        private string _licensePlate = default(string);

        private string _phoneNumber = default(string);

        private string _vatNumber = default(string);

        private string _ownerName = default(string);

        private string _address = default(string);

        private string _cap = default(string);

        /// <summary>
        /// Starts false, so a new item counts as inactive until IsActive is set.
        /// </summary>
        private bool _isActive = default(bool);

        /// <summary>
        /// Nullable, so a carrier may have no city; CityName is set independently and is not
        /// derived from this id.
        /// </summary>
        private int? _cityId = default(int?);

        private string _cityName = default(string);

        /// <summary>
        /// Nullable, so a carrier may have no supplier; SupplierName1 is set independently of it.
        /// </summary>
        private int? _supplierId = default(int?);

        private string _supplierName1 = default(string);

        /// <summary>
        /// Not nullable, unlike CityId and SupplierId, so an unset vehicle type reads as 0 rather
        /// than null.
        /// </summary>
        private int _vehicleTypeId = default(int);

        private string _vehicleTypeDescription = default(string);

        /// <summary>
        /// Because this overrides the base Id, code working through a BaseViewItem reference reads
        /// and writes this _id field.
        /// </summary>
        public override int Id { get => _id; set => _id = value; }
        public string Description { get => _description; set => _description = value; }
        public string TrailerSizes { get => _trailerSizes; set => _trailerSizes = value; }
        public string CabSizes { get => _cabSizes; set => _cabSizes = value; }
        public string Register { get => _register; set => _register = value; }
        public string LicensePlate { get => _licensePlate; set => _licensePlate = value; }
        public string PhoneNumber { get => _phoneNumber; set => _phoneNumber = value; }
        public string VatNumber { get => _vatNumber; set => _vatNumber = value; }
        public string OwnerName { get => _ownerName; set => _ownerName = value; }
        public string Address { get => _address; set => _address = value; }
        public string Cap { get => _cap; set => _cap = value; }
        public bool IsActive { get => _isActive; set => _isActive = value; }
        public int? CityId { get => _cityId; set => _cityId = value; }
        public string CityName { get => _cityName; set => _cityName = value; }
        public int? SupplierId { get => _supplierId; set => _supplierId = value; }
        public string SupplierName1 { get => _supplierName1; set => _supplierName1 = value; }
        public int VehicleTypeId { get => _vehicleTypeId; set => _vehicleTypeId = value; }
        public string VehicleTypeDescription { get => _vehicleTypeDescription; set => _vehicleTypeDescription = value; }
    }

}
