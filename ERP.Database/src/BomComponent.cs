/*
 * Describes one component line of a bill of materials: the bom, routing step, product and
 * alternative cycle it belongs to, an optional parent component that lets lines form a tree, and
 * speed and count figures. All ids are nullable, and each navigation property is set separately
 * from its id.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A component of a bill of materials: product, routing step, parent component and production speed.
    /// </summary>
    public class BomComponent : BaseEntity
    {
        private int? _bomId;
        private int? _bomRoutingId;
        /// <summary>
        /// Self-reference: a top-level component has null here, and a child holds the Id of its
        /// parent component.
        /// </summary>
        private int? _fatherBomComponentId;
        private int? _productId;
        private int? _bomAlternativeCycleId;
        /// <summary>
        /// Id only; no navigation for the original component is declared.
        /// </summary>
        private int? _originalBomComponentId;
        /// <summary>
        /// ProductionSpeed is nullable, so null can mark a missing speed, while
        /// ProductionOrderCount is a plain decimal that starts at 0.
        /// </summary>
        private decimal? _productionSpeed;
        private decimal _productionOrderCount;
        /// <summary>
        /// Starts at 0 like the OldId on Bom.
        /// </summary>
        private int _oldId;

        public int? BomId
        {
            get { return _bomId; }
            set { SetProperty(ref _bomId, value); }
        }

        public int? BomRoutingId
        {
            get { return _bomRoutingId; }
            set { SetProperty(ref _bomRoutingId, value); }
        }

        public int? FatherBomComponentId
        {
            get { return _fatherBomComponentId; }
            set { SetProperty(ref _fatherBomComponentId, value); }
        }

        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public int? BomAlternativeCycleId
        {
            get { return _bomAlternativeCycleId; }
            set { SetProperty(ref _bomAlternativeCycleId, value); }
        }

        public int? OriginalBomComponentId
        {
            get { return _originalBomComponentId; }
            set { SetProperty(ref _originalBomComponentId, value); }
        }

        public decimal? ProductionSpeed
        {
            get { return _productionSpeed; }
            set { SetProperty(ref _productionSpeed, value); }
        }

        public decimal ProductionOrderCount
        {
            get { return _productionOrderCount; }
            set { SetProperty(ref _productionOrderCount, value); }
        }

        /// <summary>
        /// The row a copy was made from, while it is being copied; not a column.
        /// </summary>
        public int OldId
        {
            get { return _oldId; }
            set { SetProperty(ref _oldId, value); }
        }

        public virtual Bom Bom { get; set; }
        public virtual BomRouting BomRouting { get; set; }
        public virtual BomComponent FatherBomComponent { get; set; }
        public virtual Product Product { get; set; }
        public virtual BomAlternativeCycle BomAlternativeCycle { get; set; }
    }
}
