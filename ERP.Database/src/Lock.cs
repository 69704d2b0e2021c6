/*
 * Records that a session holds a lock on one record, named by table id and record id, together
 * with a process id. Every field is a required int.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A lock held by a session on one record of a table.
    /// </summary>
    public class Lock : BaseEntity
    {
        /// <summary>
        /// TableId and TableRecordId together name the locked record. Nothing in this class stops
        /// two locks from holding the same pair.
        /// </summary>
        private int _tableId;
        private int _tableRecordId;
        private int _sessionId;
        private int _pid;

        public int TableId
        {
            get { return _tableId; }
            set { SetProperty(ref _tableId, value); }
        }

        public int TableRecordId
        {
            get { return _tableRecordId; }
            set { SetProperty(ref _tableRecordId, value); }
        }

        public int SessionId
        {
            get { return _sessionId; }
            set { SetProperty(ref _sessionId, value); }
        }

        public int Pid
        {
            get { return _pid; }
            set { SetProperty(ref _pid, value); }
        }

        public virtual Session Session { get; set; }
        public virtual Table Table { get; set; }
    }
}
