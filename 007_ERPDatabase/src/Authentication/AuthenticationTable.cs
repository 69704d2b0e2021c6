using System;

namespace ERP.Database.Authentication
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class AuthenticationTable : BaseEntity, IGenericTable<AuthenticationTableField>
    {
        private string _name;

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, nameof(Name)); }
        }
    }
}
