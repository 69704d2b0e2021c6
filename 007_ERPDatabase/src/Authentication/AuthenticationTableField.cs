using System;

namespace ERP.Database.Authentication
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class AuthenticationTableField : BaseEntity, ITableField
    {
        private string _name;
        private string _nameResourceKey;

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
    }
}
