using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class RoutingDetailMaterial : BaseEntity
    {
        private decimal? _coverage;
        private int _materialTypeId;
        private int _productId;
        private decimal _quantity;
        private int _routingDetailId;
        private int? _sequence;
        private int _typeId;
        private int? _calculationBasisId;
        private int _density;
        private int? _stereoProductId;

        public decimal? Coverage
        {
            get { return _coverage; }
            set { SetProperty(ref _coverage, value, nameof(Coverage)); }
        }

        public int MaterialTypeId
        {
            get { return _materialTypeId; }
            set { SetProperty(ref _materialTypeId, value, nameof(MaterialTypeId)); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value, nameof(Quantity)); }
        }

        public int RoutingDetailId
        {
            get { return _routingDetailId; }
            set { SetProperty(ref _routingDetailId, value, nameof(RoutingDetailId)); }
        }

        public int? Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value, nameof(Sequence)); }
        }

        public int TypeId
        {
            get { return _typeId; }
            set { SetProperty(ref _typeId, value, nameof(TypeId)); }
        }

        public int? CalculationBasisId
        {
            get { return _calculationBasisId; }
            set { SetProperty(ref _calculationBasisId, value, nameof(CalculationBasisId)); }
        }

        public int Density
        {
            get { return _density; }
            set { SetProperty(ref _density, value, nameof(Density)); }
        }

        public int? StereoProductId
        {
            get { return _stereoProductId; }
            set { SetProperty(ref _stereoProductId, value, nameof(StereoProductId)); }
        }

        public virtual Product Product { get; set; }
    }
}
