/*
 * Ties an employee to one cost center, stored as a record key of a table in a database, with each
 * key set through SetProperty so changes are notified.
 */
using System;

namespace ERP.Database.Authentication
{
    /// <summary>
    /// A cost center an employee works on, as a record of a table in a database.
    /// </summary>
    public class EmployeeCostCenter : BaseEntity
    {
        private int? _databaseId;
        private int? _tableId;
        /// <summary>
        /// Unlike the database and table keys, the record key cannot be null.
        /// </summary>
        private int _tableRecordId;
        private int _employeeId;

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

        public int EmployeeId
        {
            get { return _employeeId; }
            set { SetProperty(ref _employeeId, value); }
        }

        /// <summary>
        /// Navigation to the database that DatabaseId names.
        /// </summary>
        public virtual Database Database { get; set; }
    }
}
