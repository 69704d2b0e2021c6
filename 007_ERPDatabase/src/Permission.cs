using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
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
            set { SetProperty(ref _accessEntityTableId, value, nameof(AccessEntityTableId)); }
        }

        public int? AccessEntityTableRecordId
        {
            get { return _accessEntityTableRecordId; }
            set { SetProperty(ref _accessEntityTableRecordId, value, nameof(AccessEntityTableRecordId)); }
        }

        public int? DatabaseOperationId
        {
            get { return _databaseOperationId; }
            set { SetProperty(ref _databaseOperationId, value, nameof(DatabaseOperationId)); }
        }

        /// <summary>
        /// Allow or deny: the id of the permission type's combo box item.
        /// </summary>
        public int PermissionTypeId
        {
            get { return _permissionTypeId; }
            set { SetProperty(ref _permissionTypeId, value, nameof(PermissionTypeId)); }
        }

        public int Priority
        {
            get { return _priority; }
            set { SetProperty(ref _priority, value, nameof(Priority)); }
        }

        public int? ResourceTableId
        {
            get { return _resourceTableId; }
            set { SetProperty(ref _resourceTableId, value, nameof(ResourceTableId)); }
        }

        public int? ResourceTableRecordId
        {
            get { return _resourceTableRecordId; }
            set { SetProperty(ref _resourceTableRecordId, value, nameof(ResourceTableRecordId)); }
        }

        public virtual DatabaseOperation DatabaseOperation { get; set; }
    }
}
