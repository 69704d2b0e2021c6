using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Bank : BaseEntity
    {
        private string _abi;
        private string _cab;
        private string _description;

        public string Abi
        {
            get { return _abi; }
            set { SetProperty(ref _abi, value, nameof(Abi)); }
        }

        public string Cab
        {
            get { return _cab; }
            set { SetProperty(ref _cab, value, nameof(Cab)); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }
    }
}
