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

        public virtual Supplier Supplier { get; set; }
        public virtual TransportArea TransportArea { get; set; }
    }
}
