/*
 * Stores the transport cost for one supplier, vehicle type and province combination, with a
 * collection of per-city extensions attached to it. Values live in private fields written through
 * SetProperty from BaseEntity, and the base Id, IsDeleted and timestamp members are overridden.
 */
namespace ERP.Database
{
    using System;
    
    public partial class TransportCost : BaseEntity
    {

        private int _id;
        private int _supplierId;
        private int _vehicleTypeId;
        private int _provinceId;
        /// <summary>
        /// decimal keeps the cost exact for money arithmetic, unlike double, which could introduce
        /// rounding drift.
        /// </summary>
        private decimal _cost;
        private bool _isDeleted;
        private System.DateTime _createdAt;
        private System.DateTime _updatedAt;
    
        public TransportCost()
        {
            IsDeleted = false;
            // The extension collection is created empty here so callers can add items without a
            // null check. An ObservableCollection also raises change notifications when items are
            // added or removed.
            TransportCostExtensions = new System.Collections.ObjectModel.ObservableCollection<TransportCostExtension>();
        }

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public int SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value); }
        }

        public int VehicleTypeId
        {
            get { return _vehicleTypeId; }
            set { SetProperty(ref _vehicleTypeId, value); }
        }

        public int ProvinceId
        {
            get { return _provinceId; }
            set { SetProperty(ref _provinceId, value); }
        }

        public decimal Cost
        {
            get { return _cost; }
            set { SetProperty(ref _cost, value); }
        }

        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        public override System.DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        public override System.DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }

        public virtual VehicleType VehicleType { get; set; }
    
        /// <summary>
        /// Each TransportCostExtension points back to its cost through TransportCostId and its own
        /// TransportCost navigation.
        /// </summary>
        public virtual System.Collections.ObjectModel.ObservableCollection<TransportCostExtension> TransportCostExtensions { get; set; }
    
        public virtual Province Province { get; set; }
    
        public virtual Supplier Supplier { get; set; }

    }
}
