/*
 * Describes one field of a described table: its name and resource key, the owning table's id, a
 * primary-key flag, and a display-value flag with an index. Each setter stores through
 * BaseEntity.SetProperty, and nothing here checks or derives any value.
 */
using System;

namespace ERP.Database.Authentication
{
    /// <summary>
    /// A field of a table known to the sign-in database.
    /// </summary>
    public class AuthenticationTableField : BaseEntity, ITableField
    {
        private int _displayValueIndex;
        private bool _isDisplayValue;
        private string _name;
        private string _nameResourceKey;
        /// <summary>
        /// Non-nullable, so a field always carries a table id, 0 on a new instance until set; no
        /// navigation to the owning table is declared in this class.
        /// </summary>
        private int _tableId;
        private bool _isPrimaryKey;

        public int DisplayValueIndex
        {
            get { return _displayValueIndex; }
            set { SetProperty(ref _displayValueIndex, value); }
        }

        public bool isDisplayValue
        {
            get { return _isDisplayValue; }
            set { SetProperty(ref _isDisplayValue, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public string NameResourceKey
        {
            get { return _nameResourceKey; }
            set { SetProperty(ref _nameResourceKey, value); }
        }

        public int TableId
        {
            get { return _tableId; }
            set { SetProperty(ref _tableId, value); }
        }

        public bool IsPrimaryKey
        {
            get { return _isPrimaryKey; }
            set { SetProperty(ref _isPrimaryKey, value); }
        }
    }
}
