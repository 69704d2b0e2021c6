using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class PrototypeValidationRule : BaseEntity
    {
        private int? _bomStatusId;
        private int _sequence;
        private int? _prototypeValidationId;
        private int _userId;

        public int? BomStatusId
        {
            get { return _bomStatusId; }
            set { SetProperty(ref _bomStatusId, value, nameof(BomStatusId)); }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value, nameof(Sequence)); }
        }

        public int? PrototypeValidationId
        {
            get { return _prototypeValidationId; }
            set { SetProperty(ref _prototypeValidationId, value, nameof(PrototypeValidationId)); }
        }

        public int UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value, nameof(UserId)); }
        }
    }
}
