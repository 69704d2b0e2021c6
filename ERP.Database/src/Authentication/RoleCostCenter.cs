using System;

namespace ERP.Database.Authentication
{
    /// <summary>
    /// A cost center open to a role, as a record of a table in a database.
    /// </summary>
    public class RoleCostCenter : BaseEntity
    {
        private int? _databaseId;
        private int? _tableId;
        private int _tableRecordId;
        private bool _isDeleted;

        public int? DatabaseId
        {
            get { return _databaseId; }
            set { SetProperty(ref _databaseId, value); }
        }

        public int? TableId
        {
            get { return _tableId; }
            set { SetProperty(ref _tableId, value); }
        }

        public int TableRecordId
        {
            get { return _tableRecordId; }
            set { SetProperty(ref _tableRecordId, value); }
        }

        public bool isDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        /// <summary>
        /// The same deleted flag under the base entity's name; queries name it isDeleted.
        /// </summary>
        public override bool IsDeleted { get => isDeleted; set => isDeleted = value; }

        public virtual Database Database { get; set; }
    }
}
