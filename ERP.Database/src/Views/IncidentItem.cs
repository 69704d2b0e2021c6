/*
 * Holds one incident row as a plain data carrier. Every value lives in a private backing field,
 * read and written through a property with no validation and no change notification, so a bound
 * view sees only the values present when it reads them. The constructor gives the row an empty
 * collection of product transaction rows. IsClosed_Export turns the closed flag into localized
 * text each time it is read, so the text follows the UI culture current at that moment.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database.Views
{
    /// <summary>
    /// One row of the incidents list: the incident, its customer, product, reason and production order,
    /// the sales agents and commercials of its customer, and its hidden costs.
    /// </summary>
    public class IncidentItem : BaseViewItem
    {
        /// <summary>
        /// Until set, the backing fields keep the language defaults: 0 for the ints and the sum,
        /// DateTime.MinValue for the date, false for the closed flag, and null for the strings and
        /// nullable ids.
        /// </summary>
        private int _id;
        private string _documentNumber;
        private DateTime _documentDate;
        private string _description;
        private bool _isClosed;
        private int? _type;
        private int? _customerId;
        private string _customerName;
        private int? _supplierId;
        /// <summary>
        /// Unlike the customer and supplier ids, the product id is not nullable, so a row whose
        /// product was never set reads 0 rather than null.
        /// </summary>
        private int _productId;
        private string _productDescription1;
        private int? _incidentReasonId;
        private string _incidentReasonDescription;
        private string _orderDocumentNumber;
        private string _routingCycle;
        /// <summary>
        /// Two sales agent ids and three commercial ids are held side by side, and each may be null
        /// on its own.
        /// </summary>
        private int? _salesAgentId;
        private int? _salesAgent2Id;
        private int? _commercialId;
        private int? _commercial2Id;
        private int? _commercial3Id;
        /// <summary>
        /// The hidden costs come as one description string and one summed amount rather than as a
        /// list; the sum reads 0, not null, when nothing was set.
        /// </summary>
        private string _hiddenCostsDescriptions;
        private decimal _hiddenCostsSum;

        public IncidentItem()
        {
            // Starting with an empty collection lets callers add or count rows without a null
            // check; the public setter can still replace it, even with null.
            IncidentProductTransactionRowItems = new ObservableCollection<IncidentProductTransactionRowItem>();
        }

        public override int Id
        {
            get => _id;
            set => _id = value;
        }
        public string DocumentNumber
        {
            get => _documentNumber;
            set => _documentNumber = value;
        }
        public DateTime DocumentDate
        {
            get => _documentDate;
            set => _documentDate = value;
        }
        public string Description
        {
            get => _description;
            set => _description = value;
        }
        public bool IsClosed
        {
            get => _isClosed;
            set => _isClosed = value;
        }
        public int? Type
        {
            get => _type;
            set => _type = value;
        }
        public int? CustomerId
        {
            get => _customerId;
            set => _customerId = value;
        }
        public string CustomerName
        {
            get => _customerName;
            set => _customerName = value;
        }
        public int? SupplierId
        {
            get => _supplierId;
            set => _supplierId = value;
        }
        public int ProductId
        {
            get => _productId;
            set => _productId = value;
        }
        public string ProductDescription1
        {
            get => _productDescription1;
            set => _productDescription1 = value;
        }
        public int? IncidentReasonId
        {
            get => _incidentReasonId;
            set => _incidentReasonId = value;
        }
        public string IncidentReasonDescription
        {
            get => _incidentReasonDescription;
            set => _incidentReasonDescription = value;
        }
        public string OrderDocumentNumber
        {
            get => _orderDocumentNumber;
            set => _orderDocumentNumber = value;
        }
        public string RoutingCycle
        {
            get => _routingCycle;
            set => _routingCycle = value;
        }
        public int? SalesAgentId
        {
            get => _salesAgentId;
            set => _salesAgentId = value;
        }
        public int? SalesAgent2Id
        {
            get => _salesAgent2Id;
            set => _salesAgent2Id = value;
        }
        public int? CommercialId
        {
            get => _commercialId;
            set => _commercialId = value;
        }
        public int? Commercial2Id
        {
            get => _commercial2Id;
            set => _commercial2Id = value;
        }
        public int? Commercial3Id
        {
            get => _commercial3Id;
            set => _commercial3Id = value;
        }
        public string HiddenCostsDescriptions
        {
            get => _hiddenCostsDescriptions;
            set => _hiddenCostsDescriptions = value;
        }
        public decimal HiddenCostsSum
        {
            get => _hiddenCostsSum;
            set => _hiddenCostsSum = value;
        }

        /// <summary>
        /// Only a closed incident exports as the localized "Yes".
        /// </summary>
        public string IsClosed_Export => IsClosed ? Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.Yes.Button.Text") : Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.No.Button.Text");

        /// <summary>
        /// The property is virtual, so a derived type may override how the collection is got or
        /// set; the first instance comes from the constructor.
        /// </summary>
        public virtual ObservableCollection<IncidentProductTransactionRowItem> IncidentProductTransactionRowItems { get; set; }
    }
}
