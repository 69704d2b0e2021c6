/*
 * Holds the minimum margins for one estimate structure detail, optionally narrowed to a business
 * unit and a customer statistical group. They are stored as four percentages and four absolute
 * values labelled A to D, plus a flag saying whether falling below them should block. All members
 * are stored values, and nothing links the percent and the value of the same letter.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// The minimum margin percentages and values, A to D, for a cost line, business unit and customer group.
    /// </summary>
    public class MinimumMargin : BaseEntity
    {
        /// <summary>
        /// Both ids are nullable, so a row can leave the business unit or the customer group unset.
        /// Only EstimateStructureDetailId is required, and it is 0 on a new instance.
        /// </summary>
        private int? _businessUnitId;
        private int? _customerStatisticalGroupId;
        private int _estimateStructureDetailId;
        /// <summary>
        /// The A to D slots are independent decimals, all zero on a new instance. This class
        /// neither orders them nor checks that the percentages stay within 0 to 100.
        /// </summary>
        private decimal _minMarginPercentA;
        private decimal _minMarginPercentB;
        private decimal _minMarginPercentC;
        private decimal _minMarginPercentD;
        private decimal _minMarginValueA;
        private decimal _minMarginValueB;
        private decimal _minMarginValueC;
        private decimal _minMarginValueD;
        private bool _shouldBlock;

        public int? BusinessUnitId
        {
            get { return _businessUnitId; }
            set { SetProperty(ref _businessUnitId, value); }
        }

        public int? CustomerStatisticalGroupId
        {
            get { return _customerStatisticalGroupId; }
            set { SetProperty(ref _customerStatisticalGroupId, value); }
        }

        public int EstimateStructureDetailId
        {
            get { return _estimateStructureDetailId; }
            set { SetProperty(ref _estimateStructureDetailId, value); }
        }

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

        public decimal MinMarginValueA
        {
            get { return _minMarginValueA; }
            set { SetProperty(ref _minMarginValueA, value); }
        }

        public decimal MinMarginValueB
        {
            get { return _minMarginValueB; }
            set { SetProperty(ref _minMarginValueB, value); }
        }

        public decimal MinMarginValueC
        {
            get { return _minMarginValueC; }
            set { SetProperty(ref _minMarginValueC, value); }
        }

        public decimal MinMarginValueD
        {
            get { return _minMarginValueD; }
            set { SetProperty(ref _minMarginValueD, value); }
        }

        /// <summary>
        /// False on a new instance. There is a BusinessUnit reference but none for the customer
        /// group, which is known only by its id.
        /// </summary>
        public bool ShouldBlock
        {
            get { return _shouldBlock; }
            set { SetProperty(ref _shouldBlock, value); }
        }

        public virtual EstimateStructureDetail EstimateStructureDetail { get; set; }
        public virtual BusinessUnit BusinessUnit { get; set; }
    }
}
