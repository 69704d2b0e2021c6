/*
 * Describes one permission rule: an access entity and a resource, each given as a table id plus a
 * record id, an optional database operation, a permission type and a priority. All locating ids
 * are int? and start null, so a rule can leave a table, a record or the operation unset. Only
 * PermissionTypeId and Priority are required ints; Priority starts at 0, and nothing in this class
 * orders rules by it.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A permission of an access entity on a resource record or table, for one database operation.
    /// </summary>
    public class Permission : BaseEntity
    {
        private int? _accessEntityTableId;
        private int? _accessEntityTableRecordId;
        private int? _databaseOperationId;
        private int _permissionTypeId;
        private int _priority;
        private int? _resourceTableId;
        private int? _resourceTableRecordId;

        public int? AccessEntityTableId
        {
            get { return _accessEntityTableId; }
            set { SetProperty(ref _accessEntityTableId, value); }
        }

        public int? AccessEntityTableRecordId
        {
            get { return _accessEntityTableRecordId; }
            set { SetProperty(ref _accessEntityTableRecordId, value); }
        }

        public int? DatabaseOperationId
        {
            get { return _databaseOperationId; }
            set { SetProperty(ref _databaseOperationId, value); }
        }

        /// <summary>
        /// Allow or deny: the id of the permission type's combo box item.
        /// </summary>
        public int PermissionTypeId
        {
            get { return _permissionTypeId; }
            set { SetProperty(ref _permissionTypeId, value); }
        }

        /// <summary>
        /// Plain int with no range check, so negative values are accepted.
        /// </summary>
        public int Priority
        {
            get { return _priority; }
            set { SetProperty(ref _priority, value); }
        }

        public int? ResourceTableId
        {
            get { return _resourceTableId; }
            set { SetProperty(ref _resourceTableId, value); }
        }

        public int? ResourceTableRecordId
        {
            get { return _resourceTableRecordId; }
            set { SetProperty(ref _resourceTableRecordId, value); }
        }

        /// <summary>
        /// The only navigation; the tables and records are held as bare ids.
        /// </summary>
        public virtual DatabaseOperation DatabaseOperation { get; set; }
    }
}
