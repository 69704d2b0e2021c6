/*
 * Describes a plant: three name lines, address, the Cap string, a required city, codes, an
 * optional distance, an optional pallet service and an active flag, plus its supplier links.
 * CityId pairs with City and PalletServiceIdComboBoxItemId with its ComboBoxItem, while
 * PalletServiceId itself has no navigation. The constructor starts SupplierPlants empty so links
 * can be added to a new plant.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A plant with its address, city, codes and pallet service.
    /// </summary>
    public class Plant : BaseEntity
    {
        private string _address;
        private string _cap;
        private int _cityId;
        private string _code;
        private decimal? _distance;
        private string _externalCode;
        private string _name1;
        private string _name2;
        private string _name3;
        private int? _palletServiceId;
        private int? _palletServiceIdComboBoxItemId;
        private bool _isActive;

        public Plant()
        {
            SupplierPlants = new ObservableCollection<SupplierPlant>();
        }

        public string Address
        {
            get { return _address; }
            set { SetProperty(ref _address, value); }
        }

        public string Cap
        {
            get { return _cap; }
            set { SetProperty(ref _cap, value); }
        }

        /// <summary>
        /// Required int; a new plant holds 0 until a city is assigned.
        /// </summary>
        public int CityId
        {
            get { return _cityId; }
            set { SetProperty(ref _cityId, value); }
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        /// <summary>
        /// Nullable, so an unknown distance stays null rather than 0.
        /// </summary>
        public decimal? Distance
        {
            get { return _distance; }
            set { SetProperty(ref _distance, value); }
        }

        public string ExternalCode
        {
            get { return _externalCode; }
            set { SetProperty(ref _externalCode, value); }
        }

        public string Name1
        {
            get { return _name1; }
            set { SetProperty(ref _name1, value); }
        }

        public string Name2
        {
            get { return _name2; }
            set { SetProperty(ref _name2, value); }
        }

        public string Name3
        {
            get { return _name3; }
            set { SetProperty(ref _name3, value); }
        }

        public int? PalletServiceId
        {
            get { return _palletServiceId; }
            set { SetProperty(ref _palletServiceId, value); }
        }

        public int? PalletServiceIdComboBoxItemId
        {
            get { return _palletServiceIdComboBoxItemId; }
            set { SetProperty(ref _palletServiceIdComboBoxItemId, value); }
        }

        /// <summary>
        /// Defaults to false, so a new plant is inactive until this is set.
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value); }
        }

        public virtual City City { get; set; }
        public virtual ComboBoxItem PalletServiceIdComboBoxItem { get; set; }
        public virtual ObservableCollection<SupplierPlant> SupplierPlants { get; set; }
    }
}
