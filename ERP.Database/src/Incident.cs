/*
 * Records a quality incident against a product and a production order row, with an optional
 * customer, supplier, reason, user and type, plus its closing state. The constructor creates both
 * child collections, hidden costs and product transaction rows, so code that builds a new incident
 * can add children at once without a null check. Scalar properties store through SetProperty from
 * BaseEntity.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A quality incident on a product, order row, customer or supplier, with its costs and rows.
    /// </summary>
    public class Incident : BaseEntity
    {
        private DateTime? _closingDate;
        private int? _customerId;
        private string _description;
        private DateTime _documentDate;
        private string _documentNumber;
        private int? _incidentReasonId;
        /// <summary>
        /// IsClosed and ClosingDate are separate fields, and nothing here keeps them consistent.
        /// Setting IsClosed to true leaves ClosingDate null until it is set as well.
        /// </summary>
        private bool _isClosed;
        /// <summary>
        /// ProductId and ProductionOrderRowId are non-nullable ints, unlike the other links, so an
        /// incident always carries a value for them: 0 when never assigned.
        /// </summary>
        private int _productId;
        private int _productionOrderRowId;
        private int? _supplierId;
        private int? _userId;
        /// <summary>
        /// Type is a raw nullable int with no enum or check in this class, so any number is
        /// accepted.
        /// </summary>
        private int? _type;

        /// <summary>
        /// Both collections are ObservableCollection instances, which raise CollectionChanged as
        /// rows are added or removed. The public setters below can still replace them, or set them
        /// to null, after construction.
        /// </summary>
        public Incident()
        {
            IncidentProductTransactionRows = new ObservableCollection<IncidentProductTransactionRow>();
            IncidentHiddenCosts = new ObservableCollection<IncidentHiddenCost>();
        }

        public DateTime? ClosingDate
        {
            get { return _closingDate; }
            set { SetProperty(ref _closingDate, value); }
        }

        public int? CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public DateTime DocumentDate
        {
            get { return _documentDate; }
            set { SetProperty(ref _documentDate, value); }
        }

        public string DocumentNumber
        {
            get { return _documentNumber; }
            set { SetProperty(ref _documentNumber, value); }
        }

        public int? IncidentReasonId
        {
            get { return _incidentReasonId; }
            set { SetProperty(ref _incidentReasonId, value); }
        }

        public bool IsClosed
        {
            get { return _isClosed; }
            set { SetProperty(ref _isClosed, value); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public int ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set { SetProperty(ref _productionOrderRowId, value); }
        }

        public int? SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }

        public int? Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value); }
        }

        public virtual ObservableCollection<IncidentHiddenCost> IncidentHiddenCosts { get; set; }
        public virtual ObservableCollection<IncidentProductTransactionRow> IncidentProductTransactionRows { get; set; }
    }
}
