/*
 * Logs one status change of a bill of materials: which status was set, by which user and at what
 * moment, with soft-delete and timestamp overrides. Scalar properties write through BaseEntity's
 * SetProperty. Only the status has an object reference; the bom and the user are held as bare
 * integer keys.
 */
using System;


// ---------------------------------------------------------------------------------------
// Storico degli Stati della bom
// ---------------------------------------------------------------------------------------
namespace ERP.Database
{
    public class BomStatusHistory : BaseEntity
    {
        #region Entity fields

        private int _id;
        private int _bomDetailBomId;
        private int _bomStatusId;
        private int _userId;
        /// <summary>
        /// TimeStamp is separate from CreatedAt and UpdatedAt, so the recorded moment is kept apart
        /// from the row's own timestamps. An unassigned DateTime reads as DateTime.MinValue.
        /// </summary>
        private DateTime _timeStamp;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        #endregion
        #region Constructor


        public BomStatusHistory()
        {
            // IsDeleted is assigned through the property, so the initial false goes through
            // SetProperty rather than relying only on the field default.
            IsDeleted = false;
        }

        #endregion

        #region Entity properties

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public int BomDetailBomId
        {
            get { return _bomDetailBomId; }
            set { SetProperty(ref _bomDetailBomId, value); }
        }

        public int BomStatusId
        {
            get { return _bomStatusId; }
            set { SetProperty(ref _bomStatusId, value); }
        }

        public int UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }

        public DateTime TimeStamp
        {
            get { return _timeStamp; }
            set { SetProperty(ref _timeStamp, value); }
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

        public virtual BomStatus BomStatus { get; set; }


        #endregion
    }
}
