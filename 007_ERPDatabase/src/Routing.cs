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

        public Routing()
        {
            RoutingDetails = new ObservableCollection<RoutingDetail>();
        }

        public string BomsPrefix
        {
            get { return _bomsPrefix; }
            set { SetProperty(ref _bomsPrefix, value, nameof(BomsPrefix)); }
        }

        public virtual ObservableCollection<RoutingDetail> RoutingDetails { get; set; }
    }
}
