/*
 * Holds the technical data of one bill of materials as about eighty settable properties: box,
 * sheet, piece and tool sizes, surface figures, quality, certification and packing references,
 * label, ink and paint data, test values such as Bct, Ect, Cobb and FlatCrush, and bottle data.
 * Nothing here computes one value from another; each setter stores through BaseEntity.SetProperty,
 * so figures such as the M2 fields must be set by the caller. Ids and their navigation properties
 * are separate, and the only collection, the status history, is created empty by the constructor.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// The technical detail of a bill of materials: box sizes, qualities, certifications, labels and packing.
    /// </summary>
    public class BomDetail : BaseEntity
    {
        /// <summary>
        /// Optional id with no navigation property declared in this class; null when unset.
        /// </summary>
        private int? _bomHeadId;
        /// <summary>
        /// Non-nullable, so every detail names a bom, 0 until set; Bom.BomDetailId points back, and
        /// neither class keeps the two in step.
        /// </summary>
        private int _bomId;
        /// <summary>
        /// Required status id, paired with the BomStatus navigation; changing it adds nothing to
        /// BomStatusesHistory, which is a separate collection.
        /// </summary>
        private int _bomStatusId;
        private int? _bottleQuantityId;
        private int? _bottlesSchemaId;
        /// <summary>
        /// Box, internal box, piece, sheet and tool sizes are all plain ints: a new detail has 0 in
        /// each, fractional values cannot be stored, and the setters accept any int without
        /// comparing internal to external sizes.
        /// </summary>
        private int _boxHeight;
        private int _boxInternalHeight;
        private int _boxInternalLength;
        private int _boxInternalWidth;
        private int _boxLength;
        /// <summary>
        /// Two separate ids: the BoxSizePrintingModeIdComboBoxItem navigation pairs with
        /// BoxSizePrintingModeIdComboBoxItemId, not with BoxSizePrintingModeId, so setting one id
        /// leaves the other unchanged.
        /// </summary>
        private int? _boxSizePrintingModeId;
        private int? _boxSizePrintingModeIdComboBoxItemId;
        private int _boxWidth;
        /// <summary>
        /// CertificationId, DeclarationId and FefcoBoxId are optional, each with its own navigation
        /// of the matching type; clearing an id leaves its navigation as it was.
        /// </summary>
        private int? _certificationId;
        /// <summary>
        /// Only ConaiCodificationId has a navigation, ConaiCodification; ConaiId is a bare id.
        /// </summary>
        private int? _conaiCodificationId;
        private int? _conaiId;
        /// <summary>
        /// Plain decimal, 0 on a new detail; unlike many measures below, it cannot be null.
        /// </summary>
        private decimal _conaiWeight;
        private int? _customLabelQuantity;
        private int? _declarationId;
        private int? _fefcoBoxId;
        /// <summary>
        /// GrossM2Unit and the M2 fields are stored values: changing SheetLength or SheetWidth here
        /// leaves M2Sheet as it was, so a caller that edits sizes sets these separately.
        /// </summary>
        private decimal _grossM2Unit;
        /// <summary>
        /// The CQ and first-production flags start false; IsFirstProduction and
        /// IsForcedFirstProduction are independent, and no code here sets one from the other.
        /// </summary>
        private bool _isCqNeeded;
        private bool _isFirstProduction;
        private int? _itemId;
        private decimal _m2Conai;
        private decimal _m2Sheet;
        private decimal _m2Tool;
        private decimal _m2Unit;
        /// <summary>
        /// Starts false; like the other flags, it is a stored value only.
        /// </summary>
        private bool _noTrimRequired;
        /// <summary>
        /// Optional id with no navigation here; null when unset.
        /// </summary>
        private int? _objectTypeId;
        private int _pieceLength;
        private int _pieceWidth;
        /// <summary>
        /// Optional category id, paired with the ProductCategory navigation.
        /// </summary>
        private int? _productCategoryId;
        /// <summary>
        /// ProductionQualityId is required and RequestQualityId optional, yet both navigate to
        /// Quality; PurchaseQualityId navigates to PurchaseQuality instead, and QualityCode is a
        /// free string kept apart from all three.
        /// </summary>
        private int _productionQualityId;
        /// <summary>
        /// Ties the production quality to a product through the ProductionQualityProduct
        /// navigation; null when there is none.
        /// </summary>
        private int? _productionQualityProductId;
        private int? _requestQualityId;
        private int? _purchaseQualityId;
        /// <summary>
        /// Nullable int, so a detail without a roll size holds null, not 0.
        /// </summary>
        private int? _salesRollSize;
        /// <summary>
        /// Non-nullable id with no navigation here, 0 on a new detail.
        /// </summary>
        private int _sheetAvailabilityId;
        private int _sheetLength;
        private int _sheetWidth;
        /// <summary>
        /// Label quantities are nullable ints, so null, meaning not given, differs from 0.
        /// </summary>
        private int? _standardLabelQuantity;
        private int _toolLength;
        private int _toolWidth;
        /// <summary>
        /// VatId pairs with the Vat navigation; ProductStatusId, declared next, has none.
        /// </summary>
        private int? _vatId;
        private int? _productStatusId;
        /// <summary>
        /// Non-nullable, so a new detail starts with a minimum of 0 until set.
        /// </summary>
        private decimal _minimumProductionOrderQuantity;
        private int? _businessUnitId;
        /// <summary>
        /// Free strings, null on a new detail; no length or format is checked.
        /// </summary>
        private string _customLabelType;
        /// <summary>
        /// Cutter and stereo budget quantities and purchase costs are nullable decimals, so null
        /// marks a missing figure apart from a cost of 0.
        /// </summary>
        private decimal? _cutterBudgetQuantity;
        private decimal? _cutterPurchaseCost;
        /// <summary>
        /// DestinationId pairs with the Destination navigation; FinishingId and SupplierId are bare
        /// ids, and FinishingId, being a plain int, is 0 until set.
        /// </summary>
        private int? _destinationId;
        private int _finishingId;
        /// <summary>
        /// Plain int count, 0 on a new detail; any int is accepted.
        /// </summary>
        private int _gluePoints;
        /// <summary>
        /// InkCoverage is a plain decimal starting at 0, while PaintCoverage, M2Ink and M2Paint are
        /// nullable; InksNumber and PaintsNumber are nullable ints.
        /// </summary>
        private decimal _inkCoverage;
        private int? _inksNumber;
        private bool _isForcedFirstProduction;
        private int? _paintsNumber;
        private string _qualityCode;
        private string _standardLabelType;
        private int? _supplierId;
        /// <summary>
        /// Bct, its multiplier and BctStacksPerPallet are nullable and independent; nothing here
        /// multiplies one by another, so a stored Bct does not follow changes to BctMultiplier.
        /// </summary>
        private decimal? _bct;
        private decimal? _bctMultiplier;
        /// <summary>
        /// Cobb, Ect and FlatCrush are nullable, so a detail without these values holds null
        /// instead of 0.
        /// </summary>
        private decimal? _cobb;
        /// <summary>
        /// Plain decimal, 0 on a new detail.
        /// </summary>
        private decimal _contentWeightKg;
        private decimal? _ect;
        private decimal? _flatCrush;
        private decimal? _m2Ink;
        private decimal? _m2Paint;
        private decimal? _paintCoverage;
        /// <summary>
        /// Nullable cost, so null is kept apart from a cost of 0; no code here fills it in.
        /// </summary>
        private decimal? _productionCostPerUnit;
        /// <summary>
        /// Nullable, with no range check in the setter, so any decimal, including a negative one or
        /// one above 100, is stored as given.
        /// </summary>
        private decimal? _recicledPercent;
        private decimal? _stereoBudgetQuantity;
        private decimal? _stereoPurchaseCost;
        private int? _bctStacksPerPallet;
        /// <summary>
        /// The bottle measures and BottlesPerBox are nullable and stored as given; BottleQuantityId
        /// and BottlesSchemaId above are bare ids with no navigation.
        /// </summary>
        private decimal? _bottleBottomDiameter;
        private decimal? _bottleHeight;
        private decimal? _bottleNeckDiameter;
        private int? _bottlesPerBox;
        /// <summary>
        /// Nullable id with no navigation here, like ItemId, ObjectTypeId and BusinessUnitId.
        /// </summary>
        private int? _productLineId;

        public BomDetail()
        {
            // Fully qualified because this file imports only System; creating the history here
            // means a new detail never starts with a null collection.
            BomStatusesHistory = new System.Collections.ObjectModel.ObservableCollection<BomStatusHistory>();
        }

        public int? BomHeadId
        {
            get { return _bomHeadId; }
            set { SetProperty(ref _bomHeadId, value); }
        }

        public int BomId
        {
            get { return _bomId; }
            set { SetProperty(ref _bomId, value); }
        }

        public int BomStatusId
        {
            get { return _bomStatusId; }
            set { SetProperty(ref _bomStatusId, value); }
        }

        public int? BottleQuantityId
        {
            get { return _bottleQuantityId; }
            set { SetProperty(ref _bottleQuantityId, value); }
        }

        public int? BottlesSchemaId
        {
            get { return _bottlesSchemaId; }
            set { SetProperty(ref _bottlesSchemaId, value); }
        }

        public int BoxHeight
        {
            get { return _boxHeight; }
            set { SetProperty(ref _boxHeight, value); }
        }

        public int BoxInternalHeight
        {
            get { return _boxInternalHeight; }
            set { SetProperty(ref _boxInternalHeight, value); }
        }

        public int BoxInternalLength
        {
            get { return _boxInternalLength; }
            set { SetProperty(ref _boxInternalLength, value); }
        }

        public int BoxInternalWidth
        {
            get { return _boxInternalWidth; }
            set { SetProperty(ref _boxInternalWidth, value); }
        }

        public int BoxLength
        {
            get { return _boxLength; }
            set { SetProperty(ref _boxLength, value); }
        }

        public int? BoxSizePrintingModeId
        {
            get { return _boxSizePrintingModeId; }
            set { SetProperty(ref _boxSizePrintingModeId, value); }
        }

        public int? BoxSizePrintingModeIdComboBoxItemId
        {
            get { return _boxSizePrintingModeIdComboBoxItemId; }
            set { SetProperty(ref _boxSizePrintingModeIdComboBoxItemId, value); }
        }

        public int BoxWidth
        {
            get { return _boxWidth; }
            set { SetProperty(ref _boxWidth, value); }
        }

        public int? CertificationId
        {
            get { return _certificationId; }
            set { SetProperty(ref _certificationId, value); }
        }

        public int? ConaiCodificationId
        {
            get { return _conaiCodificationId; }
            set { SetProperty(ref _conaiCodificationId, value); }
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

        public int? CustomLabelQuantity
        {
            get { return _customLabelQuantity; }
            set { SetProperty(ref _customLabelQuantity, value); }
        }

        public int? DeclarationId
        {
            get { return _declarationId; }
            set { SetProperty(ref _declarationId, value); }
        }

        public int? FefcoBoxId
        {
            get { return _fefcoBoxId; }
            set { SetProperty(ref _fefcoBoxId, value); }
        }

        public decimal GrossM2Unit
        {
            get { return _grossM2Unit; }
            set { SetProperty(ref _grossM2Unit, value); }
        }

        public bool IsCqNeeded
        {
            get { return _isCqNeeded; }
            set { SetProperty(ref _isCqNeeded, value); }
        }

        public bool IsFirstProduction
        {
            get { return _isFirstProduction; }
            set { SetProperty(ref _isFirstProduction, value); }
        }

        public int? ItemId
        {
            get { return _itemId; }
            set { SetProperty(ref _itemId, value); }
        }

        public decimal M2Conai
        {
            get { return _m2Conai; }
            set { SetProperty(ref _m2Conai, value); }
        }

        public decimal M2Sheet
        {
            get { return _m2Sheet; }
            set { SetProperty(ref _m2Sheet, value); }
        }

        public decimal M2Tool
        {
            get { return _m2Tool; }
            set { SetProperty(ref _m2Tool, value); }
        }

        public decimal M2Unit
        {
            get { return _m2Unit; }
            set { SetProperty(ref _m2Unit, value); }
        }

        public bool NoTrimRequired
        {
            get { return _noTrimRequired; }
            set { SetProperty(ref _noTrimRequired, value); }
        }

        public int? ObjectTypeId
        {
            get { return _objectTypeId; }
            set { SetProperty(ref _objectTypeId, value); }
        }

        public int PieceLength
        {
            get { return _pieceLength; }
            set { SetProperty(ref _pieceLength, value); }
        }

        public int PieceWidth
        {
            get { return _pieceWidth; }
            set { SetProperty(ref _pieceWidth, value); }
        }

        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set { SetProperty(ref _productCategoryId, value); }
        }

        public int ProductionQualityId
        {
            get { return _productionQualityId; }
            set { SetProperty(ref _productionQualityId, value); }
        }

        public int? ProductionQualityProductId
        {
            get { return _productionQualityProductId; }
            set { SetProperty(ref _productionQualityProductId, value); }
        }

        public int? RequestQualityId
        {
            get { return _requestQualityId; }
            set { SetProperty(ref _requestQualityId, value); }
        }

        public int? PurchaseQualityId
        {
            get { return _purchaseQualityId; }
            set { SetProperty(ref _purchaseQualityId, value); }
        }

        public int? SalesRollSize
        {
            get { return _salesRollSize; }
            set { SetProperty(ref _salesRollSize, value); }
        }

        public int SheetAvailabilityId
        {
            get { return _sheetAvailabilityId; }
            set { SetProperty(ref _sheetAvailabilityId, value); }
        }

        public int SheetLength
        {
            get { return _sheetLength; }
            set { SetProperty(ref _sheetLength, value); }
        }

        public int SheetWidth
        {
            get { return _sheetWidth; }
            set { SetProperty(ref _sheetWidth, value); }
        }

        public int? StandardLabelQuantity
        {
            get { return _standardLabelQuantity; }
            set { SetProperty(ref _standardLabelQuantity, value); }
        }

        public int ToolLength
        {
            get { return _toolLength; }
            set { SetProperty(ref _toolLength, value); }
        }

        public int ToolWidth
        {
            get { return _toolWidth; }
            set { SetProperty(ref _toolWidth, value); }
        }

        public int? VatId
        {
            get { return _vatId; }
            set { SetProperty(ref _vatId, value); }
        }

        public int? ProductStatusId
        {
            get { return _productStatusId; }
            set { SetProperty(ref _productStatusId, value); }
        }

        public decimal MinimumProductionOrderQuantity
        {
            get { return _minimumProductionOrderQuantity; }
            set { SetProperty(ref _minimumProductionOrderQuantity, value); }
        }

        public int? BusinessUnitId
        {
            get { return _businessUnitId; }
            set { SetProperty(ref _businessUnitId, value); }
        }

        public string CustomLabelType
        {
            get { return _customLabelType; }
            set { SetProperty(ref _customLabelType, value); }
        }

        public decimal? CutterBudgetQuantity
        {
            get { return _cutterBudgetQuantity; }
            set { SetProperty(ref _cutterBudgetQuantity, value); }
        }

        public decimal? CutterPurchaseCost
        {
            get { return _cutterPurchaseCost; }
            set { SetProperty(ref _cutterPurchaseCost, value); }
        }

        public int? DestinationId
        {
            get { return _destinationId; }
            set { SetProperty(ref _destinationId, value); }
        }

        public int FinishingId
        {
            get { return _finishingId; }
            set { SetProperty(ref _finishingId, value); }
        }

        public int GluePoints
        {
            get { return _gluePoints; }
            set { SetProperty(ref _gluePoints, value); }
        }

        public decimal InkCoverage
        {
            get { return _inkCoverage; }
            set { SetProperty(ref _inkCoverage, value); }
        }

        public int? InksNumber
        {
            get { return _inksNumber; }
            set { SetProperty(ref _inksNumber, value); }
        }

        public bool IsForcedFirstProduction
        {
            get { return _isForcedFirstProduction; }
            set { SetProperty(ref _isForcedFirstProduction, value); }
        }

        public int? PaintsNumber
        {
            get { return _paintsNumber; }
            set { SetProperty(ref _paintsNumber, value); }
        }

        public string QualityCode
        {
            get { return _qualityCode; }
            set { SetProperty(ref _qualityCode, value); }
        }

        public string StandardLabelType
        {
            get { return _standardLabelType; }
            set { SetProperty(ref _standardLabelType, value); }
        }

        public int? SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value); }
        }

        public decimal? Bct
        {
            get { return _bct; }
            set { SetProperty(ref _bct, value); }
        }

        public decimal? BctMultiplier
        {
            get { return _bctMultiplier; }
            set { SetProperty(ref _bctMultiplier, value); }
        }

        public decimal? Cobb
        {
            get { return _cobb; }
            set { SetProperty(ref _cobb, value); }
        }

        public decimal ContentWeightKg
        {
            get { return _contentWeightKg; }
            set { SetProperty(ref _contentWeightKg, value); }
        }

        public decimal? Ect
        {
            get { return _ect; }
            set { SetProperty(ref _ect, value); }
        }

        public decimal? FlatCrush
        {
            get { return _flatCrush; }
            set { SetProperty(ref _flatCrush, value); }
        }

        public decimal? M2Ink
        {
            get { return _m2Ink; }
            set { SetProperty(ref _m2Ink, value); }
        }

        public decimal? M2Paint
        {
            get { return _m2Paint; }
            set { SetProperty(ref _m2Paint, value); }
        }

        public decimal? PaintCoverage
        {
            get { return _paintCoverage; }
            set { SetProperty(ref _paintCoverage, value); }
        }

        public decimal? ProductionCostPerUnit
        {
            get { return _productionCostPerUnit; }
            set { SetProperty(ref _productionCostPerUnit, value); }
        }

        public decimal? RecicledPercent
        {
            get { return _recicledPercent; }
            set { SetProperty(ref _recicledPercent, value); }
        }

        public decimal? StereoBudgetQuantity
        {
            get { return _stereoBudgetQuantity; }
            set { SetProperty(ref _stereoBudgetQuantity, value); }
        }

        public decimal? StereoPurchaseCost
        {
            get { return _stereoPurchaseCost; }
            set { SetProperty(ref _stereoPurchaseCost, value); }
        }

        public int? BctStacksPerPallet
        {
            get { return _bctStacksPerPallet; }
            set { SetProperty(ref _bctStacksPerPallet, value); }
        }

        public decimal? BottleBottomDiameter
        {
            get { return _bottleBottomDiameter; }
            set { SetProperty(ref _bottleBottomDiameter, value); }
        }

        public decimal? BottleHeight
        {
            get { return _bottleHeight; }
            set { SetProperty(ref _bottleHeight, value); }
        }

        public decimal? BottleNeckDiameter
        {
            get { return _bottleNeckDiameter; }
            set { SetProperty(ref _bottleNeckDiameter, value); }
        }

        public int? BottlesPerBox
        {
            get { return _bottlesPerBox; }
            set { SetProperty(ref _bottlesPerBox, value); }
        }

        public int? ProductLineId
        {
            get { return _productLineId; }
            set { SetProperty(ref _productLineId, value); }
        }

        /// <summary>
        /// The navigation properties below are set separately from their ids; assigning one does
        /// not change the matching id field, and each is virtual, so a subclass can override it.
        /// </summary>
        public virtual Bom Bom { get; set; }
        public virtual BomStatus BomStatus { get; set; }
        public virtual ComboBoxItem BoxSizePrintingModeIdComboBoxItem { get; set; }
        public virtual Certification Certification { get; set; }
        public virtual ConaiCodification ConaiCodification { get; set; }
        public virtual Declaration Declaration { get; set; }
        public virtual FefcoBox FefcoBox { get; set; }
        public virtual ProductCategory ProductCategory { get; set; }
        public virtual Quality ProductionQuality { get; set; }
        public virtual Quality RequestQuality { get; set; }
        public virtual PurchaseQuality PurchaseQuality { get; set; }
        public virtual Vat Vat { get; set; }
        /// <summary>
        /// The public setter can replace the collection created in the constructor, including with
        /// null.
        /// </summary>
        public virtual System.Collections.ObjectModel.ObservableCollection<BomStatusHistory> BomStatusesHistory { get; set; }
        public virtual Destination Destination { get; set; }
        public virtual Product ProductionQualityProduct { get; set; }
    }
}
