/*
 * Describes a bill of materials made of several parts for one product and customer: its status,
 * assembly type, packing and pallet data, and references to pallet, strapping and wrapping types.
 * The constructor creates empty assembly and component lists, so parts can be added to a new
 * instance at once. Each type reference has a matching nullable id held as a separate member, and
 * changing one does not change the other within this class.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A bill of materials of several parts: product, customer, packing and its components and assemblies.
    /// </summary>
    public class MultiBom : BaseEntity
    {
        /// <summary>
        /// AssemblyType and BomStatusId are plain ints whose meanings are not defined in this
        /// class, and both start at 0.
        /// </summary>
        private int _assemblyType;
        private int _bomStatusId;
        /// <summary>
        /// The packing counts are nullable, so an unset count is null rather than zero. Nothing
        /// derives one count from another, so QuantityPerPallet is not checked against the others.
        /// For example, 50 per bundle, 4 bundles per layer and 5 layers make 1000, yet a stored 900
        /// is kept as given.
        /// </summary>
        private int? _bundlesPerLayer;
        private string _code;
        /// <summary>
        /// A nullable id with a separate non-null decimal weight, which stays 0 when no id is set.
        /// </summary>
        private int? _conaiId;
        private decimal _conaiWeight;
        private int _customerId;
        /// <summary>
        /// The strapped and wrapped flags are booleans separate from StrappingTypeId and
        /// WrappingTypeId. A pallet can therefore be marked strapped with no strapping type, or the
        /// reverse.
        /// </summary>
        private bool _isPalletStrapped;
        private bool _isPalletWrapped;
        private int? _layersPerPallet;
        /// <summary>
        /// Height is a decimal but length and width are ints, so only height can hold fractions.
        /// All three are 0 on a new instance.
        /// </summary>
        private decimal _palletOverallHeight;
        private int _palletOverallLength;
        private int _palletOverallWidth;
        /// <summary>
        /// Free text, and its format is not parsed anywhere in this class.
        /// </summary>
        private string _palletSchema;
        private int? _palletTypeId;
        private int _productId;
        private int? _quantityPerBundle;
        private int? _quantityPerPallet;
        private int? _strappingTypeId;
        /// <summary>
        /// Optional, and it has no matching reference member.
        /// </summary>
        private int? _userId;
        private int? _verticalBundlesPerPallet;
        private int? _wrappingTypeId;

        public MultiBom()
        {
            MultiBomAssemblies = new ObservableCollection<MultiBomAssembly>();
            MultiBomComponents = new ObservableCollection<MultiBomComponent>();
        }

        public int AssemblyType
        {
            get { return _assemblyType; }
            set { SetProperty(ref _assemblyType, value); }
        }

        public int BomStatusId
        {
            get { return _bomStatusId; }
            set { SetProperty(ref _bomStatusId, value); }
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

        public int? ConaiId
        {
            get { return _conaiId; }
            set { SetProperty(ref _conaiId, value); }
        }

        public decimal ConaiWeight
        {
            get { return _conaiWeight; }
            set { SetProperty(ref _conaiWeight, value); }
        }

        public int CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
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

        public int? LayersPerPallet
        {
            get { return _layersPerPallet; }
            set { SetProperty(ref _layersPerPallet, value); }
        }

        public decimal PalletOverallHeight
        {
            get { return _palletOverallHeight; }
            set { SetProperty(ref _palletOverallHeight, value); }
        }

        public int PalletOverallLength
        {
            get { return _palletOverallLength; }
            set { SetProperty(ref _palletOverallLength, value); }
        }

        public int PalletOverallWidth
        {
            get { return _palletOverallWidth; }
            set { SetProperty(ref _palletOverallWidth, value); }
        }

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

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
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

        public int? StrappingTypeId
        {
            get { return _strappingTypeId; }
            set { SetProperty(ref _strappingTypeId, value); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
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
        /// Observable collections raise change events on add and remove. The public setters also
        /// let callers replace the lists.
        /// </summary>
        public virtual ObservableCollection<MultiBomComponent> MultiBomComponents { get; set; }
        public virtual Customer Customer { get; set; }
        public virtual Product Product { get; set; }
        public virtual ObservableCollection<MultiBomAssembly> MultiBomAssemblies { get; set; }
        public virtual PalletType PalletType { get; set; }
        public virtual StrappingType StrappingType { get; set; }
        public virtual WrappingType WrappingType { get; set; }
    }
}
