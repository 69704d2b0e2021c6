/*
 * Records one routing step of a production order row on a machine. It holds the step's start and
 * end times, quantity, status and schedule status, and the reported figures such as good and waste
 * quantities, setup and run times and stock movements. Steps form a tree: each child names its
 * parent through FatherProductionOrderRowRoutingStatusId and its matching navigation, and each
 * parent holds its children in ChildrenProductionOrderRowRoutingStatus. All scalar setters pass
 * through the inherited SetProperty with the property name as a string.
 */
using System;

namespace ERP.Database
{
    public class ProductionOrderRowRoutingStatus : BaseEntity
    {
        public ProductionOrderRowRoutingStatus()
        {
            // The three flags are set through their properties so the starting values pass through
            // SetProperty; false is also the bool default, so the values read the same either way.
            IsDeleted = false;
            IsLastMachine = false;
            IsClosure = false;
            // The child list starts empty rather than null, so a freshly built step can receive
            // children at once; being an ObservableCollection it raises CollectionChanged on each
            // change.
            ChildrenProductionOrderRowRoutingStatus = new System.Collections.ObjectModel.ObservableCollection<ProductionOrderRowRoutingStatus>();


        }


        #region Attributes
        private int _id;
        private int _productionOrderRowId;
        /// <summary>
        /// MachineId is nullable, so a step can have no machine; Machine is the navigation paired
        /// with it.
        /// </summary>
        private Nullable<int> _machineId;
        /// <summary>
        /// RouteValue and Sequence are plain ints with no range or uniqueness check in this class.
        /// </summary>
        private int _routeValue;
        /// <summary>
        /// StartTime and EndTime are not nullable, so an unset one reads default(DateTime), the
        /// minimum value, not null; the later timing fields are nullable and can be left empty.
        /// </summary>
        private DateTime _startTime;
        private DateTime _endTime;
        private decimal _quantity;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        /// <summary>
        /// A null father marks a top-level step, and a father id of, for example, 12 makes this a
        /// child of the step with Id 12. Nothing in this class adds the child to that parent's
        /// list, so the id, the father navigation and the child list must be kept in step by the
        /// caller.
        /// </summary>
        private Nullable<int> _fatherProductionOrderRowRoutingStatusId;
        private DateTime _timeStamp;
        /// <summary>
        /// StatusId is stored as a plain int and is paired with the StatusIdComboBoxItem navigation
        /// rather than with a status entity.
        /// </summary>
        private int _statusId;
        private string _fileName;
        /// <summary>
        /// The good, setup-waste, run-waste and two stock quantities are nullable decimals, so a
        /// reported zero stays distinct from a figure not yet given; nothing here ties their sum to
        /// Quantity.
        /// </summary>
        private Nullable<decimal> _goodQuantity;
        private Nullable<decimal> _setUpWasteQuantity;
        private Nullable<decimal> _runWasteQuantity;
        private Nullable<decimal> _fromStockQuantity;
        private Nullable<decimal> _toStockQuantity;
        private Nullable<DateTime> _startSetUpTime;
        private Nullable<DateTime> _productionDataEndTime;
        /// <summary>
        /// Setup and run durations are nullable ints, gross and net side by side, while the
        /// matching starts are nullable DateTimes; no unit is fixed here and no field is computed
        /// from another.
        /// </summary>
        private Nullable<int> _setUpTime;
        private Nullable<int> _netSetUpTime;
        private Nullable<int> _runTime;
        private Nullable<int> _netRunTime;
        private Nullable<DateTime> _startRunTime;
        private int _sequence;
        private bool _isLastMachine;
        /// <summary>
        /// NumberOut is a nullable decimal, so it can hold a fractional value or stay empty.
        /// </summary>
        private Nullable<decimal> _numberOut;
        private bool _isClosure;
        /// <summary>
        /// ScheduleStatus is a nullable enum, so null means no schedule status is set and stays
        /// distinct from every member of ProductionOrderRowRoutingStatusScheduleStatusEnum,
        /// including one valued 0.
        /// </summary>
        private Nullable<ProductionOrderRowRoutingStatusScheduleStatusEnum> _scheduleStatus;
        #endregion

        #region Properties
        public override int Id
        {
            get { return _id; }
            set { SetProperty<int>(ref _id, value, "Id"); }
        }

        public int ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set { SetProperty<int>(ref _productionOrderRowId, value, "ProductionOrderRowId"); }
        }

        public Nullable<int> MachineId
        {
            get { return _machineId; }
            set { SetProperty<Nullable<int>>(ref _machineId, value, "MachineId"); }
        }

        public int RouteValue
        {
            get { return _routeValue; }
            set { SetProperty<int>(ref _routeValue, value, "RouteValue"); }
        }

        public DateTime StartTime
        {
            get { return _startTime; }
            set { SetProperty<DateTime>(ref _startTime, value, "StartTime"); }
        }

