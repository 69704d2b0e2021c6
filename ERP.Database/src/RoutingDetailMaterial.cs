/*
 * Describes one material of a routing step: product, quantity, optional coverage, material and
 * calculation ids, density and an optional second product, each stored through SetProperty.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A material used by a routing step: product, quantity, coverage and type.
    /// </summary>
    public class RoutingDetailMaterial : BaseEntity
    {
        /// <summary>
        /// Nullable, so a material can have no coverage at all, which differs from a coverage of 0.
        /// </summary>
        private decimal? _coverage;
        /// <summary>
        /// MaterialTypeId and TypeId are two distinct required ints, and this class relates neither
        /// to the other.
        /// </summary>
        private int _materialTypeId;
        private int _productId;
        private decimal _quantity;
        /// <summary>
        /// Required int with no navigation back to RoutingDetail.
        /// </summary>
        private int _routingDetailId;
        /// <summary>
        /// Nullable here, unlike the non-nullable Sequence of RoutingDetail.
        /// </summary>
        private int? _sequence;
        private int _typeId;
        private int? _calculationBasisId;
        /// <summary>
        /// Density is an int, so it holds no fractional value and reads 0 until set.
        /// </summary>
        private int _density;
        /// <summary>
        /// StereoProductId is a second, optional product id, and it has no navigation.
        /// </summary>
        private int? _stereoProductId;

        public decimal? Coverage
        {
            get { return _coverage; }
            set { SetProperty(ref _coverage, value); }
        }

        public int MaterialTypeId
        {
            get { return _materialTypeId; }
            set { SetProperty(ref _materialTypeId, value); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        public int RoutingDetailId
        {
            get { return _routingDetailId; }
            set { SetProperty(ref _routingDetailId, value); }
        }

        public int? Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value); }
        }

        public int TypeId
        {
            get { return _typeId; }
            set { SetProperty(ref _typeId, value); }
        }

        public int? CalculationBasisId
        {
            get { return _calculationBasisId; }
            set { SetProperty(ref _calculationBasisId, value); }
        }

        public int Density
        {
            get { return _density; }
            set { SetProperty(ref _density, value); }
        }

        public int? StereoProductId
        {
            get { return _stereoProductId; }
            set { SetProperty(ref _stereoProductId, value); }
        }

        /// <summary>
        /// The only navigation in this class, paired with ProductId.
        /// </summary>
        public virtual Product Product { get; set; }
    }
}
