using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class BomMinimumQuantity : BaseEntity
    {
        private int? _fatherBomMinimumQuantityId;
        private int _minimumQuantityConditionId;
        private int _minimumQuantityRelationId;
        private int _sequence;
        private decimal? _value;
        private decimal? _valueM2;

        public int? FatherBomMinimumQuantityId
        {
            get { return _fatherBomMinimumQuantityId; }
            set { SetProperty(ref _fatherBomMinimumQuantityId, value, nameof(FatherBomMinimumQuantityId)); }
        }

        public int MinimumQuantityConditionId
        {
            get { return _minimumQuantityConditionId; }
            set { SetProperty(ref _minimumQuantityConditionId, value, nameof(MinimumQuantityConditionId)); }
        }

        public int MinimumQuantityRelationId
        {
            get { return _minimumQuantityRelationId; }
            set { SetProperty(ref _minimumQuantityRelationId, value, nameof(MinimumQuantityRelationId)); }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value, nameof(Sequence)); }
        }

        public decimal? Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value, nameof(Value)); }
        }

        public decimal? ValueM2
        {
            get { return _valueM2; }
            set { SetProperty(ref _valueM2, value, nameof(ValueM2)); }
        }
    }
}
