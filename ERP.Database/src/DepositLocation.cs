/*
 * Holds one deposit location as an entity. Each column sits in a private field, and every setter
 * passes that field by ref to the inherited SetProperty, so any change handling lives in
 * BaseEntity. The ids DepositId, LocationTypeIdComboBoxItemId and MachineId sit beside the virtual
 * navigation properties with matching names, which Entity Framework can override in its proxies.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A location in a deposit: code, type, pallet capacity and the machine it feeds.
    /// </summary>
    public class DepositLocation : BaseEntity
    {
        private string _code;
        private int _depositId;
        private string _description;
        private bool _isDriveIn;
        /// <summary>
        /// A plain int, so it always holds a value (0 until assigned), unlike the nullable
        /// LocationTypeIdComboBoxItemId below.
        /// </summary>
        private int _locationTypeId;
        private int? _locationTypeIdComboBoxItemId;
        /// <summary>
        /// Nullable: null means no machine id is recorded for this location.
        /// </summary>
        private int? _machineId;
        /// <summary>
        /// Nullable: null means no capacity is recorded, which is not the same as a capacity of 0.
        /// </summary>
        private int? _palletCapacity;

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public int DepositId
        {
            get { return _depositId; }
            set { SetProperty(ref _depositId, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public bool IsDriveIn
        {
            get { return _isDriveIn; }
            set { SetProperty(ref _isDriveIn, value); }
        }

        public int LocationTypeId
        {
            get { return _locationTypeId; }
            set { SetProperty(ref _locationTypeId, value); }
        }

        public int? LocationTypeIdComboBoxItemId
        {
            get { return _locationTypeIdComboBoxItemId; }
            set { SetProperty(ref _locationTypeIdComboBoxItemId, value); }
        }

        public int? MachineId
        {
            get { return _machineId; }
            set { SetProperty(ref _machineId, value); }
        }

        public int? PalletCapacity
        {
            get { return _palletCapacity; }
            set { SetProperty(ref _palletCapacity, value); }
        }

        public virtual Deposit Deposit { get; set; }
        public virtual ComboBoxItem LocationTypeIdComboBoxItem { get; set; }
        public virtual Machine Machine { get; set; }
    }
}
