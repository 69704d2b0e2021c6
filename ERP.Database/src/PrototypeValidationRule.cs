using System;

namespace ERP.Database
{
    /// <summary>
    /// A step of a prototype validation: the BOM status it gives and the user who approves it.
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
            set { SetProperty(ref _bomStatusId, value); }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value); }
        }

        public int? PrototypeValidationId
        {
            get { return _prototypeValidationId; }
            set { SetProperty(ref _prototypeValidationId, value); }
        }

        public int UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }
    }
}
