using System;

namespace ERP.Database
{
    /// <summary>
    /// A named part of the program that logs and permissions refer to.
    /// </summary>
    public class ApplicationFunctionality : BaseEntity
    {
        private string _name;

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }
    }
}
