using System;

namespace ERP.Database
{
    /// <summary>
    /// An operation on the database that permissions name.
    /// </summary>
    public class DatabaseOperation : BaseEntity
    {
        private string _name;

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }
    }
}
