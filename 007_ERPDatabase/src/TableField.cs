using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class TableField : BaseEntity, ITableField
    {
        private int _displayValueIndex;
        private string _entityType;
        private int _foreignKeyTableId;
        private string _name;
        private string _nameResourceKey;
        private string _navigationPropertyValue;
        private int _tableId;
        private string _type;
        private bool _isDisplayValue;
        private bool _isNullable;

        public int DisplayValueIndex
        {
            get { return _displayValueIndex; }
            set { SetProperty(ref _displayValueIndex, value, nameof(DisplayValueIndex)); }
        }

        public string EntityType
        {
            get { return _entityType; }
            set { SetProperty(ref _entityType, value, nameof(EntityType)); }
        }

        public int ForeignKeyTableId
        {
            get { return _foreignKeyTableId; }
            set { SetProperty(ref _foreignKeyTableId, value, nameof(ForeignKeyTableId)); }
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

        public string NavigationPropertyValue
        {
            get { return _navigationPropertyValue; }
            set { SetProperty(ref _navigationPropertyValue, value, nameof(NavigationPropertyValue)); }
        }

        public int TableId
        {
            get { return _tableId; }
            set { SetProperty(ref _tableId, value, nameof(TableId)); }
        }

        public string Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value, nameof(Type)); }
        }

        public bool isDisplayValue
        {
            get { return _isDisplayValue; }
            set { SetProperty(ref _isDisplayValue, value, nameof(isDisplayValue)); }
        }

        public bool isNullable
        {
            get { return _isNullable; }
            set { SetProperty(ref _isNullable, value, nameof(isNullable)); }
        }

        public virtual Table ForeignKeyTable { get; set; }
        public virtual Table Table { get; set; }
    }
}
