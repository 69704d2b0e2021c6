/*
 * Describes a customer packaging project as a flat set of stored values: outer and inner box
 * sizes, bundle and pallet counts, pallet dimensions and type, strapping and wrapping choices,
 * plus its code, type, request date and quote lots text. Every setter passes through SetProperty
 * from BaseEntity, and none of them derives, checks or clears any other property. Related values
 * such as the counts and the pallet size therefore change only when each is set. Versions of the
 * project are kept in BomProjectVersions, which the constructor creates empty.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A packaging project for a customer: box and pallet sizes, packing and its versions.
    /// </summary>
    public class BomProject : BaseEntity
    {
        /// <summary>
        /// The box is held twice: as outer height, length and width, and as internal height, length
        /// and width. The setters store each of the six on its own and never compare inner with
        /// outer.
        /// </summary>
        private int? _boxHeight;
        private int? _boxInternalHeight;
        private int? _boxInternalLength;
        private int? _boxInternalWidth;
        private int? _boxLength;
        private int? _boxWidth;
        private int? _bundlesPerLayer;
        private string _code;
        /// <summary>
        /// Non-nullable, so a new project carries a CustomerId of zero until one is assigned. There
        /// is no customer navigation here to load it through.
        /// </summary>
        private int _customerId;
        private string _description1;
        private int? _destinationCityId;
        /// <summary>
        /// The strapped and wrapped flags are independent of StrappingTypeId and WrappingTypeId, so
        /// switching a flag off leaves its type id as it was.
        /// </summary>
        private bool _isPalletStrapped;
        private bool _isPalletWrapped;
        private bool _isSampleNeeded;
        private int? _layersPerPallet;
        private int? _palletOverallHeight;
        private int? _palletOverallLength;
        private int? _palletOverallWidth;
        private string _palletSchema;
        private int? _palletTypeId;
        private int? _productCategoryId;
        private int? _quantityPerBundle;
        /// <summary>
        /// QuantityPerPallet is stored, not computed from QuantityPerBundle, BundlesPerLayer,
        /// LayersPerPallet or VerticalBundlesPerPallet, so changing any of those leaves it
        /// unchanged.
        /// </summary>
        private int? _quantityPerPallet;
        /// <summary>
        /// Kept as one string that the class neither splits nor validates.
        /// </summary>
        private string _quoteLotsString;
        /// <summary>
        /// A DateTime field starts at DateTime.MinValue, which is what an unsaved project reports
        /// until RequestDate is set.
        /// </summary>
        private DateTime _requestDate;
        private int? _strappingTypeId;
        /// <summary>
        /// TypeId is a plain int with no navigation property here, and it defaults to zero.
        /// </summary>
        private int _typeId;
        private int? _verticalBundlesPerPallet;
        private int? _wrappingTypeId;

        /// <summary>
        /// Creating the collection here lets a new project take versions right away without a null
        /// check.
        /// </summary>
        public BomProject()
        {
            BomProjectVersions = new ObservableCollection<BomProjectVersion>();
        }

        public int? BoxHeight
        {
            get { return _boxHeight; }
            set { SetProperty(ref _boxHeight, value); }
        }

        public int? BoxInternalHeight
        {
            get { return _boxInternalHeight; }
            set { SetProperty(ref _boxInternalHeight, value); }
        }

        public int? BoxInternalLength
        {
            get { return _boxInternalLength; }
            set { SetProperty(ref _boxInternalLength, value); }
        }

        public int? BoxInternalWidth
        {
            get { return _boxInternalWidth; }
            set { SetProperty(ref _boxInternalWidth, value); }
        }

        public int? BoxLength
        {
            get { return _boxLength; }
            set { SetProperty(ref _boxLength, value); }
        }

        public int? BoxWidth
        {
            get { return _boxWidth; }
            set { SetProperty(ref _boxWidth, value); }
        }

        public int? BundlesPerLayer
        {
            get { return _bundlesPerLayer; }
            set { SetProperty(ref _bundlesPerLayer, value); }
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public int CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        public string Description1
        {
            get { return _description1; }
            set { SetProperty(ref _description1, value); }
        }

        public int? DestinationCityId
        {
            get { return _destinationCityId; }
            set { SetProperty(ref _destinationCityId, value); }
        }

        public bool IsPalletStrapped
        {
            get { return _isPalletStrapped; }
            set { SetProperty(ref _isPalletStrapped, value); }
        }

        public bool IsPalletWrapped
        {
            get { return _isPalletWrapped; }
            set { SetProperty(ref _isPalletWrapped, value); }
        }

        public bool IsSampleNeeded
        {
            get { return _isSampleNeeded; }
            set { SetProperty(ref _isSampleNeeded, value); }
        }

        public int? LayersPerPallet
        {
            get { return _layersPerPallet; }
            set { SetProperty(ref _layersPerPallet, value); }
        }

        public int? PalletOverallHeight
        {
            get { return _palletOverallHeight; }
            set { SetProperty(ref _palletOverallHeight, value); }
        }

        public int? PalletOverallLength
        {
            get { return _palletOverallLength; }
            set { SetProperty(ref _palletOverallLength, value); }
        }

        public int? PalletOverallWidth
        {
            get { return _palletOverallWidth; }
            set { SetProperty(ref _palletOverallWidth, value); }
        }

        /// <summary>
        /// PalletSchema is free text stored as given.
        /// </summary>
        public string PalletSchema
        {
            get { return _palletSchema; }
            set { SetProperty(ref _palletSchema, value); }
        }

        public int? PalletTypeId
        {
            get { return _palletTypeId; }
            set { SetProperty(ref _palletTypeId, value); }
        }

        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set { SetProperty(ref _productCategoryId, value); }
        }

        public int? QuantityPerBundle
        {
            get { return _quantityPerBundle; }
            set { SetProperty(ref _quantityPerBundle, value); }
        }

        public int? QuantityPerPallet
        {
            get { return _quantityPerPallet; }
            set { SetProperty(ref _quantityPerPallet, value); }
        }

        public string QuoteLotsString
        {
            get { return _quoteLotsString; }
            set { SetProperty(ref _quoteLotsString, value); }
        }

        public DateTime RequestDate
        {
            get { return _requestDate; }
            set { SetProperty(ref _requestDate, value); }
        }

        public int? StrappingTypeId
        {
            get { return _strappingTypeId; }
            set { SetProperty(ref _strappingTypeId, value); }
        }

        public int TypeId
        {
            get { return _typeId; }
            set { SetProperty(ref _typeId, value); }
        }

        public int? VerticalBundlesPerPallet
        {
            get { return _verticalBundlesPerPallet; }
            set { SetProperty(ref _verticalBundlesPerPallet, value); }
        }

        public int? WrappingTypeId
        {
            get { return _wrappingTypeId; }
            set { SetProperty(ref _wrappingTypeId, value); }
        }

        /// <summary>
        /// As an ObservableCollection it raises CollectionChanged on each add or remove. The class
        /// itself never fills it.
        /// </summary>
        public virtual ObservableCollection<BomProjectVersion> BomProjectVersions { get; set; }
    }
}
