using System;

namespace ERP.Database
{
    /// <summary>
    /// A field whose visibility and editing are granted per user or role.
    /// </summary>
    public class SecureField : BaseEntity
    {
        private string _name;

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }
    }
}
