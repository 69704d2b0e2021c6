using System;

namespace ERP.Database
{
    /// <summary>
    /// A menu of the program.
    /// </summary>
    public class Menu : BaseEntity
    {
        private string _name;

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }
    }
}
