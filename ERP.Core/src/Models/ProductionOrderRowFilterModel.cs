/*
 * Holds the filter criteria for production order rows: a start and end date, a separate
 * ProductionTransactionsUntilDate, and nullable ids for quality, machine, product, product group,
 * category, customer, deposit and deposit type. Every setter raises change notification. The date
 * setters keep StartDate no later than EndDate by clearing the value being set when it would
 * reverse the range, so the order in which the two are set matters.
 */
namespace ERP.Core.Models
{
    using ERP.Database;
    using ERP.Domain;

    public class ProductionOrderRowFilterModel : BaseFilterModel<ProductionOrderRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// The filter model the lists filter with: this one.
        /// </summary>
        public ERP.Domain.Interfaces.Models.IFilterModel<ProductionOrderRow, IGenericTable<ITableField>> FilterModel => this;

        /// <summary>
        /// Start and end are coupled through their setters; both comparisons include the time of
        /// day.
        /// </summary>
        private System.DateTime? _startDate;

        private System.DateTime? _endDate;

        private System.DateTime? _productionTransactionsUntilDate;

        private int? _qualityId;

        private int? _machineId;

        private int? _productId;

        private int? _productGroupId;

        private int? _productCategoryId;

        private int? _customerId;

        private int? _depositId;

        private int? _depositTypeId;

        #region Properties
        public System.DateTime? StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                // A start later than the current end is cleared, not the end; e.g. with EndDate on
                // day 10, setting StartDate to day 12 leaves StartDate null and EndDate on day 10,
                // and setting null also ends in the else branch with the same result.
                if ((EndDate == null) || (value <= EndDate))
                {
                    _startDate = value;
                }
                else
                {
                    _startDate = null;
                }

                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        public System.DateTime? EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                // Mirror of StartDate; to move the range from days 5–10 to days 15–20, set EndDate
                // first, because setting StartDate to 15 first would clear it while EndDate is
                // still 10; to move it earlier, set StartDate first.
                if ((StartDate == null) || (value >= StartDate))
                {
                    _endDate = value;
                }
                else
                {
                    _endDate = null;
                }

                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        /// <summary>
        /// Not tied to the start and end range, so any value is accepted.
        /// </summary>
        public System.DateTime? ProductionTransactionsUntilDate
        {
            get
            {
                return _productionTransactionsUntilDate;
            }
            set
            {
                _productionTransactionsUntilDate = value;
                NotifyPropertyChanged(nameof(ProductionTransactionsUntilDate));
            }
        }

        public int? QualityId
        {
            get
            {
                return _qualityId;
            }
            set
            {
                _qualityId = value;
                NotifyPropertyChanged(nameof(QualityId));
            }
        }

        public int? MachineId
        {
            get
            {
                return _machineId;
            }
            set
            {
                _machineId = value;
                NotifyPropertyChanged(nameof(MachineId));
            }
        }

        public int? ProductId
        {
            get
            {
                return _productId;
            }
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public int? ProductGroupId
        {
            get
            {
                return _productGroupId;
            }
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        public int? ProductCategoryId
        {
            get
            {
                return _productCategoryId;
            }
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        public int? CustomerId
        {
            get
            {
                return _customerId;
            }
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        public int? DepositId
        {
            get
            {
                return _depositId;
            }
            set
            {
                _depositId = value;
                NotifyPropertyChanged(nameof(DepositId));
            }
        }

        public int? DepositTypeId
        {
            get
            {
                return _depositTypeId;
            }
            set
            {
                _depositTypeId = value;
                NotifyPropertyChanged(nameof(DepositTypeId));
            }
        }

        #endregion Properties

        #region Constructors

        public ProductionOrderRowFilterModel(ProductionOrderRow entity = null) : base(entity ?? new ProductionOrderRow())
        {
            // Both dates are null before these calls, so neither setter's range check clears
            // anything; ProductionTransactionsUntilDate is not set here and keeps its default
            // null.
            StartDate = null;
            EndDate = null;
            MachineId = null;
            QualityId = null;
            ProductId = null;
            ProductGroupId = null;
            ProductCategoryId = null;
            DepositId = null;
            DepositTypeId = null;
            CustomerId = null;
        }

        #endregion Constructors
    }
}
