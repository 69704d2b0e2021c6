/*
 * Entity for a supplier's catalog of subcontracted work, valid between an effective date and an
 * expiration date and tied to a measure unit. Scalar properties keep private fields and write
 * through the inherited SetProperty, while the navigation properties are plain auto-properties
 * that match the id fields. Each catalog owns a collection of adjustment entities, which the
 * constructor creates empty so that a new catalog can take adjustments without a null check.
 */
using System;

namespace ERP.Database
{
    public class SubcontractorWorkCatalog : BaseEntity
    {
        /// <summary>
        /// The adjustments collection is an ObservableCollection, so listeners on it hear adds and
        /// removals, but replacing the whole collection through its auto-property setter goes
        /// around SetProperty.
        /// </summary>
        public SubcontractorWorkCatalog()
        {
            IsDeleted = false;
            SubcontractorWorkCatalogAdjustments = new System.Collections.ObjectModel.ObservableCollection<SubcontractorWorkCatalogAdjustment>();
        }

        #region Genera - 0.1
        private int _id;
        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        private DateTime _effectiveDate;
        public DateTime EffectiveDate
        {
            get { return _effectiveDate; }
            set { SetProperty(ref _effectiveDate, value); }
        }

        private DateTime _expirationDate;
        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
            set { SetProperty(ref _expirationDate, value); }
        }

        private int _supplierId;
        public int SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value); }
        }

        /// <summary>
        /// This id is nullable while SupplierId is not: a catalog always names a supplier but may
        /// name no specific work.
        /// </summary>
        private int? _subcontractorWorkId;
        public int? SubcontractorWorkId
        {
            get { return _subcontractorWorkId; }
            set { SetProperty(ref _subcontractorWorkId, value); }
        }

        private bool _isDeleted;
        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        private DateTime _createdAt;
        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }

        private int _measureUnitId;
        public int MeasureUnitId
        {
            get { return _measureUnitId; }
            set { SetProperty(ref _measureUnitId, value); }
        }

        public virtual Supplier Supplier { get; set; }
        public virtual SubcontractorWork SubcontractorWork { get; set; }
        public virtual System.Collections.ObjectModel.ObservableCollection<SubcontractorWorkCatalogAdjustment> SubcontractorWorkCatalogAdjustments { get; set; }
        public virtual MeasureUnit MeasureUnit { get; set; }


        #endregion
    }
}
