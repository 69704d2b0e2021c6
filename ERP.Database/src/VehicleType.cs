/*
 * Describes a vehicle type by code, description and a whole-number volume in cubic metres, and
 * owns a collection of VehicleTypeFluteCapacity entries; scalar setters go through the base
 * class's SetProperty.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A vehicle type with its volume and the sheet area it carries per flute.
    /// </summary>
    public class VehicleType : BaseEntity
    {
        private int _availableM3;
        private string _code;
        private string _description;

        public VehicleType()
        {
            // Starts as an empty ObservableCollection, so entries can be added to a new instance
            // without a null check.
            VehicleTypeFluteCapacities = new ObservableCollection<VehicleTypeFluteCapacity>();
        }

        public int AvailableM3
        {
            get { return _availableM3; }
            set { SetProperty(ref _availableM3, value); }
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public virtual ObservableCollection<VehicleTypeFluteCapacity> VehicleTypeFluteCapacities { get; set; }
    }
}
