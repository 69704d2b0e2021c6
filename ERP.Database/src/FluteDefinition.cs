/*
 * Describes one flute type: its codes, physical figures such as take-up factor and thickness,
 * ordering defaults and optional production limits, plus the calendars and palletization rules
 * that belong to it. Scalars live in private fields written through the inherited SetProperty. The
 * two ObservableCollection properties are the inverse side of the FluteDefinitionId keys held by
 * FluteCalendar and FluteDefinitionPalletizationRule. A nullable member means that setting is not
 * recorded for this flute.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    public class FluteDefinition : BaseEntity
    {
        /// <summary>
        /// New definitions get Position 1, LeadTime 0, a cleared deletion flag and two empty
        /// collections, so calendar entries or rules can be added at once without a null check.
        /// </summary>
        public FluteDefinition()
        {
            Position = 1;
            IsDeleted = false;
            LeadTime = 0;
            FluteCalendars = new ObservableCollection<FluteCalendar>();
            FluteDefinitionPalletizationRules = new ObservableCollection<FluteDefinitionPalletizationRule>();
        }

        #region Properties
        private int _id;
        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        /// <summary>
        /// Code and ExternalCode are stored as given, with no format, length or uniqueness check
        /// here.
        /// </summary>
        private string _code;
        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        private string _externalCode;
        public string ExternalCode
        {
            get { return _externalCode; }
            set { SetProperty(ref _externalCode, value); }
        }

        private string _flute;
        public string Flute
        {
            get { return _flute; }
            set { SetProperty(ref _flute, value); }
        }

        /// <summary>
        /// Decimal keeps these figures exact in base ten, and no range is enforced, so zero or
        /// negative values are accepted.
        /// </summary>
        private decimal _takeUpFactor;
        public decimal TakeUpFactor
        {
            get { return _takeUpFactor; }
            set { SetProperty(ref _takeUpFactor, value); }
        }

        private decimal _thickness;
        public decimal Thickness
        {
            get { return _thickness; }
            set { SetProperty(ref _thickness, value); }
        }

        /// <summary>
        /// The constructor sets this to 1 rather than 0, and nothing here keeps positions unique
        /// across definitions.
        /// </summary>
        private int _position;
        public int Position
        {
            get { return _position; }
            set { SetProperty(ref _position, value); }
        }

        private bool _isDeleted;
        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        private DateTime _createdAt;
        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }

        /// <summary>
        /// Optional: null means no increase is recorded, which differs from an increase of 0.
        /// </summary>
        private int? _dimension1Increase;
        public int? Dimension1Increase
        {
            get { return _dimension1Increase; }
            set { SetProperty(ref _dimension1Increase, value); }
        }

        private int? _dimension2Increase;
        public int? Dimension2Increase
        {
            get { return _dimension2Increase; }
            set { SetProperty(ref _dimension2Increase, value); }
        }

        private int? _sheetsPerMeter;
        public int? SheetsPerMeter
        {
            get { return _sheetsPerMeter; }
            set { SetProperty(ref _sheetsPerMeter, value); }
        }

        /// <summary>
        /// Unlike most settings here this is non-nullable, so an unset lead time reads as 0.
        /// </summary>
        private int _leadTime;
        public int LeadTime
        {
            get { return _leadTime; }
            set { SetProperty(ref _leadTime, value); }
        }

        /// <summary>
        /// Optional group and category keys, each paired with a navigation property further down.
        /// </summary>
        private int? _sheetsOrdersFinishedGoodProductGroupId;
        public int? SheetsOrdersFinishedGoodProductGroupId
        {
            get { return _sheetsOrdersFinishedGoodProductGroupId; }
            set { SetProperty(ref _sheetsOrdersFinishedGoodProductGroupId, value); }
        }

        private int? _sheetsOrdersFinishedGoodProductCategoryId;
        public int? SheetsOrdersFinishedGoodProductCategoryId
        {
            get { return _sheetsOrdersFinishedGoodProductCategoryId; }
            set { SetProperty(ref _sheetsOrdersFinishedGoodProductCategoryId, value); }
        }

        private int? _papersNumber;
        public int? PapersNumber
        {
            get { return _papersNumber; }
            set { SetProperty(ref _papersNumber, value); }
        }

        /// <summary>
        /// Stored as a bare key, with no navigation property for this machine in this class.
        /// </summary>
        private int? _sheetsOrdersDefaultMachineId;
        public int? SheetsOrdersDefaultMachineId
        {
            get { return _sheetsOrdersDefaultMachineId; }
            set { SetProperty(ref _sheetsOrdersDefaultMachineId, value); }
        }

        /// <summary>
        /// Null means no value is set at this level, and the palletization rules carry their own
        /// SheetsPerStack.
        /// </summary>
        private int? _maxSheetsPerStack;
        public int? MaxSheetsPerStack
        {
            get { return _maxSheetsPerStack; }
            set { SetProperty(ref _maxSheetsPerStack, value); }
        }

        /// <summary>
        /// The minimum and maximum pairs for square metres and linear metres are independent
        /// nullables. Nothing here checks that a minimum is at most its maximum, so a minimum of
        /// 500 and a maximum of 200 are both accepted.
        /// </summary>
        private decimal? _minimumProductionM2Quantity;
        public decimal? MinimumProductionM2Quantity
        {
            get { return _minimumProductionM2Quantity; }
            set { SetProperty(ref _minimumProductionM2Quantity, value); }
        }

        private decimal? _maximumProductionM2Quantity;
        public decimal? MaximumProductionM2Quantity
        {
            get { return _maximumProductionM2Quantity; }
            set { SetProperty(ref _maximumProductionM2Quantity, value); }
        }

        private decimal? _minimumProductionLinearMeters;
        public decimal? MinimumProductionLinearMeters
        {
            get { return _minimumProductionLinearMeters; }
            set { SetProperty(ref _minimumProductionLinearMeters, value); }
        }

        private decimal? _maximumProductionLinearMeters;
        public decimal? MaximumProductionLinearMeters
        {
            get { return _maximumProductionLinearMeters; }
            set { SetProperty(ref _maximumProductionLinearMeters, value); }
        }
        #endregion
        #region Navigation Properties

        public virtual ProductGroup SheetsOrderFinishedGoodProductGroup { get; set; }
        /// <summary>
        /// The constructor creates this empty, and since ObservableCollection raises
        /// CollectionChanged, bound views see entries added or removed later. Assigning a new
        /// collection through the setter swaps the instance instead.
        /// </summary>
        public virtual ObservableCollection<FluteCalendar> FluteCalendars { get; set; }
        public virtual ProductCategory SheetsOrderFinishedGoodProductCategory { get; set; }
        public virtual ObservableCollection<FluteDefinitionPalletizationRule> FluteDefinitionPalletizationRules { get; set; }

        #endregion
    }
}
