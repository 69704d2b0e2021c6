/*
 * Holds one step of a rebate as an entity whose setters all hand the new value to SetProperty from
 * BaseEntity.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// One step of a rebate: quantity or square metres, and the amount or percentage given.
    /// </summary>
    public class RebateRow : BaseEntity
    {
        private int _rebateId;
        private decimal? _amount;
        private decimal? _m2Quantity;
        /// <summary>
        /// Percentage is the only value here that is not nullable, so a new row reads 0 for it,
        /// while Amount, M2Quantity and Quantity read null until set.
        /// </summary>
        private decimal _percentage;
        private decimal? _quantity;

        public int RebateId
        {
            get { return _rebateId; }
            set { SetProperty(ref _rebateId, value); }
        }

        public decimal? Amount
        {
            get { return _amount; }
            set { SetProperty(ref _amount, value); }
        }

        public decimal? M2Quantity
        {
            get { return _m2Quantity; }
            set { SetProperty(ref _m2Quantity, value); }
        }

        public decimal Percentage
        {
            get { return _percentage; }
            set { SetProperty(ref _percentage, value); }
        }

        public decimal? Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        /// <summary>
        /// Navigation to the owning rebate. It is separate from RebateId, and nothing in this class
        /// copies one into the other.
        /// </summary>
        public virtual Rebate Rebate { get; set; }
    }
}
