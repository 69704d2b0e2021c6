/*
 * Holds one estimate line as a BaseEntity: the estimate and structure detail it belongs to, a
 * required price, an optional dynamic-table record id, percentages, and nullable amounts, unit
 * prices, per-m2 prices and per-kg prices, each with an alternative counterpart. It also keeps
 * five message strings, each paired with a read-only Has flag: a general error, a percentage
 * marginality warning and error, and an m2 marginality error and warning. The message setters
 * write their field directly and notify both the message and its flag. The other properties go
 * through SetProperty.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database {
    public class EstimateDetail : BaseEntity {

        #region Fields

        /// <summary>
        /// The message properties sit in the Fields region but are public. Each Has flag is
        /// recomputed from its string on every read, so it holds no state of its own.
        /// </summary>
        private string _errorMessage;

        /// <summary>
        /// IsNullOrEmpty makes an empty string count as no error: ErrorMessage "" gives false, "x"
        /// gives true and null gives false.
        /// </summary>
        public bool HasErrorMessage {
            get {
                return !string.IsNullOrEmpty(ErrorMessage);
            }
        }
        public string ErrorMessage {
            get {
                return _errorMessage;
            }
            // Assigns the field directly instead of calling SetProperty, then also passes
            // HasErrorMessage to NotifyPropertyChanged, because that flag has no setter of its own
            // to raise anything. Both names are notified on every assignment, even when the new
            // value equals the old one.
            set {
                _errorMessage = value;
                NotifyPropertyChanged("ErrorMessage");
                NotifyPropertyChanged("HasErrorMessage");
            }
        }

        private string _percentageMarginalityWarningMessage;

        public bool HasPercentageMarginalityWarningMessage {
            get {
                return !string.IsNullOrEmpty(PercentageMarginalityWarningMessage);
            }
        }

        public string PercentageMarginalityWarningMessage {
            get {
                return _percentageMarginalityWarningMessage;
            }
            // Notifies the message first and its flag second; the other four message setters
            // follow the same two-call order.
            set {
                _percentageMarginalityWarningMessage = value;
                NotifyPropertyChanged("PercentageMarginalityWarningMessage");
                NotifyPropertyChanged("HasPercentageMarginalityWarningMessage");
            }
        }

        private string _percentageMarginalityErrorMessage;

        public bool HasPercentageMarginalityErrorMessage {
            get {
                return !string.IsNullOrEmpty(PercentageMarginalityErrorMessage);
            }
        }

        public string PercentageMarginalityErrorMessage {
            get {
                return _percentageMarginalityErrorMessage;
            }
            set {
                _percentageMarginalityErrorMessage = value;
                NotifyPropertyChanged("PercentageMarginalityErrorMessage");
                NotifyPropertyChanged("HasPercentageMarginalityErrorMessage");
            }
        }

        private string _m2MarginalityErrorMessage;
        /// <summary>
        /// The m2 marginality pair has separate error and warning strings, so both of their flags
        /// can be true at once.
        /// </summary>
        public bool HasM2MarginalityErrorMessage {
            get {
                return !string.IsNullOrEmpty(M2MarginalityErrorMessage);
            }
        }

        public string M2MarginalityErrorMessage {
            get {
                return _m2MarginalityErrorMessage;
            }
            set {
                _m2MarginalityErrorMessage = value;
                NotifyPropertyChanged("M2MarginalityErrorMessage");
                NotifyPropertyChanged("HasM2MarginalityErrorMessage");
            }
        }

        private string _m2MarginalityWarningMessage;
        public bool HasM2MarginalityWarningMessage {
            get {
                return !string.IsNullOrEmpty(M2MarginalityWarningMessage);
            }
        }

        public string M2MarginalityWarningMessage {
            get {
                return _m2MarginalityWarningMessage;
            }
            set {
                _m2MarginalityWarningMessage = value;
                NotifyPropertyChanged("M2MarginalityWarningMessage");
                NotifyPropertyChanged("HasM2MarginalityWarningMessage");
            }
        }

        private int _id;
        private int _estimateId;
        private decimal _price;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        private int _estimateStructureDetailId;
        private int? _dynamicTableRecordId;
        private decimal? _amount;
        private decimal? _alternativeAmount;
        private decimal? _pricePerUnit;
        private decimal? _alternativePricePerUnit;
        private decimal? _pricePerM2Unit;
        private decimal? _alternativePricePerM2Unit;
        private decimal? _pricePerKg;
        private decimal? _alternativePricePerKg;
        private decimal? _percentage;
        private decimal? _lastTotalPercentage;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Only IsDeleted is set here. Every message starts null, so all five Has flags start
        /// false, and the nullable amounts and prices start null.
        /// </summary>
        public EstimateDetail() {
            IsDeleted = false;
        }

        #endregion Constructors

        #region Navigation Properties

        /// <summary>
        /// EstimateId and EstimateStructureDetailId are non-nullable ints, so every detail names
        /// both an estimate and a structure detail; an unassigned key reads 0.
        /// </summary>
        [ForeignKey("EstimateId")]
        public virtual Estimate Estimate { get; set; }

        [ForeignKey("EstimateStructureDetailId")]
        public virtual EstimateStructureDetail EstimateStructureDetail { get; set; }

        #endregion

        #region Properties

        public override int Id {
            get { return _id; }
            set { SetProperty(ref _id, value, "Id"); }
        }

        public int EstimateId {
            get { return _estimateId; }
            set { SetProperty(ref _estimateId, value, "EstimateId"); }
        }

        /// <summary>
        /// Price is the only non-nullable money value. Amount, the per-unit, per-m2 and per-kg
        /// prices and their alternative versions are all decimal? and may each be absent
        /// independently.
        /// </summary>
        public decimal Price {
            get { return _price; }
            set { SetProperty(ref _price, value, "Price"); }
        }

        public override bool IsDeleted {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value, "IsDeleted"); }
        }

        public override DateTime CreatedAt {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value, "CreatedAt"); }
        }

        public override DateTime UpdatedAt {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value, "UpdatedAt"); }
        }

        public int EstimateStructureDetailId {
            get { return _estimateStructureDetailId; }
            set { SetProperty(ref _estimateStructureDetailId, value, "EstimateStructureDetailId"); }
        }

        /// <summary>
        /// Nullable and without a navigation property, so it is a bare record number that may be
        /// missing.
        /// </summary>
        public int? DynamicTableRecordId {
            get { return _dynamicTableRecordId; }
            set { SetProperty(ref _dynamicTableRecordId, value, "DynamicTableRecordId"); }
        }

        public decimal? Amount {
            get { return _amount; }
            set { SetProperty(ref _amount, value, "Amount"); }
        }

        public decimal? AlternativeAmount {
            get { return _alternativeAmount; }
            set { SetProperty(ref _alternativeAmount, value, "AlternativeAmount"); }
        }

        public decimal? PricePerUnit {
            get { return _pricePerUnit; }
            set { SetProperty(ref _pricePerUnit, value, "PricePerUnit"); }
        }

        public decimal? AlternativePricePerUnit {
            get { return _alternativePricePerUnit; }
            set { SetProperty(ref _alternativePricePerUnit, value, "AlternativePricePerUnit"); }
        }

        public decimal? PricePerM2Unit {
            get { return _pricePerM2Unit; }
            set { SetProperty(ref _pricePerM2Unit, value, "PricePerM2Unit"); }
        }

        public decimal? AlternativePricePerM2Unit {
            get { return _alternativePricePerM2Unit; }
            set { SetProperty(ref _alternativePricePerM2Unit, value, "AlternativePricePerM2Unit"); }
        }

        public decimal? PricePerKg {
            get { return _pricePerKg; }
            set { SetProperty(ref _pricePerKg, value, "PricePerKg"); }
        }

        public decimal? AlternativePricePerKg {
            get { return _alternativePricePerKg; }
            set { SetProperty(ref _alternativePricePerKg, value, "AlternativePricePerKg"); }
        }

        /// <summary>
        /// Percentage and LastTotalPercentage are separate nullable values; nothing here derives
        /// one from the other.
        /// </summary>
        public decimal? Percentage {
            get { return _percentage; }
            set { SetProperty(ref _percentage, value, "Percentage"); }
        }

        public decimal? LastTotalPercentage {
            get { return _lastTotalPercentage; }
            set { SetProperty(ref _lastTotalPercentage, value, "LastTotalPercentage"); }
        }
        #endregion Properties
    }
}
