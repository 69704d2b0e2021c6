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
    }
}
