/*
 * Holds a company's name and code, set through SetProperty so changes are notified, and the
 * company's links to its databases.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database.Authentication
{
    /// <summary>
    /// A company that users sign in to, with the databases it holds.
    /// </summary>
    public class Company : BaseEntity
    {
        private string _name;
        private string _code;

        public Company()
        {
            // Starts empty, so links can be added to a new company without a null check.
            CompanyDatabases = new ObservableCollection<CompanyDatabase>();
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public virtual ObservableCollection<CompanyDatabase> CompanyDatabases { get; set; }
    }
}
