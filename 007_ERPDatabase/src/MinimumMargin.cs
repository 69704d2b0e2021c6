using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class MinimumMargin : BaseEntity
    {
        private int? _businessUnitId;
        private int? _customerStatisticalGroupId;
        private int _estimateStructureDetailId;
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
            set { SetProperty(ref _businessUnitId, value, nameof(BusinessUnitId)); }
        }

        public int? CustomerStatisticalGroupId
        {
            get { return _customerStatisticalGroupId; }
            set { SetProperty(ref _customerStatisticalGroupId, value, nameof(CustomerStatisticalGroupId)); }
        }

        public int EstimateStructureDetailId
        {
            get { return _estimateStructureDetailId; }
            set { SetProperty(ref _estimateStructureDetailId, value, nameof(EstimateStructureDetailId)); }
        }

        public decimal MinMarginPercentA
        {
            get { return _minMarginPercentA; }
            set { SetProperty(ref _minMarginPercentA, value, nameof(MinMarginPercentA)); }
        }

        public decimal MinMarginPercentB
        {
            get { return _minMarginPercentB; }
            set { SetProperty(ref _minMarginPercentB, value, nameof(MinMarginPercentB)); }
        }

        public decimal MinMarginPercentC
        {
            get { return _minMarginPercentC; }
            set { SetProperty(ref _minMarginPercentC, value, nameof(MinMarginPercentC)); }
        }

        public decimal MinMarginPercentD
        {
            get { return _minMarginPercentD; }
            set { SetProperty(ref _minMarginPercentD, value, nameof(MinMarginPercentD)); }
        }

        public decimal MinMarginValueA
        {
            get { return _minMarginValueA; }
            set { SetProperty(ref _minMarginValueA, value, nameof(MinMarginValueA)); }
        }

        public decimal MinMarginValueB
        {
            get { return _minMarginValueB; }
            set { SetProperty(ref _minMarginValueB, value, nameof(MinMarginValueB)); }
        }

        public decimal MinMarginValueC
        {
            get { return _minMarginValueC; }
            set { SetProperty(ref _minMarginValueC, value, nameof(MinMarginValueC)); }
        }

        public decimal MinMarginValueD
        {
            get { return _minMarginValueD; }
            set { SetProperty(ref _minMarginValueD, value, nameof(MinMarginValueD)); }
        }

        public bool ShouldBlock
        {
            get { return _shouldBlock; }
            set { SetProperty(ref _shouldBlock, value, nameof(ShouldBlock)); }
        }

        public virtual EstimateStructureDetail EstimateStructureDetail { get; set; }
        public virtual BusinessUnit BusinessUnit { get; set; }
    }
}
