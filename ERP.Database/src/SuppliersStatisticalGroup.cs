using System;

namespace ERP.Database
{
    /// <summary>
    /// A statistical group of suppliers with its code and description.
    /// </summary>
    public class SuppliersStatisticalGroup : BaseEntity
    {
        private string _code;
        private string _description;

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }
    }
}
