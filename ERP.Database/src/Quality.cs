/*
 * Describes a board quality by its paper build-up, measured values, flags, minimum m² prices and
 * kind, and owns the list of suppliers that offer it. Paper layers are stored twice: once as
 * nullable ids and once as PaperType navigation objects, one pair per flute and liner position,
 * with no code here linking a pair. All scalar setters pass their field by reference to
 * SetProperty. The constructor gives each new quality an empty QualitySuppliers collection.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A board quality: its flutes and liners, grammage, ECT and flags, with its suppliers.
    /// </summary>
    public class Quality : BaseEntity
    {
        private string _code;
        private string _description;
        private string _disposeCode;
        private decimal? _ect;
        /// <summary>
        /// Up to three flute layers, numbered 1 to 3; each is nullable, so a quality with fewer
        /// layers leaves the higher positions null.
        /// </summary>
        private int? _flute1Id;
        private int? _flute2Id;
        private int? _flute3Id;
        private int? _fluteDefinitionId;
        /// <summary>
        /// FluteId has no navigation property of its own, unlike Flute1Id to Flute3Id and
        /// FluteDefinitionId.
        /// </summary>
        private int? _fluteId;
        /// <summary>
        /// Grammage is an int here, while PurchaseQuality and QualitySupplierSpecification keep it
        /// as a decimal. Copying one of those values in needs an explicit cast, which truncates
        /// toward zero, so 125.7 becomes 125.
        /// </summary>
        private int? _grammage;
        /// <summary>
        /// There are three inner liner positions but a single outer liner; each is a nullable id
        /// matched by a PaperType navigation property below.
        /// </summary>
        private int? _innerliner1Id;
        private int? _innerliner2Id;
        private int? _innerliner3Id;
        /// <summary>
        /// Five independent flags; no setter sets or clears one flag when another changes.
        /// </summary>
        private bool _isProductionQuality;
        private bool _isRequestedQuality;
        private bool _isStandard;
        private bool _isTreated;
        private bool _isWaterproof;
        private int? _outerlinerId;
        /// <summary>
        /// Optional product id, paired with the Product navigation property.
        /// </summary>
        private int? _productId;
        /// <summary>
        /// A nullable id held with no navigation object in this class.
        /// </summary>
        private int? _productionQualityId;
        private string _shortCode;
        private decimal? _thickness;
        /// <summary>
        /// An enum field starts at its zero member, so a new quality has Type CorrugatedSheet until
        /// it is set.
        /// </summary>
        private QualityType _type;
        /// <summary>
        /// Both minimum prices are non-nullable decimals that start at 0 on a new instance; the
        /// class does not check that they are positive.
        /// </summary>
        private decimal _minimumFinishedGoodM2Price;
        private decimal _minimumSheetsFinishedGoodM2Price;

        public Quality()
        {
            // Starts as an empty collection instead of null, so suppliers can be added straight
            // after construction.
            QualitySuppliers = new ObservableCollection<QualitySupplier>();
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public string DisposeCode
        {
            get { return _disposeCode; }
            set { SetProperty(ref _disposeCode, value); }
        }

        public decimal? Ect
        {
            get { return _ect; }
            set { SetProperty(ref _ect, value); }
        }

        public int? Flute1Id
        {
            get { return _flute1Id; }
            set { SetProperty(ref _flute1Id, value); }
        }

        public int? Flute2Id
        {
            get { return _flute2Id; }
            set { SetProperty(ref _flute2Id, value); }
        }

        public int? Flute3Id
        {
            get { return _flute3Id; }
            set { SetProperty(ref _flute3Id, value); }
        }

        public int? FluteDefinitionId
        {
            get { return _fluteDefinitionId; }
            set { SetProperty(ref _fluteDefinitionId, value); }
        }

        public int? FluteId
        {
            get { return _fluteId; }
            set { SetProperty(ref _fluteId, value); }
        }

        public int? Grammage
        {
            get { return _grammage; }
            set { SetProperty(ref _grammage, value); }
        }

        public int? Innerliner1Id
        {
            get { return _innerliner1Id; }
            set { SetProperty(ref _innerliner1Id, value); }
        }

        public int? Innerliner2Id
        {
            get { return _innerliner2Id; }
            set { SetProperty(ref _innerliner2Id, value); }
        }

        public int? Innerliner3Id
        {
            get { return _innerliner3Id; }
            set { SetProperty(ref _innerliner3Id, value); }
        }

        public bool IsProductionQuality
        {
            get { return _isProductionQuality; }
            set { SetProperty(ref _isProductionQuality, value); }
        }

        public bool IsRequestedQuality
        {
            get { return _isRequestedQuality; }
            set { SetProperty(ref _isRequestedQuality, value); }
        }

        public bool IsStandard
        {
            get { return _isStandard; }
            set { SetProperty(ref _isStandard, value); }
        }

        public bool IsTreated
        {
            get { return _isTreated; }
            set { SetProperty(ref _isTreated, value); }
        }

        public bool IsWaterproof
        {
            get { return _isWaterproof; }
            set { SetProperty(ref _isWaterproof, value); }
        }

        public int? OuterlinerId
        {
            get { return _outerlinerId; }
            set { SetProperty(ref _outerlinerId, value); }
        }

        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public int? ProductionQualityId
        {
            get { return _productionQualityId; }
            set { SetProperty(ref _productionQualityId, value); }
        }

        public string ShortCode
        {
            get { return _shortCode; }
            set { SetProperty(ref _shortCode, value); }
        }

        public decimal? Thickness
        {
            get { return _thickness; }
            set { SetProperty(ref _thickness, value); }
        }

        public QualityType Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value); }
        }

        public decimal MinimumFinishedGoodM2Price
        {
            get { return _minimumFinishedGoodM2Price; }
            set { SetProperty(ref _minimumFinishedGoodM2Price, value); }
        }

        public decimal MinimumSheetsFinishedGoodM2Price
        {
            get { return _minimumSheetsFinishedGoodM2Price; }
            set { SetProperty(ref _minimumSheetsFinishedGoodM2Price, value); }
        }

        /// <summary>
        /// PaperType objects for each layer: Flute1 goes with Flute1Id, Innerliner2 with
        /// Innerliner2Id, and so on, but each object and its id are set independently.
        /// </summary>
        public virtual PaperType Flute1 { get; set; }
        public virtual PaperType Flute2 { get; set; }
        public virtual PaperType Flute3 { get; set; }
        public virtual FluteDefinition FluteDefinition { get; set; }
        public virtual PaperType Innerliner1 { get; set; }
        public virtual PaperType Innerliner2 { get; set; }
        public virtual PaperType Innerliner3 { get; set; }
        public virtual PaperType Outerliner { get; set; }
        public virtual Product Product { get; set; }
        public virtual ObservableCollection<QualitySupplier> QualitySuppliers { get; set; }
    }
}
