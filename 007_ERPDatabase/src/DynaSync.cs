using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class DynaSync : BaseEntity
    {
        private string _entityName;
        private int _tableRecordId;
        private int? _tableId;
        private int? _userId;

        public string EntityName
        {
            get { return _entityName; }
            set { SetProperty(ref _entityName, value, nameof(EntityName)); }
        }

        public int TableRecordId
        {
            get { return _tableRecordId; }
            set { SetProperty(ref _tableRecordId, value, nameof(TableRecordId)); }
        }

        public int? TableId
        {
            get { return _tableId; }
            set { SetProperty(ref _tableId, value, nameof(TableId)); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value, nameof(UserId)); }
        }
    }
}
