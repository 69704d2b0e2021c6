/*
 * Records one routing step of a bill of materials as stored values. These cover the machine and
 * its processing, how many items go in and out, the product groups on each side, and the pallet
 * and bundle layout. They also cover strapping, wrapping, and the overwritten speed, set-up and
 * minimum production times. Every setter stores its value through SetProperty from BaseEntity
 * without touching any other property. The constructor creates the BomComponents and
 * BomRoutingMaterials collections. Navigation properties link to Machine, PalletType, both
 * ProductGroups, MachineProcessing and SubContractorWork.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A routing step of a bill of materials: machine, numbers in and out, product groups and palletizing.
    /// </summary>
    public class BomRouting : BaseEntity
    {
        private int? _bundlesPerLayer;
        private bool _isPalletStrapped;
        private bool _isToolOrientationStraight;
        private bool _isPalletWrapped;
        private int? _layersPerPallet;
        /// <summary>
        /// MachineId is a required int that defaults to zero. The Machine navigation beside it is
        /// set on its own, so the id and the navigation may differ until both are assigned.
        /// </summary>
        private int _machineId;
        /// <summary>
        /// NumberIn and NumberOut default to zero, and no setter checks them against each other or
        /// against zero.
        /// </summary>
        private int _numberIn;
        private int _numberOut;
        private int? _palletNumBundleLength;
        private int? _palletOverallHeight;
        private int? _palletOverallLength;
        private int? _palletOverallWidth;
        private string _palletSchema;
        private int? _palletTypeId;
        /// <summary>
        /// PalletizerCodificationId, InsertModeId and OverwrittenSpeedMeasureUnitId are held as ids
        /// only, with no navigation property declared here.
        /// </summary>
        private int? _palletizerCodificationId;
        /// <summary>
        /// Product groups are stored in two pairs: ProductGroupIdIn and ProductGroupIdOut as
        /// required ints, and ProductGroupInId and ProductGroupOutId as nullable ints. The setters
        /// keep all four apart, so changing one leaves the others as they were. Neither pair is
        /// tied to the ProductGroupIn and ProductGroupOut navigations.
        /// </summary>
        private int _productGroupIdIn;
        private int _productGroupIdOut;
        private int? _productGroupInId;
        private int? _productGroupOutId;
        private int? _quantityPerBundle;
        /// <summary>
        /// Like the other pallet counts, QuantityPerPallet is stored as given rather than derived
        /// from QuantityPerBundle, BundlesPerLayer and LayersPerPallet.
        /// </summary>
        private int? _quantityPerPallet;
        /// <summary>
        /// RoutingSequence and Sequence are separate ints that both start at zero, and the class
        /// orders nothing by either.
        /// </summary>
        private int _routingSequence;
        private int _sequence;
        /// <summary>
        /// StrappingTypeId and WrappingTypeId stay as set whatever IsPalletStrapped and
        /// IsPalletWrapped hold.
        /// </summary>
        private int? _strappingTypeId;
        /// <summary>
        /// UdcPerPallet is stored beside QuantityPerPallet and is not derived from it.
        /// </summary>
        private int? _udcPerPallet;
        private int? _verticalBundlesPerPallet;
        private int? _wrappingTypeId;
        /// <summary>
        /// A plain flag that defaults to false; nothing here lists the tools themselves.
        /// </summary>
        private bool _hasAdditionalTools;
        private int? _insertModeId;
        private int? _machineProcessingId;
        /// <summary>
        /// Non-nullable, so a step never given an OldId reports zero.
        /// </summary>
        private int _oldId;
        private int? _overwrittenSpeedMeasureUnitId;
        private int? _subcontractorWorkId;
        /// <summary>
        /// The three overwritten values are nullable decimals that stay null until set. They and
        /// OverwrittenSpeedMeasureUnitId are stored independently, so setting OverwrittenSpeed does
        /// not set its unit id.
        /// </summary>
        private decimal? _overwrittenMinimumProductionTime;
        private decimal? _overwrittenSetUpTime;
        private decimal? _overwrittenSpeed;

        /// <summary>
        /// Both collections are created here, so adding a component or material to a new step needs
        /// no null check.
        /// </summary>
        public BomRouting()
        {
            BomComponents = new ObservableCollection<BomComponent>();
            BomRoutingMaterials = new ObservableCollection<BomRoutingMaterial>();
        }

        public int? BundlesPerLayer
        {
            get { return _bundlesPerLayer; }
            set { SetProperty(ref _bundlesPerLayer, value); }
        }

        /// <summary>
        /// Whether the step's cutting tool is oriented straight, as the tool gives it.
        /// </summary>
        public bool IsToolOrientationStraight
        {
            get { return _isToolOrientationStraight; }
            set { SetProperty(ref _isToolOrientationStraight, value); }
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

        public int MachineId
        {
            get { return _machineId; }
            set { SetProperty(ref _machineId, value); }
        }

        public int NumberIn
        {
            get { return _numberIn; }
            set { SetProperty(ref _numberIn, value); }
        }

        public int NumberOut
        {
            get { return _numberOut; }
            set { SetProperty(ref _numberOut, value); }
        }

        public int? PalletNumBundleLength
        {
            get { return _palletNumBundleLength; }
            set { SetProperty(ref _palletNumBundleLength, value); }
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

        public int? PalletizerCodificationId
        {
            get { return _palletizerCodificationId; }
            set { SetProperty(ref _palletizerCodificationId, value); }
        }

        public int ProductGroupIdIn
        {
            get { return _productGroupIdIn; }
            set { SetProperty(ref _productGroupIdIn, value); }
        }

        public int ProductGroupIdOut
        {
            get { return _productGroupIdOut; }
            set { SetProperty(ref _productGroupIdOut, value); }
        }

        public int? ProductGroupInId
        {
            get { return _productGroupInId; }
            set { SetProperty(ref _productGroupInId, value); }
        }

        public int? ProductGroupOutId
        {
            get { return _productGroupOutId; }
            set { SetProperty(ref _productGroupOutId, value); }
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

        public int RoutingSequence
        {
            get { return _routingSequence; }
            set { SetProperty(ref _routingSequence, value); }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value); }
        }

        public int? StrappingTypeId
        {
            get { return _strappingTypeId; }
            set { SetProperty(ref _strappingTypeId, value); }
        }

        public int? UdcPerPallet
        {
            get { return _udcPerPallet; }
            set { SetProperty(ref _udcPerPallet, value); }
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

        public bool HasAdditionalTools
        {
            get { return _hasAdditionalTools; }
            set { SetProperty(ref _hasAdditionalTools, value); }
        }

        public int? InsertModeId
        {
            get { return _insertModeId; }
            set { SetProperty(ref _insertModeId, value); }
        }

        public int? MachineProcessingId
        {
            get { return _machineProcessingId; }
            set { SetProperty(ref _machineProcessingId, value); }
        }

        public int OldId
        {
            get { return _oldId; }
            set { SetProperty(ref _oldId, value); }
        }

        public int? OverwrittenSpeedMeasureUnitId
        {
            get { return _overwrittenSpeedMeasureUnitId; }
            set { SetProperty(ref _overwrittenSpeedMeasureUnitId, value); }
        }

        public int? SubcontractorWorkId
        {
            get { return _subcontractorWorkId; }
            set { SetProperty(ref _subcontractorWorkId, value); }
        }

        public decimal? OverwrittenMinimumProductionTime
        {
            get { return _overwrittenMinimumProductionTime; }
            set { SetProperty(ref _overwrittenMinimumProductionTime, value); }
        }

        public decimal? OverwrittenSetUpTime
        {
            get { return _overwrittenSetUpTime; }
            set { SetProperty(ref _overwrittenSetUpTime, value); }
        }

        public decimal? OverwrittenSpeed
        {
            get { return _overwrittenSpeed; }
            set { SetProperty(ref _overwrittenSpeed, value); }
        }

        public virtual Machine Machine { get; set; }
        public virtual PalletType PalletType { get; set; }
        public virtual ProductGroup ProductGroupIn { get; set; }
        public virtual ProductGroup ProductGroupOut { get; set; }
        /// <summary>
        /// BomComponents and BomRoutingMaterials are ObservableCollections, so adding or removing
        /// an item raises CollectionChanged. A setter can still swap either for another collection
        /// or null.
        /// </summary>
        public virtual ObservableCollection<BomComponent> BomComponents { get; set; }
        public virtual ObservableCollection<BomRoutingMaterial> BomRoutingMaterials { get; set; }
        public virtual MachineProcessing MachineProcessing { get; set; }
        public virtual SubcontractorWork SubContractorWork { get; set; }
    }
}
