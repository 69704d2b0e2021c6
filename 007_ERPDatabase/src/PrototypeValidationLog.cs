using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class PrototypeValidationLog : BaseEntity
    {
        private DateTime _date;
        private int? _noteId;
        private int _prototypeId;
        private int _status;
        private int _userId;

        public DateTime Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value, nameof(Date)); }
        }

        public int? NoteId
        {
            get { return _noteId; }
            set { SetProperty(ref _noteId, value, nameof(NoteId)); }
        }

        public int PrototypeId
        {
            get { return _prototypeId; }
            set { SetProperty(ref _prototypeId, value, nameof(PrototypeId)); }
        }

        public int Status
        {
            get { return _status; }
            set { SetProperty(ref _status, value, nameof(Status)); }
        }

        public int UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value, nameof(UserId)); }
        }

        public virtual Note Note { get; set; }
    }
}
