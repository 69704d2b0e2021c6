/*
 * Holds one driver record as an entity derived from BaseEntity: a code, three name lines, address
 * data with an optional city, tax and phone identifiers, an optional document type, a driving
 * licence with an optional expiry, and active and deleted flags. Every scalar property keeps its
 * own private field and routes each write through SetProperty with the property's name, so the
 * change handling sits in the base class. Two ForeignKey attributes tie the City and
 * DocumentTypeIdComboBoxItem navigations to CityId and DocumentTypeId. CarrierDrivers holds the
 * related CarrierDriver entries.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations.Schema;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;

namespace ERP.Database {
    public class Driver : BaseEntity {

        #region Fields

        private int _id;
        private string _code;
        private string _name1;
        private string _name2;
        private string _name3;
        private string _cap;
        private string _address;
        private int? _cityId;
        private string _vatNumber;
        private string _fiscalCode;
        private string _phoneNumber;
        private int? _documentTypeId;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        private string _drivingLicense;
        private DateTime? _drivingLicenseExpiration;
        private bool _isActive;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Sets its defaults through the properties rather than the fields, so they pass through
        /// SetProperty like any later write. A new driver starts not deleted and active, with an
        /// empty CarrierDrivers collection that callers can add to without a null check.
        /// </summary>
        public Driver() {
            IsDeleted = false;
            IsActive = true;
            CarrierDrivers = new ObservableCollection<CarrierDriver>();
        }

        #endregion Constructors

        #region Navigation Properties

        /// <summary>
        /// ForeignKey names CityId as the key for this navigation. Because CityId is int?, a driver
        /// may have no city, and this property then has nothing to point to.
        /// </summary>
        [ForeignKey("CityId")]
        public virtual City City { get; set; }

        /// <summary>
        /// Points at a ComboBoxItem through DocumentTypeId. The property name differs from the key
        /// name, so the attribute is what links the two.
        /// </summary>
        [ForeignKey("DocumentTypeId")]
        public virtual ComboBoxItem DocumentTypeIdComboBoxItem { get; set; }

        #endregion

        #region Properties

        public override int Id {
            get { return _id; }
            set { SetProperty(ref _id, value, "Id"); }
        }

        public string Code {
            get { return _code; }
            set { SetProperty(ref _code, value, "Code"); }
        }

        public string Name1 {
            get { return _name1; }
            set { SetProperty(ref _name1, value, "Name1"); }
        }

        public string Name2 {
            get { return _name2; }
            set { SetProperty(ref _name2, value, "Name2"); }
        }

        public string Name3 {
            get { return _name3; }
            set { SetProperty(ref _name3, value, "Name3"); }
        }

        public string Cap {
            get { return _cap; }
            set { SetProperty(ref _cap, value, "Cap"); }
        }

        public string Address {
            get { return _address; }
            set { SetProperty(ref _address, value, "Address"); }
        }

        public int? CityId {
            get { return _cityId; }
            set { SetProperty(ref _cityId, value, "CityId"); }
        }

        public string VatNumber {
            get { return _vatNumber; }
            set { SetProperty(ref _vatNumber, value, "VatNumber"); }
        }

        public string FiscalCode {
            get { return _fiscalCode; }
            set { SetProperty(ref _fiscalCode, value, "FiscalCode"); }
        }

        public string PhoneNumber {
            get { return _phoneNumber; }
            set { SetProperty(ref _phoneNumber, value, "PhoneNumber"); }
        }

        public int? DocumentTypeId {
            get { return _documentTypeId; }
            set { SetProperty(ref _documentTypeId, value, "DocumentTypeId"); }
        }

        /// <summary>
        /// Overrides the BaseEntity member, as Id, CreatedAt and UpdatedAt do; the constructor sets
        /// it to false explicitly.
        /// </summary>
        public override bool IsDeleted {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value, "IsDeleted"); }
        }

        /// <summary>
        /// CreatedAt and UpdatedAt are non-nullable DateTime, so a driver whose dates were never
        /// assigned reads DateTime.MinValue.
        /// </summary>
        public override DateTime CreatedAt {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value, "CreatedAt"); }
        }

        public override DateTime UpdatedAt {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value, "UpdatedAt"); }
        }

        public string DrivingLicense {
            get { return _drivingLicense; }
            set { SetProperty(ref _drivingLicense, value, "DrivingLicense"); }
        }

        /// <summary>
        /// Nullable, unlike CreatedAt and UpdatedAt, so a licence can be stored with no expiry
        /// date.
        /// </summary>
        public DateTime? DrivingLicenseExpiration {
            get { return _drivingLicenseExpiration; }
            set { SetProperty(ref _drivingLicenseExpiration, value, "DrivingLicenseExpiration"); }
        }

        public bool IsActive {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value, "IsActive"); }
        }
        #endregion Properties

        /// <summary>
        /// Declared outside the Properties region as an auto-property, so replacing the collection
        /// does not go through SetProperty.
        /// </summary>
        public virtual ObservableCollection<CarrierDriver> CarrierDrivers { get; set; }
    }
}
