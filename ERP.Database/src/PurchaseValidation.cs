/*
 * Records that a user validated something at a given moment. It links through three nullable ids
 * to a requirement, a purchase request and a purchase order row, and each id has a matching
 * virtual object property. The class does not require any one of the three to be set, and it does
 * not limit how many are set together. Writes to the scalar fields go through SetProperty from
 * BaseEntity.
 */
using System;

namespace ERP.Database
{
    public class PurchaseValidation : BaseEntity
    {
        /// <summary>
        /// Starts every new validation as not deleted; all three link ids begin null.
        /// </summary>
        public PurchaseValidation()
        {
            IsDeleted = false;
        }

        private int _id;
        public override int Id
        {
            get { return this._id; }
            set { SetProperty(ref this._id, value); }
        }

        private int? _requirementId;
        public int? RequirementId
        {
            get { return this._requirementId; }
            set { SetProperty(ref this._requirementId, value); }
        }

        private int? _purchaseRequestId;
        public int? PurchaseRequestId
        {
            get { return this._purchaseRequestId; }
            set { SetProperty(ref this._purchaseRequestId, value); }
        }

        private int? _purchaseOrderRowId;
        public int? PurchaseOrderRowId
        {
            get { return this._purchaseOrderRowId; }
            set { SetProperty(ref this._purchaseOrderRowId, value); }
        }

        /// <summary>
        /// The validating user is non-nullable with no object property, so it reads as zero until
        /// assigned.
        /// </summary>
        private int _userId;
        public int UserId
        {
            get { return this._userId; }
            set { SetProperty(ref this._userId, value); }
        }

        /// <summary>
        /// Kept apart from CreatedAt and UpdatedAt. The moment of validation is whatever the caller
        /// assigns, and it is not taken from the record's own timestamps.
        /// </summary>
        private DateTime _validationDateTime;
        public DateTime ValidationDateTime
        {
            get { return this._validationDateTime; }
            set { SetProperty(ref this._validationDateTime, value); }
        }

        private bool _isDeleted;
        public override bool IsDeleted
        {
            get { return this._isDeleted; }
            set { SetProperty(ref this._isDeleted, value); }
        }

        private DateTime _createdAt;
        public override DateTime CreatedAt
        {
            get { return this._createdAt; }
            set { SetProperty(ref this._createdAt, value); }
        }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt
        {
            get { return this._updatedAt; }
            set { SetProperty(ref this._updatedAt, value); }
        }

        /// <summary>
        /// Plain auto-properties; assigning one does not change the matching id field above.
        /// </summary>
        public virtual Requirement Requirement { get; set; }
        public virtual PurchaseRequest PurchaseRequest { get; set; }
        public virtual PurchaseOrderRow PurchaseOrderRow { get; set; }
    }
}
