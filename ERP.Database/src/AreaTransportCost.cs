/*
 * Entity for a supplier's transport cost in one transport area, optionally for a vehicle type. It
 * has a nullable per-cubic-metre cost and a collection of quantity-based rows.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Transport cost of a supplier per transport area and vehicle type, per cubic metre and by quantity.
    /// </summary>
    public class AreaTransportCost : BaseEntity
    {
        private int _supplierId;
        private int _transportAreaId;
        private int? _vehicleTypeId;
        private decimal? _costPerM3;

        /// <summary>
        /// The quantities collection starts empty rather than null.
        /// </summary>
        public AreaTransportCost()
        {
            AreaTransportCostQuantities = new ObservableCollection<AreaTransportCostQuantity>();
        }

        public int SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value); }
        }

        public int TransportAreaId
        {
            get { return _transportAreaId; }
            set { SetProperty(ref _transportAreaId, value); }
        }

        /// <summary>
        /// Nullable, so a cost can apply without a specific vehicle type.
        /// </summary>
        public int? VehicleTypeId
        {
            get { return _vehicleTypeId; }
            set { SetProperty(ref _vehicleTypeId, value); }
        }

        /// <summary>
        /// Nullable, so a cost row can carry no per-cubic-metre figure and rely on its quantity
        /// rows instead.
        /// </summary>
        public decimal? CostPerM3
        {
            get { return _costPerM3; }
            set { SetProperty(ref _costPerM3, value); }
        }

        public virtual ObservableCollection<AreaTransportCostQuantity> AreaTransportCostQuantities { get; set; }
        public virtual Supplier Supplier { get; set; }
        public virtual TransportArea TransportArea { get; set; }
        public virtual VehicleType VehicleType { get; set; }
    }
}
