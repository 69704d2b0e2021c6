using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Lock : BaseEntity
    {
        private int _tableId;
        private int _tableRecordId;
        private int _sessionId;
        private int _pid;

        public int TableId
        {
            get { return _tableId; }
            set { SetProperty(ref _tableId, value, nameof(TableId)); }
        }

        public int TableRecordId
        {
            get { return _tableRecordId; }
            set { SetProperty(ref _tableRecordId, value, nameof(TableRecordId)); }
        }

        public int SessionId
        {
            get { return _sessionId; }
            set { SetProperty(ref _sessionId, value, nameof(SessionId)); }
        }

        public int Pid
        {
            get { return _pid; }
            set { SetProperty(ref _pid, value, nameof(Pid)); }
        }

        public virtual Session Session { get; set; }
        public virtual Table Table { get; set; }
    }
}
