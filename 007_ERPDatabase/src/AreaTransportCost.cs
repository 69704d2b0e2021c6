using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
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
            set { SetProperty(ref _areaTransportCostQuantities, value, nameof(AreaTransportCostQuantities)); }
        }

        public int SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value, nameof(SupplierId)); }
        }

        public int TransportAreaId
        {
            get { return _transportAreaId; }
            set { SetProperty(ref _transportAreaId, value, nameof(TransportAreaId)); }
        }

        public int? VehicleTypeId
        {
            get { return _vehicleTypeId; }
            set { SetProperty(ref _vehicleTypeId, value, nameof(VehicleTypeId)); }
        }

        public decimal? CostPerM3
        {
            get { return _costPerM3; }
            set { SetProperty(ref _costPerM3, value, nameof(CostPerM3)); }
        }

        public virtual Supplier Supplier { get; set; }
        public virtual TransportArea TransportArea { get; set; }
        public virtual VehicleType VehicleType { get; set; }
    }
}
