using System;

namespace ERP.Database.Authentication
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class AuthenticationTableField : BaseEntity, ITableField
    {
        private int _displayValueIndex;
        private bool _isDisplayValue;
        private string _name;
        private string _nameResourceKey;
        private int _tableId;
        private bool _isPrimaryKey;

        public int DisplayValueIndex
        {
            get { return _displayValueIndex; }
            set { SetProperty(ref _displayValueIndex, value, nameof(DisplayValueIndex)); }
        }

        public bool isDisplayValue
        {
            get { return _isDisplayValue; }
            set { SetProperty(ref _isDisplayValue, value, nameof(isDisplayValue)); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, nameof(Name)); }
        }

        public string NameResourceKey
        {
            get { return _nameResourceKey; }
            set { SetProperty(ref _nameResourceKey, value, nameof(NameResourceKey)); }
        }

        public int TableId
        {
            get { return _tableId; }
            set { SetProperty(ref _tableId, value, nameof(TableId)); }
        }

        public bool IsPrimaryKey
        {
            get { return _isPrimaryKey; }
            set { SetProperty(ref _isPrimaryKey, value, nameof(IsPrimaryKey)); }
        }
    }
}
