/*
 * Holds one row that points at a table record to synchronise; each setter passes its field by ref
 * to the inherited SetProperty. TableRecordId always holds a value, while TableId and UserId are
 * nullable and may stay null.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A record of a table to synchronise, by entity name and user.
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
            set { SetProperty(ref _entityName, value); }
        }

        /// <summary>
        /// A plain int, so it reads 0 until it is assigned.
        /// </summary>
        public int TableRecordId
        {
            get { return _tableRecordId; }
            set { SetProperty(ref _tableRecordId, value); }
        }

        public int? TableId
        {
            get { return _tableId; }
            set { SetProperty(ref _tableId, value); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }
    }
}
