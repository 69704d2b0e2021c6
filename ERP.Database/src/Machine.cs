/*
 * Describes a production machine. It holds identity and activity flags; capacities such as speed,
 * setup time and lead time; counts of printing, painting and gluing units; waste figures; and free
 * dates. It also owns eight child collections: flutes, bag heights, lot wastes, adjustments,
 * materials, processings, sections and measures. The constructor creates all of them, so a new
 * machine can take children at once. Scalar properties store through SetProperty from BaseEntity,
 * while navigations and collections are plain virtual auto properties.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A production machine: capacities, printing and cutting units, lead time, costs, flutes and sections.
    /// </summary>
    public class Machine : BaseEntity
    {
        /// <summary>
        /// The required flags AreRibbonsSupported, CanLaminate, IsActive, IsToolMandatory and
        /// SkipFeed start false. CanInfeederRotate, by contrast, is a nullable bool, so it has a
        /// third, unset state that code reading it has to handle.
        /// </summary>
        private bool _areRibbonsSupported;
        private int? _businessUnitId;
        private bool? _canInfeederRotate;
        private bool _canLaminate;
        private string _code;
        /// <summary>
        /// CuttingModeId and StandTypeId each sit beside a ComboBoxItem navigation,
        /// CuttingModeIdComboBoxItem and StandType, which this class assigns independently of the
        /// ids.
        /// </summary>
        private int? _cuttingModeId;
        private int? _standTypeId;
        private string _description;
        /// <summary>
        /// EstimatesWastePercent and RequirementsWastePercent are plain decimals with no range
        /// check, so any value is stored, and this class does not fix whether 5 or 0.05 stands for
        /// five percent.
        /// </summary>
        private decimal _estimatesWastePercent;
        /// <summary>
        /// FirstFreeDate and SecondFreeDate are nullable and independent. Nothing here orders them
        /// or requires the second to follow the first.
        /// </summary>
        private DateTime? _firstFreeDate;
        private decimal? _inkQuantity;
        private bool _isActive;
        /// <summary>
        /// LeadTime is an int, while SetUpTime and MinimumProductionTime are decimals. Mixing them
        /// in one expression converts the int to decimal implicitly.
        /// </summary>
        private int _leadTime;
        /// <summary>
        /// MachineGroupId is required and defaults to 0. MachineGroupIdComboBoxItemId is a separate
        /// nullable id beside the MachineGroupIdComboBoxItem navigation, and setting one of the
        /// three does not change the others here.
        /// </summary>
        private int _machineGroupId;
        private int? _machineGroupIdComboBoxItemId;
        private decimal? _minimumProductionTime;
        private decimal? _paintQuantity;
        private int? _paintingUnits;
        /// <summary>
        /// PrintingMode is a required raw int, 0 on a new machine, with no enum or check in this
        /// class. PrintingUnits, PaintingUnits and GluingUnits are nullable counts.
        /// </summary>
        private int _printingMode;
        private int? _printingPlateProductId;
        private int? _printingUnits;
        /// <summary>
        /// ProductId and PrintingPlateProductId are separate nullable ids. Only ProductId sits
        /// beside a navigation, Product, and that navigation is assigned independently of it.
        /// </summary>
        private int? _productId;
        private decimal _requirementsWastePercent;
        private DateTime? _secondFreeDate;
        private decimal _setUpTime;
        /// <summary>
        /// Speed is nullable while SpeedMeasureUnitId is a required int, so a machine can name a
        /// unit with no speed. A quantity divided by Speed gives null when Speed is null, but
        /// throws DivideByZeroException when Speed holds 0.
        /// </summary>
        private decimal? _speed;
        private int _speedMeasureUnitId;
        private bool _isToolMandatory;
        private int? _supplierId;
        /// <summary>
        /// EstimatesWaste is stored apart from EstimatesWastePercent, and nothing here derives one
        /// from the other.
        /// </summary>
        private decimal? _estimatesWaste;
        private int? _gluingUnits;
        private bool _skipFeed;
        private string _alternativeCode;
        private int? _workers;
        /// <summary>
        /// HourEfficiency is a double, unlike the decimal figures around it. Combining it with a
        /// decimal such as SetUpTime needs a null check and an explicit cast, as in
        /// (decimal)HourEfficiency.Value.
        /// </summary>
        private double? _hourEfficiency;
        /// <summary>
        /// PlannedBufferTime and Bufer are two separate nullable ints, and nothing here derives one
        /// from the other.
        /// </summary>
        private int? _plannedBufferTime;
        private int? _bufer;

        /// <summary>
        /// Creating the collections here makes them non-null on a new instance, but the public
        /// setters below can still replace them or set them to null.
        /// </summary>
        public Machine()
        {
            MachineMeasure = new ObservableCollection<MachineMeasure>();
            AvailableFlutes = new ObservableCollection<MachineAvailableFlute>();
            BagsMachineHeights = new ObservableCollection<BagsMachineHeight>();
            LotMachineWastes = new ObservableCollection<LotMachineWaste>();
            MachineAdjustments = new ObservableCollection<MachineAdjustment>();
            MachineMaterials = new ObservableCollection<MachineMaterial>();
            MachineProcessings = new ObservableCollection<MachineProcessing>();
            MachineSections = new ObservableCollection<MachineSection>();
        }

        public bool AreRibbonsSupported
        {
            get { return _areRibbonsSupported; }
            set { SetProperty(ref _areRibbonsSupported, value); }
        }

        public int? BusinessUnitId
        {
            get { return _businessUnitId; }
            set { SetProperty(ref _businessUnitId, value); }
        }

        public bool? CanInfeederRotate
        {
            get { return _canInfeederRotate; }
            set { SetProperty(ref _canInfeederRotate, value); }
        }

        public bool CanLaminate
        {
            get { return _canLaminate; }
            set { SetProperty(ref _canLaminate, value); }
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public int? CuttingModeId
        {
            get { return _cuttingModeId; }
            set { SetProperty(ref _cuttingModeId, value); }
        }

        public int? StandTypeId
        {
            get { return _standTypeId; }
            set { SetProperty(ref _standTypeId, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public decimal EstimatesWastePercent
        {
            get { return _estimatesWastePercent; }
            set { SetProperty(ref _estimatesWastePercent, value); }
        }

        public DateTime? FirstFreeDate
        {
            get { return _firstFreeDate; }
            set { SetProperty(ref _firstFreeDate, value); }
        }

        public decimal? InkQuantity
        {
            get { return _inkQuantity; }
            set { SetProperty(ref _inkQuantity, value); }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value); }
        }

        public int LeadTime
        {
            get { return _leadTime; }
            set { SetProperty(ref _leadTime, value); }
        }

        public int MachineGroupId
        {
            get { return _machineGroupId; }
            set { SetProperty(ref _machineGroupId, value); }
        }

        public int? MachineGroupIdComboBoxItemId
        {
            get { return _machineGroupIdComboBoxItemId; }
            set { SetProperty(ref _machineGroupIdComboBoxItemId, value); }
        }

        public decimal? MinimumProductionTime
        {
            get { return _minimumProductionTime; }
            set { SetProperty(ref _minimumProductionTime, value); }
        }

        public decimal? PaintQuantity
        {
            get { return _paintQuantity; }
            set { SetProperty(ref _paintQuantity, value); }
        }

        public int? PaintingUnits
        {
            get { return _paintingUnits; }
            set { SetProperty(ref _paintingUnits, value); }
        }

        public int PrintingMode
        {
            get { return _printingMode; }
            set { SetProperty(ref _printingMode, value); }
        }

        public int? PrintingPlateProductId
        {
            get { return _printingPlateProductId; }
            set { SetProperty(ref _printingPlateProductId, value); }
        }

        public int? PrintingUnits
        {
            get { return _printingUnits; }
            set { SetProperty(ref _printingUnits, value); }
        }

        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public decimal RequirementsWastePercent
        {
            get { return _requirementsWastePercent; }
            set { SetProperty(ref _requirementsWastePercent, value); }
        }

        public DateTime? SecondFreeDate
        {
            get { return _secondFreeDate; }
            set { SetProperty(ref _secondFreeDate, value); }
        }

        public decimal SetUpTime
        {
            get { return _setUpTime; }
            set { SetProperty(ref _setUpTime, value); }
        }

        public decimal? Speed
        {
            get { return _speed; }
            set { SetProperty(ref _speed, value); }
        }

        public int SpeedMeasureUnitId
        {
            get { return _speedMeasureUnitId; }
            set { SetProperty(ref _speedMeasureUnitId, value); }
        }

        public bool IsToolMandatory
        {
            get { return _isToolMandatory; }
            set { SetProperty(ref _isToolMandatory, value); }
        }

        public int? SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value); }
        }

        public decimal? EstimatesWaste
        {
            get { return _estimatesWaste; }
            set { SetProperty(ref _estimatesWaste, value); }
        }

        public int? GluingUnits
        {
            get { return _gluingUnits; }
            set { SetProperty(ref _gluingUnits, value); }
        }

        public bool SkipFeed
        {
            get { return _skipFeed; }
            set { SetProperty(ref _skipFeed, value); }
        }

        public string AlternativeCode
        {
            get { return _alternativeCode; }
            set { SetProperty(ref _alternativeCode, value); }
        }

        public int? Workers
        {
            get { return _workers; }
            set { SetProperty(ref _workers, value); }
        }

        public double? HourEfficiency
        {
            get { return _hourEfficiency; }
            set { SetProperty(ref _hourEfficiency, value); }
        }

        public int? PlannedBufferTime
        {
            get { return _plannedBufferTime; }
            set { SetProperty(ref _plannedBufferTime, value); }
        }

        public int? Bufer
        {
            get { return _bufer; }
            set { SetProperty(ref _bufer, value); }
        }

        public virtual BusinessUnit BusinessUnit { get; set; }
        public virtual ComboBoxItem MachineGroupIdComboBoxItem { get; set; }
        public virtual ObservableCollection<MachineAvailableFlute> AvailableFlutes { get; set; }
        public virtual ObservableCollection<BagsMachineHeight> BagsMachineHeights { get; set; }
        public virtual ObservableCollection<LotMachineWaste> LotMachineWastes { get; set; }
        public virtual ObservableCollection<MachineAdjustment> MachineAdjustments { get; set; }
        public virtual ObservableCollection<MachineMaterial> MachineMaterials { get; set; }
        public virtual ObservableCollection<MachineProcessing> MachineProcessings { get; set; }
        public virtual ObservableCollection<MachineSection> MachineSections { get; set; }
        public virtual ComboBoxItem CuttingModeIdComboBoxItem { get; set; }
        public virtual ComboBoxItem StandType { get; set; }
        /// <summary>
        /// MachineMeasure is a collection like the other child lists and is also created in the
        /// constructor.
        /// </summary>
        public virtual ObservableCollection<MachineMeasure> MachineMeasure { get; set; }
        public virtual Product Product { get; set; }
    }
}
