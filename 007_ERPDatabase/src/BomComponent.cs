using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class BomComponent : BaseEntity
    {
        private int? _bomId;
        private int? _bomRoutingId;
        private int? _fatherBomComponentId;
        private int? _productId;
        private int? _bomAlternativeCycleId;
        private int? _originalBomComponentId;

        public int? BomId
        {
            get { return _bomId; }
            set { SetProperty(ref _bomId, value, nameof(BomId)); }
        }

        public int? BomRoutingId
        {
            get { return _bomRoutingId; }
            set { SetProperty(ref _bomRoutingId, value, nameof(BomRoutingId)); }
        }

        public int? FatherBomComponentId
        {
            get { return _fatherBomComponentId; }
            set { SetProperty(ref _fatherBomComponentId, value, nameof(FatherBomComponentId)); }
        }

        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }

        public int? BomAlternativeCycleId
        {
            get { return _bomAlternativeCycleId; }
            set { SetProperty(ref _bomAlternativeCycleId, value, nameof(BomAlternativeCycleId)); }
        }

        public int? OriginalBomComponentId
        {
            get { return _originalBomComponentId; }
            set { SetProperty(ref _originalBomComponentId, value, nameof(OriginalBomComponentId)); }
        }

        public virtual Bom Bom { get; set; }
        public virtual BomRouting BomRouting { get; set; }
        public virtual BomComponent FatherBomComponent { get; set; }
        public virtual Product Product { get; set; }
        public virtual BomAlternativeCycle BomAlternativeCycle { get; set; }
    }
}
