using System;
using System.Collections.ObjectModel;

namespace ERP.Database.Authentication
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Company : BaseEntity
    {
        private string _name;
        private string _code;

        public Company()
        {
            CompanyDatabases = new ObservableCollection<CompanyDatabase>();
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, nameof(Name)); }
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, nameof(Code)); }
        }

        public virtual ObservableCollection<CompanyDatabase> CompanyDatabases { get; set; }
    }
}
