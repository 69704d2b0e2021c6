/*
 * Describes one column of a table: its name, type text and resource key, plus flags for keys,
 * nullability, default value, cascade delete and display. It refers to a table through TableId and
 * Table, can point to another table through ForeignKeyTableId and ForeignKeyTable, and implements
 * IGenericTableField<Table>. Every value is assigned through SetProperty of BaseEntity.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A field of a table: name, type, key and foreign key, and how it is displayed.
    /// </summary>
    public class TableField : BaseEntity, IGenericTableField<Table>
    {
        /// <summary>
        /// Plain int that defaults to 0, so fields never given an index all share index 0.
        /// </summary>
        private int _displayValueIndex;
        private string _entityType;
        /// <summary>
        /// Nullable, and IsForeignKey is a separate flag that nothing here keeps in step with
        /// whether this id is set.
        /// </summary>
        private int? _foreignKeyTableId;
        private string _name;
        private string _nameResourceKey;
        private string _navigationPropertyValue;
        /// <summary>
        /// Plain int, unlike ForeignKeyTableId, so a field always carries a table id, which is 0
        /// until set.
        /// </summary>
        private int _tableId;
        /// <summary>
        /// Type and EntityType are free strings, and nothing here checks them against real types.
        /// </summary>
        private string _type;
        private bool _isDisplayValue;
        private bool _isNullable;
        private bool _isPrimaryKey;
        private bool _isForeignKey;
        private bool _allowsDefaultValue;
        private bool _isRelationDeleteCascade;
        private bool _isVirtualized;

        public int DisplayValueIndex
        {
            get { return _displayValueIndex; }
            set { SetProperty(ref _displayValueIndex, value); }
        }

        public string EntityType
        {
            get { return _entityType; }
            set { SetProperty(ref _entityType, value); }
        }

        public int? ForeignKeyTableId
        {
            get { return _foreignKeyTableId; }
            set { SetProperty(ref _foreignKeyTableId, value); }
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

        public string NavigationPropertyValue
        {
            get { return _navigationPropertyValue; }
            set { SetProperty(ref _navigationPropertyValue, value); }
        }

        public int TableId
        {
            get { return _tableId; }
            set { SetProperty(ref _tableId, value); }
        }

        public string Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value); }
        }

        /// <summary>
        /// These two properties have lower-case names. Reflection lookups by name in .NET are
        /// case-sensitive by default, so code that finds them by name must use this exact casing.
        /// </summary>
        public bool isDisplayValue
        {
            get { return _isDisplayValue; }
            set { SetProperty(ref _isDisplayValue, value); }
        }

        public bool isNullable
        {
            get { return _isNullable; }
            set { SetProperty(ref _isNullable, value); }
        }

        public bool IsPrimaryKey
        {
            get { return _isPrimaryKey; }
            set { SetProperty(ref _isPrimaryKey, value); }
        }

        public bool IsForeignKey
        {
            get { return _isForeignKey; }
            set { SetProperty(ref _isForeignKey, value); }
        }

        public bool AllowsDefaultValue
        {
            get { return _allowsDefaultValue; }
            set { SetProperty(ref _allowsDefaultValue, value); }
        }

        public bool IsRelationDeleteCascade
        {
            get { return _isRelationDeleteCascade; }
            set { SetProperty(ref _isRelationDeleteCascade, value); }
        }

        public bool IsVirtualized
        {
            get { return _isVirtualized; }
            set { SetProperty(ref _isVirtualized, value); }
        }

        /// <summary>
        /// Two navigations of the same type Table, paired by name with ForeignKeyTableId and
        /// TableId, and both are null on a new instance.
        /// </summary>
        public virtual Table ForeignKeyTable { get; set; }
        public virtual Table Table { get; set; }
    }
}
