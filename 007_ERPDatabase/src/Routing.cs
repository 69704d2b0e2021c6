using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Routing : BaseEntity
    {
        private string _bomsPrefix;
        private string _code;
        private string _description;

        public Routing()
        {
            RoutingDetails = new ObservableCollection<RoutingDetail>();
        }

        public string BomsPrefix
        {
            get { return _bomsPrefix; }
            set { SetProperty(ref _bomsPrefix, value, nameof(BomsPrefix)); }
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, nameof(Code)); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public virtual ObservableCollection<RoutingDetail> RoutingDetails { get; set; }
    }
}
