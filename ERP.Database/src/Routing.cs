/*
 * Stores a routing's code, description and bill-of-materials prefix together with the ordered
 * detail steps it owns.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A routing with its steps and the prefix of its bills of materials.
    /// </summary>
    public class Routing : BaseEntity
    {
        /// <summary>
        /// Held as a plain string with no checks on its form in this class.
        /// </summary>
        private string _bomsPrefix;
        private string _code;
        private string _description;

        /// <summary>
        /// Starts RoutingDetails as an empty collection, so callers can add steps to a new routing
        /// without a null check.
        /// </summary>
        public Routing()
        {
            RoutingDetails = new ObservableCollection<RoutingDetail>();
        }

        public string BomsPrefix
        {
            get { return _bomsPrefix; }
            set { SetProperty(ref _bomsPrefix, value); }
        }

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

        public virtual ObservableCollection<RoutingDetail> RoutingDetails { get; set; }
    }
}
