/*
 * Links a table to an application functionality through nullable ids and navigation properties,
 * and stores the full name of a user control as text.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// Links a table to the part of the program and screen that handle it.
    /// </summary>
    public class TableApplicationFunctionality : BaseEntity
    {
        private int? _applicationFunctionalityId;
        private int? _tableId;
        /// <summary>
        /// A plain string, and nothing here checks that it names an existing type, so any lookup by
        /// this name must handle a miss.
        /// </summary>
        private string _userControlFullName;

        public int? ApplicationFunctionalityId
        {
            get { return _applicationFunctionalityId; }
            set { SetProperty(ref _applicationFunctionalityId, value); }
        }

        public int? TableId
        {
            get { return _tableId; }
            set { SetProperty(ref _tableId, value); }
        }

        public string UserControlFullName
        {
            get { return _userControlFullName; }
            set { SetProperty(ref _userControlFullName, value); }
        }

        public virtual ApplicationFunctionality ApplicationFunctionality { get; set; }
        public virtual Table Table { get; set; }
    }
}
