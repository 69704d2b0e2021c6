using System;

namespace ERP.Database
{
    /// <summary>
    /// Transport cost of a supplier per transport area and vehicle type, per cubic metre and by quantity.
    /// </summary>
    public class AreaTransportCost : BaseEntity
    {
        private string _areaTransportCostQuantities;
        private int _supplierId;
        private int _transportAreaId;
        private int? _vehicleTypeId;
        private decimal? _costPerM3;

        public string AreaTransportCostQuantities
        {
            get { return _areaTransportCostQuantities; }
            set { SetProperty(ref _areaTransportCostQuantities, value); }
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

        public int? VehicleTypeId
        {
            get { return _vehicleTypeId; }
            set { SetProperty(ref _vehicleTypeId, value); }
        }

        public decimal? CostPerM3
        {
            get { return _costPerM3; }
            set { SetProperty(ref _costPerM3, value); }
        }

        public virtual Supplier Supplier { get; set; }
        public virtual TransportArea TransportArea { get; set; }
        public virtual VehicleType VehicleType { get; set; }
    }
}
