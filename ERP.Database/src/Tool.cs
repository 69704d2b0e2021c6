/*
 * Keeps the stored data of one tool as flat fields: box, sheet, piece and pallet sizes, output
 * counts, packing quantities, dates and foreign-key ids. Each field is exposed through a property
 * whose setter calls BaseEntity's SetProperty. The constructor gives the four child collections
 * empty instances, so a new tool has non-null lists that can be filled at once. Ids and their
 * linked objects are held apart, and nothing in this class keeps them in step. Setting ProductId
 * does not set Product, nor the reverse, so code that changes one must also change the other.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A cutting tool: sizes, outputs, pallet packing, location and status, with its machines and components.
    /// </summary>
    public class Tool : BaseEntity
    {
        /// <summary>
        /// The inner box sizes are nullable decimals, while BoxHeight, BoxLength and BoxWidth below
        /// are whole numbers. Null means no value is stored, which differs from 0.
        /// </summary>
        private decimal? _boxInternalHeight;
        private decimal? _boxInternalLength;
        private decimal? _boxInternalWidth;
        /// <summary>
        /// The packing counts BundlesPerLayer, LayersPerPallet, QuantityPerBundle and
        /// QuantityPerPallet are stored independently. No property derives one from the others, so
        /// changing one leaves the rest as they were.
        /// </summary>
        private int? _bundlesPerLayer;
        private string _code;
        private int? _depositLocationId;
        /// <summary>
        /// This location string sits beside DepositLocationId as a separate value, and changing one
        /// does not update the other.
        /// </summary>
        private string _depositLocationString;
        private string _description1;
        private string _description2;
        private string _description3;
        private int? _fluteDefinitionId;
        private int? _layersPerPallet;
        /// <summary>
        /// M2Conai is kept as a nullable decimal, and null means no figure is stored.
        /// </summary>
        private decimal? _m2Conai;
        /// <summary>
        /// The three output fields are plain ints, so they start at 0 on a new tool and can never
        /// be null. A stored 0 therefore looks the same as a value that was never set.
        /// </summary>
        private int _output;
        private int _output1;
        private int _output2;
        /// <summary>
        /// The overall pallet sizes are nullable ints, so any one of them can be missing while the
        /// others are filled.
        /// </summary>
        private int? _palletOverallHeight;
        private int? _palletOverallLength;
        private int? _palletOverallWidth;
        private int? _palletTypeId;
        /// <summary>
        /// The size pairs are separate nullable ints with the suffix 1 or 2: pieces, gross sheets,
        /// net sheets, trims, and the adjustments below, which also have a 3. No check here ties
        /// net to gross or pieces to sheets.
        /// </summary>
        private int? _pieceSize1;
        private int? _pieceSize2;
        /// <summary>
        /// ProductId is a non-nullable int, so every tool carries a product id, 0 until set. The
        /// Product object below is assigned separately.
        /// </summary>
        private int _productId;
        private int? _quantityPerBundle;
        private int? _quantityPerPallet;
        private int? _sheetGrossSize1;
        private int? _sheetGrossSize2;
        private int? _sheetNetSize1;
        private int? _sheetNetSize2;
        /// <summary>
        /// SystemStatusId is nullable and pairs with the SystemStatus object property, which is set
        /// independently.
        /// </summary>
        private int? _systemStatusId;
        private int? _toolTraceProductId;
        private int? _trim1;
        private int? _trim2;
        private int? _boxHeight;
        private int? _boxLength;
        private int? _boxWidth;
        /// <summary>
        /// Each date field in this class is a nullable DateTime where null means no date is stored.
        /// Nothing orders InternalOkDate, CustomerOkDate, ArrivalDate or OutOfOrderDate against
        /// each other.
        /// </summary>
        private DateTime? _internalOkDate;
        /// <summary>
        /// This flag has three states: true, false, or null when it is not set. Callers must handle
        /// null, because a bool? cannot be used directly as an if condition.
        /// </summary>
        private bool? _isToolOrientationStraight;
        /// <summary>
        /// ToolFamilyId has no matching object property in this class, whereas ToolDetailId pairs
        /// with ToolDetail below.
        /// </summary>
        private int? _toolFamilyId;
        private int? _toolDetailId;
        private int? _adjustmentSize1;
        private int? _adjustmentSize2;
        private int? _adjustmentSize3;
        /// <summary>
        /// This is a nullable count. Null and 0 are different stored values, and nothing here
        /// increments it.
        /// </summary>
        private int? _processedSheets;
        private DateTime? _arrivalDate;
        private DateTime? _customerOkDate;
        private DateTime? _outOfOrderDate;
        /// <summary>
        /// PreviousErpLastUse is a nullable DateTime stored as given.
        /// </summary>
        private DateTime? _previousErpLastUse;

        /// <summary>
        /// Fills every collection property with a new empty ObservableCollection. Without this,
        /// adding machines, components, alternatives or routing materials to a fresh Tool would
        /// throw on null. The setters stay public, so a caller can still replace a collection later
        /// or set it to null.
        /// </summary>
        public Tool()
        {
            ToolComponents = new ObservableCollection<ToolComponent>();
            AlternativeTools = new ObservableCollection<AlternativeTool>();
            ToolMachines = new ObservableCollection<ToolMachine>();
            ToolRoutingMaterials = new ObservableCollection<ToolRoutingMaterial>();
        }

        public decimal? BoxInternalHeight
        {
            get { return _boxInternalHeight; }
            set { SetProperty(ref _boxInternalHeight, value); }
        }

        public decimal? BoxInternalLength
        {
            get { return _boxInternalLength; }
            set { SetProperty(ref _boxInternalLength, value); }
        }

        public decimal? BoxInternalWidth
        {
            get { return _boxInternalWidth; }
            set { SetProperty(ref _boxInternalWidth, value); }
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

        public int? DepositLocationId
        {
            get { return _depositLocationId; }
            set { SetProperty(ref _depositLocationId, value); }
        }

        public string DepositLocationString
        {
            get { return _depositLocationString; }
            set { SetProperty(ref _depositLocationString, value); }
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

        public int? FluteDefinitionId
        {
            get { return _fluteDefinitionId; }
            set { SetProperty(ref _fluteDefinitionId, value); }
        }

        public int? LayersPerPallet
        {
            get { return _layersPerPallet; }
            set { SetProperty(ref _layersPerPallet, value); }
        }

        public decimal? M2Conai
        {
            get { return _m2Conai; }
            set { SetProperty(ref _m2Conai, value); }
        }

        /// <summary>
        /// Output is a non-nullable int. Unlike most sizes here, it has no null state for "not
        /// set".
        /// </summary>
        public int Output
        {
            get { return _output; }
            set { SetProperty(ref _output, value); }
        }

        public int Output1
        {
            get { return _output1; }
            set { SetProperty(ref _output1, value); }
        }

        public int Output2
        {
            get { return _output2; }
            set { SetProperty(ref _output2, value); }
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

        public int? PalletTypeId
        {
            get { return _palletTypeId; }
            set { SetProperty(ref _palletTypeId, value); }
        }

        public int? PieceSize1
        {
            get { return _pieceSize1; }
            set { SetProperty(ref _pieceSize1, value); }
        }

        public int? PieceSize2
        {
            get { return _pieceSize2; }
            set { SetProperty(ref _pieceSize2, value); }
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

        public int? SheetGrossSize1
        {
            get { return _sheetGrossSize1; }
            set { SetProperty(ref _sheetGrossSize1, value); }
        }

        public int? SheetGrossSize2
        {
            get { return _sheetGrossSize2; }
            set { SetProperty(ref _sheetGrossSize2, value); }
        }

        public int? SheetNetSize1
        {
            get { return _sheetNetSize1; }
            set { SetProperty(ref _sheetNetSize1, value); }
        }

        public int? SheetNetSize2
        {
            get { return _sheetNetSize2; }
            set { SetProperty(ref _sheetNetSize2, value); }
        }

        public int? SystemStatusId
        {
            get { return _systemStatusId; }
            set { SetProperty(ref _systemStatusId, value); }
        }


        public int? ToolTraceProductId
        {
            get { return _toolTraceProductId; }
            set { SetProperty(ref _toolTraceProductId, value); }
        }

        public int? Trim1
        {
            get { return _trim1; }
            set { SetProperty(ref _trim1, value); }
        }

        public int? Trim2
        {
            get { return _trim2; }
            set { SetProperty(ref _trim2, value); }
        }

        public int? BoxHeight
        {
            get { return _boxHeight; }
            set { SetProperty(ref _boxHeight, value); }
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

        public DateTime? InternalOkDate
        {
            get { return _internalOkDate; }
            set { SetProperty(ref _internalOkDate, value); }
        }

        public bool? IsToolOrientationStraight
        {
            get { return _isToolOrientationStraight; }
            set { SetProperty(ref _isToolOrientationStraight, value); }
        }

        public int? ToolFamilyId
        {
            get { return _toolFamilyId; }
            set { SetProperty(ref _toolFamilyId, value); }
        }

        public int? ToolDetailId
        {
            get { return _toolDetailId; }
            set { SetProperty(ref _toolDetailId, value); }
        }

        public int? AdjustmentSize1
        {
            get { return _adjustmentSize1; }
            set { SetProperty(ref _adjustmentSize1, value); }
        }

        public int? AdjustmentSize2
        {
            get { return _adjustmentSize2; }
            set { SetProperty(ref _adjustmentSize2, value); }
        }

        public int? AdjustmentSize3
        {
            get { return _adjustmentSize3; }
            set { SetProperty(ref _adjustmentSize3, value); }
        }

        public int? ProcessedSheets
        {
            get { return _processedSheets; }
            set { SetProperty(ref _processedSheets, value); }
        }

        public DateTime? ArrivalDate
        {
            get { return _arrivalDate; }
            set { SetProperty(ref _arrivalDate, value); }
        }

        public DateTime? CustomerOkDate
        {
            get { return _customerOkDate; }
            set { SetProperty(ref _customerOkDate, value); }
        }

        public DateTime? OutOfOrderDate
        {
            get { return _outOfOrderDate; }
            set { SetProperty(ref _outOfOrderDate, value); }
        }

        public DateTime? PreviousErpLastUse
        {
            get { return _previousErpLastUse; }
            set { SetProperty(ref _previousErpLastUse, value); }
        }

        /// <summary>
        /// These object properties are virtual, so a derived type may override them. Each is set
        /// independently of its id field above; for example, assigning Product leaves ProductId
        /// unchanged.
        /// </summary>
        public virtual Product Product { get; set; }
        public virtual SystemStatus SystemStatus { get; set; }
        /// <summary>
        /// ObservableCollection raises CollectionChanged on add, remove and clear. Replacing a
        /// whole collection through its setter does not go through SetProperty.
        /// </summary>
        public virtual ObservableCollection<AlternativeTool> AlternativeTools { get; set; }
        public virtual ObservableCollection<ToolMachine> ToolMachines { get; set; }
        public virtual ObservableCollection<ToolRoutingMaterial> ToolRoutingMaterials { get; set; }
        public virtual ObservableCollection<ToolComponent> ToolComponents { get; set; }
        public virtual ToolDetail ToolDetail { get; set; }
        public virtual FluteDefinition FluteDefinition { get; set; }
    }
}
