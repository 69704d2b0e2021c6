/*
 * Holds one purchase order as a flat record for display. The ids of its supplier, payment,
 * deposit, transport, currency, state, status and series sit beside their descriptions, with
 * totals and exchange data stored as plain values. Its rows live in PurchaseOrderRowItems, and the
 * computed properties read those rows on every access to get the first row's description and
 * product code and to decide whether the order counts as closed. TranslatedState looks up
 * StateDescription in a resource manager to get a localized label. The constructor gives each new
 * instance an empty row collection, so the row-based getters work before any rows are added.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Database.Views
{
    /// <summary>
    /// Overrides Id from BaseViewItem. Every setter here only stores its value and none raises a
    /// change notification, so a bound view will not see later edits to these properties.
    /// </summary>
    public class PurchaseOrderItem : BaseViewItem
    {
        private int _id;
        private int _supplierId;
        private int _paymentMethodId;
        private int _depositId;
        private int _transportTypeId;
        private int _carriageTypeId;
        private int _currencyId;
        private int _stateId;
        /// <summary>
        /// Nullable unlike the other foreign-key ids here, so an order can carry no user id at all.
        /// </summary>
        private int? _userId;
        private string _documentNumber;
        private DateTime _documentDate;
        private string _supplierName;
        private string _supplierCode;
        private string _depositDescription;
        private string _paymentMethodDescription;
        private string _transportTypeDescription;
        private string _carriageTypeDescription;
        private string _currencyDescription;
        /// <summary>
        /// Nullable along with Total and ExchangedTotal, so code that reads any of these three must
        /// handle a missing value.
        /// </summary>
        private Decimal? _exchangeRateValue;
        private string _discounts;
        private string _rDA;
        private string _stateDescription;
        private string _username;
        private Decimal? _total;
        private Decimal? _exchangedTotal;
        private bool _isCurrencyDefault;
        private string _currencySymbol;
        private int? _supplierStatisticalGroupId;
        private string _supplierName2;
        private string _supplierName3;
        private int _purchaseOrderReasonId;
        private bool _isSubcontractorWork;
        private int _purchaseOrderStatusId;
        private string _purchaseOrderStatusColor;
        private string _purchaseOrderStatusFullName;
        private int? _seriesId;
        private string _seriesDescription;

        public override int Id { get => _id; set => _id = value; }
        public int SupplierId { get => _supplierId; set => _supplierId = value; }
        public int PaymentMethodId { get => _paymentMethodId; set => _paymentMethodId = value; }
        public int DepositId { get => _depositId; set => _depositId = value; }
        public int TransportTypeId { get => _transportTypeId; set => _transportTypeId = value; }
        public int CarriageTypeId { get => _carriageTypeId; set => _carriageTypeId = value; }
        public int CurrencyId { get => _currencyId; set => _currencyId = value; }
        public int StateId { get => _stateId; set => _stateId = value; }
        public int? UserId { get => _userId; set => _userId = value; }
        public string DocumentNumber { get => _documentNumber; set => _documentNumber = value; }
        public DateTime DocumentDate { get => _documentDate; set => _documentDate = value; }
        public string SupplierName { get => _supplierName; set => _supplierName = value; }
        public string SupplierCode { get => _supplierCode; set => _supplierCode = value; }
        public string DepositDescription { get => _depositDescription; set => _depositDescription = value; }
        public string PaymentMethodDescription { get => _paymentMethodDescription; set => _paymentMethodDescription = value; }
        public string TransportTypeDescription { get => _transportTypeDescription; set => _transportTypeDescription = value; }
        public string CarriageTypeDescription { get => _carriageTypeDescription; set => _carriageTypeDescription = value; }
        public string CurrencyDescription { get => _currencyDescription; set => _currencyDescription = value; }
        public decimal? ExchangeRateValue { get => _exchangeRateValue; set => _exchangeRateValue = value; }
        public string Discounts { get => _discounts; set => _discounts = value; }
        public string RDA { get => _rDA; set => _rDA = value; }
        public string StateDescription { get => _stateDescription; set => _stateDescription = value; }
        public string Username { get => _username; set => _username = value; }
        public decimal? Total { get => _total; set => _total = value; }
        public decimal? ExchangedTotal { get => _exchangedTotal; set => _exchangedTotal = value; }
        public bool IsCurrencyDefault { get => _isCurrencyDefault; set => _isCurrencyDefault = value; }
        public string CurrencySymbol { get => _currencySymbol; set => _currencySymbol = value; }
        public int? SupplierStatisticalGroupId { get => _supplierStatisticalGroupId; set => _supplierStatisticalGroupId = value; }
        public string SupplierName2 { get => _supplierName2; set => _supplierName2 = value; }
        public string SupplierName3 { get => _supplierName3; set => _supplierName3 = value; }
        public int PurchaseOrderReasonId { get => _purchaseOrderReasonId; set => _purchaseOrderReasonId = value; }
        public bool IsSubcontractorWork { get => _isSubcontractorWork; set => _isSubcontractorWork = value; }
        public int PurchaseOrderStatusId { get => _purchaseOrderStatusId; set => _purchaseOrderStatusId = value; }
        public string PurchaseOrderStatusColor { get => _purchaseOrderStatusColor; set => _purchaseOrderStatusColor = value; }
        public string PurchaseOrderStatusFullName { get => _purchaseOrderStatusFullName; set => _purchaseOrderStatusFullName = value; }
        public int? SeriesId { get => _seriesId; set => _seriesId = value; }
        public string SeriesDescription { get => _seriesDescription; set => _seriesDescription = value; }
        /// <summary>
        /// Treats StateDescription as a resource key and resolves it for the current UI culture.
        /// GetString returns null when no resource has that key, and ResourceManager throws
        /// ArgumentNullException when the key itself is null.
        /// </summary>
        public string TranslatedState
        {
            get
            {
                return Infralution.Localization.Wpf.Properties.Resources.ResourceManager
                    .GetString(this.StateDescription);
            }
        }

        /// <summary>
        /// "First" means the collection's current order, with no sorting by any field. An order
        /// without rows yields an empty string instead of null, though a first row whose
        /// Description1 is null still yields null.
        /// </summary>
        public string FirstRowDescription
        {
            get
            {
                if (!this.PurchaseOrderRowItems.Any())
                {
                    return "";
                }
                return this.PurchaseOrderRowItems.First().Description1;
            }
        }

        /// <summary>
        /// Follows the same rule as FirstRowDescription, applied to the first row's ProductCode.
        /// </summary>
        public string FirstRowCode
        {
            get
            {
                if (!this.PurchaseOrderRowItems.Any())
                {
                    return "";
                }
                return this.PurchaseOrderRowItems.First().ProductCode;
            }
        }
        /// <summary>
        /// All returns true for an empty sequence, so an order with no rows reports closed. One
        /// open row among five makes it false.
        /// </summary>
        public bool IsClosed
        {
            get
            {
                return PurchaseOrderRowItems.All(x => x.IsClosed);
            }
        }
        /// <summary>
        /// Every row-based getter above calls LINQ on this directly, so it must stay non-null when
        /// replaced through the setter.
        /// </summary>
        public virtual ObservableCollection<PurchaseOrderRowItem> PurchaseOrderRowItems { get; set; }
        public PurchaseOrderItem()
        {
            PurchaseOrderRowItems = new ObservableCollection<PurchaseOrderRowItem>();
        }
        /// <summary>
        /// Plain auto-property stored with the order and not derived from PurchaseOrderReasonId.
        /// </summary>
        public string PurchaseOrderReasonDescription { get; set; }
    }
}
