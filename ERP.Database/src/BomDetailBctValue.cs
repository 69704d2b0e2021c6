using System;

namespace ERP.Database
{
    /// <summary>
    /// Links one bill of materials to one calculation parameter and one chosen value of it through
    /// three integer keys, overriding the soft-delete and timestamp members of BaseEntity.
    /// </summary>
    public class BomDetailBctValue : BaseEntity
    {
        /// <summary>
        /// Backing fields start at 0, false and DateTime.MinValue until a setter runs; each setter
        /// writes them only through SetProperty.
        /// </summary>
        private int _id;
        private int _bomId;
        private int _bctCalculationParamId;
        private int _bctCalculationParamValueId;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        public BomDetailBctValue()
        {
            // Goes through the property, so the write passes through SetProperty rather than only
            // relying on the field default.
            IsDeleted = false;
        }
        
        public override int Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }
        public int BomId
        {
            get => _bomId;
            set => SetProperty(ref _bomId, value);
        }
        public int BctCalculationParamId
        {
            get => _bctCalculationParamId;
            set => SetProperty(ref _bctCalculationParamId, value);
        }
        /// <summary>
        /// Holds only the key; nothing here checks that this value belongs to the parameter named
        /// by BctCalculationParamId.
        /// </summary>
        public int BctCalculationParamValueId
        {
            get => _bctCalculationParamValueId;
            set => SetProperty(ref _bctCalculationParamValueId, value);
        }
        public override bool IsDeleted
        {
            get => _isDeleted;
            set => SetProperty(ref _isDeleted, value);
        }
        public override DateTime CreatedAt
        {
            get => _createdAt;
            set => SetProperty(ref _createdAt, value);
        }
        public override DateTime UpdatedAt
        {
            get => _updatedAt;
            set => SetProperty(ref _updatedAt, value);
        }

        // Navigation properties
        public virtual Bom Bom { get; set; }
        /// <summary>
        /// Plain auto-properties kept apart from the integer keys above; assigning one here does
        /// not update the other.
        /// </summary>
        public virtual BctCalculationParam BctCalculationParam { get; set; }
        public virtual BctCalculationParamValue BctCalculationParamValue { get; set; }
    }
}
