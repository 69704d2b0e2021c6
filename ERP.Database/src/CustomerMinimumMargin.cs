/*
 * Records minimum margin percentages in four bands, A to D, for one customer, tied to one
 * EstimateStructureDetail. It also holds a ShouldBlock flag beside them. Each property writes its
 * private field through the inherited SetProperty, and Customer and EstimateStructureDetail are
 * exposed as virtual navigations.
 */
using System;

namespace ERP.Database
{
    public class CustomerMinimumMargin : BaseEntity
    {
        private int _id;
        private int _customerId;
        private decimal _minMarginPercentA;
        private decimal _minMarginPercentB;
        private decimal _minMarginPercentC;
        private decimal _minMarginPercentD;
        private bool _shouldBlock;
        private int _estimateStructureDetailId;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        /// <summary>
        /// Setting ShouldBlock to false gives the same value as the bool default, but this way the
        /// assignment still passes through SetProperty, like the IsDeleted line.
        /// </summary>
        public CustomerMinimumMargin()
        {
            ShouldBlock = false;
            IsDeleted = false;
        }

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public int CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        /// <summary>
        /// The four percentages are non-nullable decimals, so a band with no value reads as 0 and
        /// cannot be told apart from an explicit 0.
        /// </summary>
        public decimal MinMarginPercentA
        {
            get { return _minMarginPercentA; }
            set { SetProperty(ref _minMarginPercentA, value); }
        }

        public decimal MinMarginPercentB
        {
            get { return _minMarginPercentB; }
            set { SetProperty(ref _minMarginPercentB, value); }
        }

        public decimal MinMarginPercentC
        {
            get { return _minMarginPercentC; }
            set { SetProperty(ref _minMarginPercentC, value); }
        }

        public decimal MinMarginPercentD
        {
            get { return _minMarginPercentD; }
            set { SetProperty(ref _minMarginPercentD, value); }
        }

        /// <summary>
        /// This flag is stored beside the percentages; no code in this class reads it or acts on
        /// it.
        /// </summary>
        public bool ShouldBlock
        {
            get { return _shouldBlock; }
            set { SetProperty(ref _shouldBlock, value); }
        }

        /// <summary>
        /// This id is a non-nullable int, so every row carries a value; it is 0 until one is
        /// assigned.
        /// </summary>
        public int EstimateStructureDetailId
        {
            get { return _estimateStructureDetailId; }
            set { SetProperty(ref _estimateStructureDetailId, value); }
        }

        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }

        public virtual Customer Customer { get; set; }
        public virtual EstimateStructureDetail EstimateStructureDetail { get; set; }
    }

}
