/*
 * Models a pallet type: its code, up to three descriptions, a footprint in Width and Length,
 * optional weight, height, oversize and price estimates, a supplier flag and an optional quality
 * grade. Component products are held in PalletTypeDetails and palletization rules in
 * PalletTypePalletizationRules; the constructor creates both collections empty. Scalar setters
 * forward to the inherited SetProperty, and the nullable columns keep a missing value distinct
 * from zero.
 */
namespace ERP.Database
{
    using System;
    using System.Collections.ObjectModel;

    public class PalletType : BaseEntity
    {
        private int _id;
        private string _code;
        private string _description1;
        private string _description2;
        private string _description3;
        private int _width;
        private int _length;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        private decimal? _palletWeight;
        private int? _maxHeight;
        private int? _palletHeight;
        private int? _oversize1;
        private int? _oversize2;
        private decimal? _estimatePrice;
        private decimal? _estimateRoutingPrice;
        private decimal? _estimateLossPrice;
        private bool _isFromSupplier;
        private int? _palletTypeQualityId;

        public PalletType()
        {
            // New pallet types start as not deleted and not from a supplier; both flags are
            // assigned through their properties.
            IsDeleted = false;
            IsFromSupplier = false;

            // Creating both collections here lets code add details or rules to a new pallet type
            // without a null check, as long as nothing later assigns null to these properties.
            PalletTypeDetails = new ObservableCollection<PalletTypeDetail>();
            PalletTypePalletizationRules = new ObservableCollection<PalletTypePalletizationRule>();
        }

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public string Description1
        {
            get { return _description1; }
            set { SetProperty(ref _description1, value); }
        }

        public string Description2
        {
            get { return _description2; }
            set { SetProperty(ref _description2, value); }
        }

        public string Description3
        {
            get { return _description3; }
            set { SetProperty(ref _description3, value); }
        }

        /// <summary>
        /// Width and Length are required ints, so they read 0 until set, unlike the nullable
        /// measures further down.
        /// </summary>
        public int Width
        {
            get { return _width; }
            set { SetProperty(ref _width, value); }
        }

        public int Length
        {
            get { return _length; }
            set { SetProperty(ref _length, value); }
        }

        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }

        /// <summary>
        /// Weight, heights, oversizes and the three price estimates are all nullable; arithmetic on
        /// them needs a null check or GetValueOrDefault first, because adding null to a decimal?
        /// gives null rather than a number.
        /// </summary>
        public decimal? PalletWeight
        {
            get { return _palletWeight; }
            set { SetProperty(ref _palletWeight, value); }
        }

        public int? MaxHeight
        {
            get { return _maxHeight; }
            set { SetProperty(ref _maxHeight, value); }
        }

        public int? PalletHeight
        {
            get { return _palletHeight; }
            set { SetProperty(ref _palletHeight, value); }
        }

        public int? Oversize1
        {
            get { return _oversize1; }
            set { SetProperty(ref _oversize1, value); }
        }

        public int? Oversize2
        {
            get { return _oversize2; }
            set { SetProperty(ref _oversize2, value); }
        }

        public decimal? EstimatePrice
        {
            get { return _estimatePrice; }
            set { SetProperty(ref _estimatePrice, value); }
        }

        public decimal? EstimateRoutingPrice
        {
            get { return _estimateRoutingPrice; }
            set { SetProperty(ref _estimateRoutingPrice, value); }
        }

        public decimal? EstimateLossPrice
        {
            get { return _estimateLossPrice; }
            set { SetProperty(ref _estimateLossPrice, value); }
        }

        public bool IsFromSupplier
        {
            get { return _isFromSupplier; }
            set { SetProperty(ref _isFromSupplier, value); }
        }

        /// <summary>
        /// PalletTypeQualityId is nullable, so a pallet type may have no quality grade; the
        /// PalletTypeQuality reference below goes with this id.
        /// </summary>
        public int? PalletTypeQualityId
        {
            get { return _palletTypeQualityId; }
            set { SetProperty(ref _palletTypeQualityId, value); }
        }

        // Navigation properties
        public virtual ObservableCollection<PalletTypeDetail> PalletTypeDetails { get; set; }

        /// <summary>
        /// ObservableCollection raises change notifications when items are added or removed, so
        /// views bound to these lists can follow edits.
        /// </summary>
        public virtual ObservableCollection<PalletTypePalletizationRule> PalletTypePalletizationRules { get; set; }

        public virtual PalletTypeQuality PalletTypeQuality { get; set; }
    }
}
