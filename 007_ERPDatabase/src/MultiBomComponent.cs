using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class MultiBomComponent : BaseEntity
    {
        private int _bomId;
        private int? _multiBomId;
        private int? _productId;
        private decimal _ratio;
        private bool _shouldProduce;
        private int _jobNumber;
        private MultiBomComponentType _type;

        public int BomId
        {
            get { return _bomId; }
            set { SetProperty(ref _bomId, value, nameof(BomId)); }
        }

        public int? MultiBomId
        {
            get { return _multiBomId; }
            set { SetProperty(ref _multiBomId, value, nameof(MultiBomId)); }
        }

        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }

        public decimal Ratio
        {
            get { return _ratio; }
            set { SetProperty(ref _ratio, value, nameof(Ratio)); }
        }

        public bool ShouldProduce
        {
            get { return _shouldProduce; }
            set { SetProperty(ref _shouldProduce, value, nameof(ShouldProduce)); }
        }

        public int JobNumber
        {
            get { return _jobNumber; }
            set { SetProperty(ref _jobNumber, value, nameof(JobNumber)); }
        }

        public MultiBomComponentType Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value, nameof(Type)); }
        }

        public virtual Bom Bom { get; set; }
        public virtual MultiBom MultiBom { get; set; }
        public virtual Product Product { get; set; }
    }
}
