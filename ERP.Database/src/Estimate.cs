/*
 * Holds one estimate record as plain state: each scalar lives in a private field, and every setter
 * passes the new value to SetProperty inherited from BaseEntity. Related rows are reached in two
 * ways: through id properties such as BomId and CustomerId, and through the virtual navigation
 * properties at the end. Nothing here keeps the two in step. Child estimates form a tree through
 * FatherEstimateId and ChildrenEstimates.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A cost estimate of a bill of materials: customer, quantity, quality, prices and discounts, with its lines.
    /// </summary>
    public class Estimate : BaseEntity
    {
        private int _bomId;
        private int _costId;
        private int _customerId;
        private DateTime _date;
        private int? _destinationId;
        private bool _isMarketed;
        private string _params;
        private int? _productionQualityId;
        private decimal _quantity;
        private int? _trayAssemblySupplierId;
        private int? _finishedGoodSupplierId;
        private decimal? _finishedGoodValuePerUnit;
        private bool _isManuallySaved;
        private decimal? _alternativePricePerUnit;
        private int? _fatherEstimateId;
        private string _sessionHash;
        private int? _seriesId;
        private int? _userId;
        private decimal? _discount1;
        private decimal? _discount2;

        /// <summary>
        /// Both collections are created here so a new estimate can take lines and children straight
        /// away instead of holding null. Their setters are public, so a caller can still replace
        /// either list.
        /// </summary>
        public Estimate()
        {
            ChildrenEstimates = new ObservableCollection<Estimate>();
            EstimateDetails = new ObservableCollection<EstimateDetail>();
        }

        /// <summary>
        /// Non-nullable ids such as BomId, CostId and CustomerId read 0 on a new estimate until
        /// they are set, while nullable ones such as DestinationId start as null. Code that tests
        /// for an unset reference has to check for 0 in the first case and null in the second.
        /// </summary>
        public int BomId
        {
            get { return _bomId; }
            set { SetProperty(ref _bomId, value); }
        }

        public int CostId
        {
            get { return _costId; }
            set { SetProperty(ref _costId, value); }
        }

        public int CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        /// <summary>
        /// A new estimate has Date equal to DateTime.MinValue until a value is assigned.
        /// </summary>
        public DateTime Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value); }
        }

        public int? DestinationId
        {
            get { return _destinationId; }
            set { SetProperty(ref _destinationId, value); }
        }

        public bool IsMarketed
        {
            get { return _isMarketed; }
            set { SetProperty(ref _isMarketed, value); }
        }

        public string Params
        {
            get { return _params; }
            set { SetProperty(ref _params, value); }
        }

        public int? ProductionQualityId
        {
            get { return _productionQualityId; }
            set { SetProperty(ref _productionQualityId, value); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        public int? TrayAssemblySupplierId
        {
            get { return _trayAssemblySupplierId; }
            set { SetProperty(ref _trayAssemblySupplierId, value); }
        }

        public int? FinishedGoodSupplierId
        {
            get { return _finishedGoodSupplierId; }
            set { SetProperty(ref _finishedGoodSupplierId, value); }
        }

        public decimal? FinishedGoodValuePerUnit
        {
            get { return _finishedGoodValuePerUnit; }
            set { SetProperty(ref _finishedGoodValuePerUnit, value); }
        }

        public bool IsManuallySaved
        {
            get { return _isManuallySaved; }
            set { SetProperty(ref _isManuallySaved, value); }
        }

        public decimal? AlternativePricePerUnit
        {
            get { return _alternativePricePerUnit; }
            set { SetProperty(ref _alternativePricePerUnit, value); }
        }

        /// <summary>
        /// Only the parent's id is kept on this side, and there is no parent navigation property.
        /// Adding an estimate to another's ChildrenEstimates does not set its FatherEstimateId in
        /// this class, so both sides have to be updated together.
        /// </summary>
        public int? FatherEstimateId
        {
            get { return _fatherEstimateId; }
            set { SetProperty(ref _fatherEstimateId, value); }
        }

        public string SessionHash
        {
            get { return _sessionHash; }
            set { SetProperty(ref _sessionHash, value); }
        }

        public int? SeriesId
        {
            get { return _seriesId; }
            set { SetProperty(ref _seriesId, value); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }

        /// <summary>
        /// Discount1 and Discount2 are stored separately and either may be null. No total or
        /// discounted price is worked out in this class.
        /// </summary>
        public decimal? Discount1
        {
            get { return _discount1; }
            set { SetProperty(ref _discount1, value); }
        }

        public decimal? Discount2
        {
            get { return _discount2; }
            set { SetProperty(ref _discount2, value); }
        }

        /// <summary>
        /// Bom, Customer and the properties after them are plain auto-properties with no backing
        /// field, so they do not go through SetProperty. Assigning Bom leaves BomId unchanged, and
        /// assigning BomId leaves Bom unchanged.
        /// </summary>
        public virtual Bom Bom { get; set; }
        public virtual ObservableCollection<EstimateDetail> EstimateDetails { get; set; }
        public virtual ComboBoxItem CostIdComboBoxItem { get; set; }
        public virtual Customer Customer { get; set; }
        public virtual Destination Destination { get; set; }
        public virtual ObservableCollection<Estimate> ChildrenEstimates { get; set; }
        public virtual Quality ProductionQuality { get; set; }
    }
}
