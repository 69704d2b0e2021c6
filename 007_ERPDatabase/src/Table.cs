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

        public virtual ObservableCollection<TableField> TableFields { get; set; }
    }
}
