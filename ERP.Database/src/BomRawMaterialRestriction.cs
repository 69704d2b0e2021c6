/*
 * Holds one row that links a bill of materials to a quality and a supplier, with an optional
 * quality-supplier reference, plus soft-delete and timestamp fields that override BaseEntity
 * members. Every scalar property reads its private field directly and writes through the base
 * class's SetProperty. The navigation properties beside them are plain auto-properties that the
 * class never reads or fills itself.
 */
using System;

// ---------------------------------------------------------------------------------------
// Restrizioni di materie prime sostituite da altre materie prime (moduli accoppiati)
// ---------------------------------------------------------------------------------------
namespace ERP.Database
{
    public class BomRawMaterialRestriction : BaseEntity
    {
        #region Entity fields

        private int _id;
        private int _bomId;
        private int _qualityId;
        private int _supplierId;
        /// <summary>
        /// This is the only nullable key here, so a restriction can be stored without a
        /// QualitySupplier link. BomId, QualityId and SupplierId are plain ints that read 0 until
        /// assigned.
        /// </summary>
        private int? _qualitySupplierId;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        #endregion
        #region Constructor

        
        // Implementazione costruttori base entity
        public BomRawMaterialRestriction()
        {
            // The constructor assigns through the setter instead of relying on the field's default
            // of false, so the initial value also passes through SetProperty.
            IsDeleted = false;
        }

        #endregion

        #region Entity properties

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public int BomId
        {
            get { return _bomId; }
            set { SetProperty(ref _bomId, value); }
        }

        public int QualityId
        {
            get { return _qualityId; }
            set { SetProperty(ref _qualityId, value); }
        }

        public int SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value); }
        }

        public int? QualitySupplierId
        {
            get { return _qualitySupplierId; }
            set { SetProperty(ref _qualitySupplierId, value); }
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

        #endregion
        #region Navigation properties

        public virtual Bom Bom { get; set; }
        public virtual Quality Quality { get; set; }
        public virtual Supplier Supplier { get; set; }
        public virtual QualitySupplier QualitySupplier { get; set; }


        #endregion

    }
}
