using System;
using System.Collections.ObjectModel;

namespace ERP.Database.Authentication
{
    /// <summary>
    /// A company database: its catalog name, key and whether it is a demo.
    /// </summary>
    public class Database : BaseEntity
    {
        private string _catalogName;
        private bool _isDemo;
        private string _key;
        private bool _isDeleted;

        public Database()
        {
            CompanyDatabases = new ObservableCollection<CompanyDatabase>();
        }

        public string CatalogName
        {
            get { return _catalogName; }
            set { SetProperty(ref _catalogName, value); }
        }

        public bool IsDemo
        {
            get { return _isDemo; }
            set { SetProperty(ref _isDemo, value); }
        }

        public string Key
        {
            get { return _key; }
            set { SetProperty(ref _key, value); }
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

        public virtual ObservableCollection<CompanyDatabase> CompanyDatabases { get; set; }
    }
}
