/*
 * Describes a type of iter by code and description. It can optionally be tied to a table through
 * TableId and the Table navigation.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A type of iter, tied to a table.
    /// </summary>
    public class IterType : BaseEntity
    {
        private string _code;
        private string _description;
        /// <summary>
        /// TableId is nullable, so a type need not name a table. The Table navigation is set
        /// separately from this id.
        /// </summary>
        private int? _tableId;

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public int? TableId
        {
            get { return _tableId; }
            set { SetProperty(ref _tableId, value); }
        }

        public virtual Table Table { get; set; }
    }
}
