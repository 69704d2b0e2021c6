using System.Collections.Generic;
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Table : BaseEntity, IGenericTable<TableField>
    {
        private string _entityName;
        private string _name;
        private string _description;
        private string _nameResourceKey;
        private int? _deletionModeId;
        private bool _isVirtualized;

        public Table()
        {
            TableFields = new ObservableCollection<TableField>();
        }

        public string EntityName
        {
            get { return _entityName; }
            set { SetProperty(ref _entityName, value, nameof(EntityName)); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, nameof(Name)); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public string NameResourceKey
        {
            get { return _nameResourceKey; }
            set { SetProperty(ref _nameResourceKey, value, nameof(NameResourceKey)); }
        }

        public int? DeletionModeId
        {
            get { return _deletionModeId; }
            set { SetProperty(ref _deletionModeId, value, nameof(DeletionModeId)); }
        }

        public bool IsVirtualized
        {
            get { return _isVirtualized; }
            set { SetProperty(ref _isVirtualized, value, nameof(IsVirtualized)); }
        }

        public virtual ObservableCollection<TableField> TableFields { get; set; }

        IEnumerable<TableField> IGenericTable<TableField>.TableFields => TableFields;
    }
}
