/*
 * Records one validation entry for a prototype as a set of ids, a date and an integer status code.
 * Every setter passes its backing field by reference to the inherited SetProperty. Only the
 * optional note has a navigation object; the prototype and the user are kept as bare ids.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A validation step logged on a prototype: status, user, date and note.
    /// </summary>
    public class PrototypeValidationLog : BaseEntity
    {
        private DateTime _date;
        /// <summary>
        /// Nullable, so a log entry can exist with no note; Note is the navigation object for the
        /// same key.
        /// </summary>
        private int? _noteId;
        private int _prototypeId;
        /// <summary>
        /// Plain int, so a new entry reads as status 0 until one is assigned.
        /// </summary>
        private int _status;
        private int _userId;

        public DateTime Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value); }
        }

        public int? NoteId
        {
            get { return _noteId; }
            set { SetProperty(ref _noteId, value); }
        }

        public int PrototypeId
        {
            get { return _prototypeId; }
            set { SetProperty(ref _prototypeId, value); }
        }

        public int Status
        {
            get { return _status; }
            set { SetProperty(ref _status, value); }
        }

        public int UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }

        public virtual Note Note { get; set; }
    }
}
