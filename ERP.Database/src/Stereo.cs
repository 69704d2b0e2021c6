using System;

namespace ERP.Database
{
    /// <summary>
    /// A stereo a transaction row's packing list can name, with its status (1 while it is in work).
    /// </summary>
    public class Stereo : BaseEntity
    {
        #region Properties
        private int _id;
        public override int Id { get { return _id; } set { SetProperty<int>(ref _id, value); } }

        private int _status;
        public int Status { get { return _status; } set { SetProperty<int>(ref _status, value); } }

        private bool _isDeleted;
        public override bool IsDeleted { get { return _isDeleted; } set { SetProperty<bool>(ref _isDeleted, value); } }

        private DateTime _createdAt;
        public override DateTime CreatedAt { get { return _createdAt; } set { SetProperty<DateTime>(ref _createdAt, value); } }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt { get { return _updatedAt; } set { SetProperty<DateTime>(ref _updatedAt, value); } }
        #endregion Properties
    }
}
