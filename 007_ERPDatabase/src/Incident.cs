using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Incident : BaseEntity
    {
        private DateTime? _closingDate;
        private int? _customerId;
        private string _description;
        private DateTime _documentDate;
        private string _documentNumber;
        private int? _incidentReasonId;
        private bool _isClosed;
        private int _productId;
        private int _productionOrderRowId;
        private int? _supplierId;
        private int? _userId;
        private int? _type;

        public Incident()
        {
            IncidentProductTransactionRows = new ObservableCollection<IncidentProductTransactionRow>();
            IncidentHiddenCosts = new ObservableCollection<IncidentHiddenCost>();
        }

        public DateTime? ClosingDate
        {
            get { return _closingDate; }
            set { SetProperty(ref _closingDate, value, nameof(ClosingDate)); }
        }

        public int? CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value, nameof(CustomerId)); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public DateTime DocumentDate
        {
            get { return _documentDate; }
            set { SetProperty(ref _documentDate, value, nameof(DocumentDate)); }
        }

        public string DocumentNumber
        {
            get { return _documentNumber; }
            set { SetProperty(ref _documentNumber, value, nameof(DocumentNumber)); }
        }

        public int? IncidentReasonId
        {
            get { return _incidentReasonId; }
            set { SetProperty(ref _incidentReasonId, value, nameof(IncidentReasonId)); }
        }

        public bool IsClosed
        {
            get { return _isClosed; }
            set { SetProperty(ref _isClosed, value, nameof(IsClosed)); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }

        public int ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set { SetProperty(ref _productionOrderRowId, value, nameof(ProductionOrderRowId)); }
        }

        public int? SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value, nameof(SupplierId)); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value, nameof(UserId)); }
        }

        public int? Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value, nameof(Type)); }
        }

        public virtual ObservableCollection<IncidentHiddenCost> IncidentHiddenCosts { get; set; }
        public virtual ObservableCollection<IncidentProductTransactionRow> IncidentProductTransactionRows { get; set; }
    }
}
