/*
 * Holds one alternative cycle of a bill of materials as an entity whose scalar values are stored
 * through the inherited SetProperty. It carries the key of its owning Bom and an optional routing
 * key, with navigation properties to the Bom, the routing and its components.
 */
using System.Collections.ObjectModel;

namespace ERP.Database
{
    public class BomAlternativeCycle : BaseEntity
    {
        private int _id;
        private string _description;
        private int _bomId;
        private int? _bomRoutingId;

        /// <summary>
        /// Starts BomComponents as an empty collection so a new instance can take components before
        /// any loading; the public setter can still replace it.
        /// </summary>
        public BomAlternativeCycle()
        {
            BomComponents = new ObservableCollection<BomComponent>();
        }

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public int BomId
        {
            get { return _bomId; }
            set { SetProperty(ref _bomId, value); }
        }

        public int? BomRoutingId
        {
            get { return _bomRoutingId; }
            set { SetProperty(ref _bomRoutingId, value, nameof(BomRoutingId)); }
        }

        public virtual Bom Bom { get; set; }
        public virtual ObservableCollection<BomComponent> BomComponents { get; set; }
        public virtual BomRouting BomRouting { get; set; }
    }
}
