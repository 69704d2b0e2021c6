using System;
using System.Collections.ObjectModel;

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
        private string _relationValue;
        private BomMinimumQuantityTypes _type;

        public BomMinimumQuantity()
        {
            ChildrenBomMinimumQuantities = new ObservableCollection<BomMinimumQuantity>();
        }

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

        public string RelationValue
        {
            get { return _relationValue; }
            set { SetProperty(ref _relationValue, value, nameof(RelationValue)); }
        }

        public BomMinimumQuantityTypes Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value, nameof(Type)); }
        }

        public virtual ObservableCollection<BomMinimumQuantity> ChildrenBomMinimumQuantities { get; set; }
        public virtual BomMinimumQuantity FatherBomMinimumQuantity { get; set; }
    }
}
