using System;

namespace ERP.Database.Authentication
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Database : BaseEntity
    {
        private string _catalogName;
        private bool _isDemo;

        public string CatalogName
        {
            get { return _catalogName; }
            set { SetProperty(ref _catalogName, value, nameof(CatalogName)); }
        }

        public bool IsDemo
        {
            get { return _isDemo; }
            set { SetProperty(ref _isDemo, value, nameof(IsDemo)); }
        }
    }
}
