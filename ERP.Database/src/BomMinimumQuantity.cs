/*
 * Models a minimum quantity rule that can sit in a tree. Each instance points up through
 * FatherBomMinimumQuantityId and FatherBomMinimumQuantity, and holds its own children in
 * ChildrenBomMinimumQuantities. Every scalar setter goes through SetProperty from BaseEntity. The
 * constructor creates the children collection before any code adds to it.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A minimum quantity rule of a bill of materials; rules nest into a tree through their parent.
    /// </summary>
    public class BomMinimumQuantity : BaseEntity
    {
        /// <summary>
        /// Nullable, so a new rule starts with no father. Setting it does not add this rule to the
        /// father's ChildrenBomMinimumQuantities, which must be updated separately.
        /// </summary>
        private int? _fatherBomMinimumQuantityId;
        private int _minimumQuantityConditionId;
        private int _minimumQuantityRelationId;
        private int _sequence;
        private decimal? _value;
        private decimal? _valueM2;
        private string _relationValue;
        /// <summary>
        /// An enum field defaults to its zero value, so a rule whose Type is never set carries that
        /// value rather than failing.
        /// </summary>
        private BomMinimumQuantityTypes _type;

        public BomMinimumQuantity()
        {
            // Created here so code can add children to a fresh rule without a null check, though
            // the setter can still replace it.
            ChildrenBomMinimumQuantities = new ObservableCollection<BomMinimumQuantity>();
        }

        public int? FatherBomMinimumQuantityId
        {
            get { return _fatherBomMinimumQuantityId; }
            set { SetProperty(ref _fatherBomMinimumQuantityId, value); }
        }

        public int MinimumQuantityConditionId
        {
            get { return _minimumQuantityConditionId; }
            set { SetProperty(ref _minimumQuantityConditionId, value); }
        }

        public int MinimumQuantityRelationId
        {
            get { return _minimumQuantityRelationId; }
            set { SetProperty(ref _minimumQuantityRelationId, value); }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value); }
        }

        public decimal? Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }
        }

        public decimal? ValueM2
        {
            get { return _valueM2; }
            set { SetProperty(ref _valueM2, value); }
        }

        public string RelationValue
        {
            get { return _relationValue; }
            set { SetProperty(ref _relationValue, value); }
        }

        public BomMinimumQuantityTypes Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value); }
        }

        public virtual ObservableCollection<BomMinimumQuantity> ChildrenBomMinimumQuantities { get; set; }
        public virtual BomMinimumQuantity FatherBomMinimumQuantity { get; set; }
    }
}
