using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class RebateRow : BaseEntity
    {
        private int _rebateId;
        private decimal? _amount;
        private decimal? _m2Quantity;
        private decimal _percentage;
        private decimal? _quantity;

        public int RebateId
        {
            get { return _rebateId; }
            set { SetProperty(ref _rebateId, value, nameof(RebateId)); }
        }

        public decimal? Amount
        {
            get { return _amount; }
            set { SetProperty(ref _amount, value, nameof(Amount)); }
        }

        public decimal? M2Quantity
        {
            get { return _m2Quantity; }
            set { SetProperty(ref _m2Quantity, value, nameof(M2Quantity)); }
        }

        public decimal Percentage
        {
            get { return _percentage; }
            set { SetProperty(ref _percentage, value, nameof(Percentage)); }
        }

        public decimal? Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value, nameof(Quantity)); }
        }

        public virtual Rebate Rebate { get; set; }
    }
}
