using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class AreaTransportCostQuantity : BaseEntity
    {
        private int? _areaTransportCostId;
        private decimal _cost;
        private string _quantityM3;

        public int? AreaTransportCostId
        {
            get { return _areaTransportCostId; }
            set { SetProperty(ref _areaTransportCostId, value, nameof(AreaTransportCostId)); }
        }

        public decimal Cost
        {
            get { return _cost; }
            set { SetProperty(ref _cost, value, nameof(Cost)); }
        }

        public string QuantityM3
        {
            get { return _quantityM3; }
            set { SetProperty(ref _quantityM3, value, nameof(QuantityM3)); }
        }
    }
}
