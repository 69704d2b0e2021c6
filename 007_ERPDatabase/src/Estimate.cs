using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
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

        public Estimate()
        {
            ChildrenEstimates = new ObservableCollection<Estimate>();
            EstimateDetails = new ObservableCollection<EstimateDetail>();
        }

        public int BomId
        {
            get { return _bomId; }
            set { SetProperty(ref _bomId, value, nameof(BomId)); }
        }

        public int CostId
        {
            get { return _costId; }
            set { SetProperty(ref _costId, value, nameof(CostId)); }
        }

        public int CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value, nameof(CustomerId)); }
        }

        public DateTime Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value, nameof(Date)); }
        }

        public int? DestinationId
        {
            get { return _destinationId; }
            set { SetProperty(ref _destinationId, value, nameof(DestinationId)); }
        }

        public bool IsMarketed
        {
            get { return _isMarketed; }
            set { SetProperty(ref _isMarketed, value, nameof(IsMarketed)); }
        }

        public string Params
        {
            get { return _params; }
            set { SetProperty(ref _params, value, nameof(Params)); }
        }

        public int? ProductionQualityId
        {
            get { return _productionQualityId; }
            set { SetProperty(ref _productionQualityId, value, nameof(ProductionQualityId)); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value, nameof(Quantity)); }
        }

        public int? TrayAssemblySupplierId
        {
            get { return _trayAssemblySupplierId; }
            set { SetProperty(ref _trayAssemblySupplierId, value, nameof(TrayAssemblySupplierId)); }
        }

        public int? FinishedGoodSupplierId
        {
            get { return _finishedGoodSupplierId; }
            set { SetProperty(ref _finishedGoodSupplierId, value, nameof(FinishedGoodSupplierId)); }
        }

        public decimal? FinishedGoodValuePerUnit
        {
            get { return _finishedGoodValuePerUnit; }
            set { SetProperty(ref _finishedGoodValuePerUnit, value, nameof(FinishedGoodValuePerUnit)); }
        }

        public bool IsManuallySaved
        {
            get { return _isManuallySaved; }
            set { SetProperty(ref _isManuallySaved, value, nameof(IsManuallySaved)); }
        }

        public decimal? AlternativePricePerUnit
        {
            get { return _alternativePricePerUnit; }
            set { SetProperty(ref _alternativePricePerUnit, value, nameof(AlternativePricePerUnit)); }
        }

        public int? FatherEstimateId
        {
            get { return _fatherEstimateId; }
            set { SetProperty(ref _fatherEstimateId, value, nameof(FatherEstimateId)); }
        }

        public string SessionHash
        {
            get { return _sessionHash; }
            set { SetProperty(ref _sessionHash, value, nameof(SessionHash)); }
        }

        public int? SeriesId
        {
            get { return _seriesId; }
            set { SetProperty(ref _seriesId, value, nameof(SeriesId)); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value, nameof(UserId)); }
        }

        public decimal? Discount1
        {
            get { return _discount1; }
            set { SetProperty(ref _discount1, value, nameof(Discount1)); }
        }

        public decimal? Discount2
        {
            get { return _discount2; }
            set { SetProperty(ref _discount2, value, nameof(Discount2)); }
        }

        public virtual Bom Bom { get; set; }
        public virtual ObservableCollection<EstimateDetail> EstimateDetails { get; set; }
        public virtual ComboBoxItem CostIdComboBoxItem { get; set; }
        public virtual Customer Customer { get; set; }
        public virtual Destination Destination { get; set; }
        public virtual ObservableCollection<Estimate> ChildrenEstimates { get; set; }
        public virtual Quality ProductionQuality { get; set; }
    }
}
