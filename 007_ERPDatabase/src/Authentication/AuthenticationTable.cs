using System;

namespace ERP.Database.Authentication
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class AuthenticationTable : BaseEntity, IGenericTable<AuthenticationTableField>
    {
        private string _entityName;
        private string _name;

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
    }
}
