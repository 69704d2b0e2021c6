using System;

namespace ERP.Database
{
    /// <summary>
    /// One quantity step of an area transport cost: the cost up to a volume in cubic metres.
    /// </summary>
    public class AreaTransportCostQuantity : BaseEntity
    {
        private int? _areaTransportCostId;
        private decimal _cost;
        private decimal _quantityM3;

        public int? AreaTransportCostId
        {
            get { return _areaTransportCostId; }
            set { SetProperty(ref _areaTransportCostId, value); }
        }

        public decimal Cost
        {
            get { return _cost; }
            set { SetProperty(ref _cost, value); }
        }

        public decimal QuantityM3
        {
            get { return _quantityM3; }
            set { SetProperty(ref _quantityM3, value); }
        }

        public virtual AreaTransportCost AreaTransportCost { get; set; }
    }
}