        public DateTime EndTime
        {
            get { return _endTime; }
            set { SetProperty<DateTime>(ref _endTime, value, "EndTime"); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty<decimal>(ref _quantity, value, "Quantity"); }
        }

        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty<bool>(ref _isDeleted, value, "IsDeleted"); }
        }

        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty<DateTime>(ref _createdAt, value, "CreatedAt"); }
        }

        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty<DateTime>(ref _updatedAt, value, "UpdatedAt"); }
        }

        public Nullable<int> FatherProductionOrderRowRoutingStatusId
        {
            get { return _fatherProductionOrderRowRoutingStatusId; }
            set { SetProperty<Nullable<int>>(ref _fatherProductionOrderRowRoutingStatusId, value, "FatherProductionOrderRowRoutingStatusId"); }
        }

        public DateTime TimeStamp
        {
            get { return _timeStamp; }
            set { SetProperty<DateTime>(ref _timeStamp, value, "TimeStamp"); }
        }

        public int StatusId
        {
            get { return _statusId; }
            set { SetProperty<int>(ref _statusId, value, "StatusId"); }
        }

        public string FileName
        {
            get { return _fileName; }
            set { SetProperty<string>(ref _fileName, value, "FileName"); }
        }

        public Nullable<decimal> GoodQuantity
        {
            get { return _goodQuantity; }
            set { SetProperty<Nullable<decimal>>(ref _goodQuantity, value, "GoodQuantity"); }
        }

        public Nullable<decimal> SetUpWasteQuantity
        {
            get { return _setUpWasteQuantity; }
            set { SetProperty<Nullable<decimal>>(ref _setUpWasteQuantity, value, "SetUpWasteQuantity"); }
        }

        public Nullable<decimal> RunWasteQuantity
        {
            get { return _runWasteQuantity; }
            set { SetProperty<Nullable<decimal>>(ref _runWasteQuantity, value, "RunWasteQuantity"); }
        }

        public Nullable<decimal> FromStockQuantity
        {
            get { return _fromStockQuantity; }
            set { SetProperty<Nullable<decimal>>(ref _fromStockQuantity, value, "FromStockQuantity"); }
        }

        public Nullable<decimal> ToStockQuantity
        {
            get { return _toStockQuantity; }
            set { SetProperty<Nullable<decimal>>(ref _toStockQuantity, value, "ToStockQuantity"); }
        }

        public Nullable<DateTime> StartSetUpTime
        {
            get { return _startSetUpTime; }
            set { SetProperty<Nullable<DateTime>>(ref _startSetUpTime, value, "StartSetUpTime"); }
        }

        public Nullable<DateTime> ProductionDataEndTime
        {
            get { return _productionDataEndTime; }
            set { SetProperty<Nullable<DateTime>>(ref _productionDataEndTime, value, "ProductionDataEndTime"); }
        }

        public Nullable<int> SetUpTime
        {
            get { return _setUpTime; }
            set { SetProperty<Nullable<int>>(ref _setUpTime, value, "SetUpTime"); }
        }

        public Nullable<int> NetSetUpTime
        {
            get { return _netSetUpTime; }
            set { SetProperty<Nullable<int>>(ref _netSetUpTime, value, "NetSetUpTime"); }
        }

        public Nullable<int> RunTime
        {
            get { return _runTime; }
            set { SetProperty<Nullable<int>>(ref _runTime, value, "RunTime"); }
        }

        public Nullable<int> NetRunTime
        {
            get { return _netRunTime; }
            set { SetProperty<Nullable<int>>(ref _netRunTime, value, "NetRunTime"); }
        }

        public Nullable<DateTime> StartRunTime
        {
            get { return _startRunTime; }
            set { SetProperty<Nullable<DateTime>>(ref _startRunTime, value, "StartRunTime"); }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty<int>(ref _sequence, value, "Sequence"); }
        }

        /// <summary>
        /// IsLastMachine and IsClosure start false from the constructor, and this class never
        /// changes them after that.
        /// </summary>
        public bool IsLastMachine
        {
            get { return _isLastMachine; }
            set { SetProperty<bool>(ref _isLastMachine, value, "IsLastMachine"); }
        }

        public Nullable<decimal> NumberOut
        {
            get { return _numberOut; }
            set { SetProperty<Nullable<decimal>>(ref _numberOut, value, "NumberOut"); }
        }

        public bool IsClosure
        {
            get { return _isClosure; }
            set { SetProperty<bool>(ref _isClosure, value, "IsClosure"); }
        }

        public Nullable<ProductionOrderRowRoutingStatusScheduleStatusEnum> ScheduleStatus
        {
            get { return _scheduleStatus; }
            set { SetProperty<Nullable<ProductionOrderRowRoutingStatusScheduleStatusEnum>>(ref _scheduleStatus, value, "ScheduleStatus"); }
        }
        public virtual Machine Machine { get; set; }
        public virtual System.Collections.ObjectModel.ObservableCollection<ProductionOrderRowRoutingStatus> ChildrenProductionOrderRowRoutingStatus { get; set; }
        public virtual ProductionOrderRowRoutingStatus FatherProductionOrderRowRoutingStatus { get; set; }
        public virtual ComboBoxItem StatusIdComboBoxItem { get; set; }
        public virtual ProductionOrderRow ProductionOrderRow { get; set; }

        #endregion


    }
}
