/*
 * Holds one supplier record: names, address and contact data, bank and tax codes, payment and
 * delivery terms, discounts, risk and credit amounts, sheet size limits and a geographic position.
 * Every scalar value is assigned through SetProperty of BaseEntity. Related records appear both as
 * ids and as virtual navigation properties, and this class does not keep the two in step. The
 * constructor creates the four child lists as empty ObservableCollection instances, which report
 * additions and removals to observers. Nullable fields hold optional values, while plain int and
 * bool fields read 0 or false when unset.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A supplier: address, commercial terms, credit and risk limits, deposit, transport and contacts.
    /// </summary>
    public class Supplier : BaseEntity
    {
        /// <summary>
        /// Account and counterpart codes are free strings, and nothing here checks their format.
        /// </summary>
        private string _accountingAccount;
        private string _accountingCounterpart;
        /// <summary>
        /// The risk amounts are nullable decimals, so null and a recorded zero are different
        /// values. Any sum over them must decide how to treat null, because lifted decimal addition
        /// gives null: 100 + null yields null, not 100.
        /// </summary>
        private decimal? _accountingRisk;
        private string _address;
        private decimal? _advanceAccountingRisk;
        /// <summary>
        /// Bank credit limit and credit limit are two independent values, and nothing here compares
        /// them with each other or with the risk amounts.
        /// </summary>
        private decimal? _bankCreditLimit;
        private int? _bankId;
        /// <summary>
        /// A string, so any leading zeros are kept as entered.
        /// </summary>
        private string _cap;
        private int? _carriageTypeId;
        private int? _certificationId;
        /// <summary>
        /// CityId, DeadlineId and DeliveryDateTypeId are plain ints, so a new supplier reads 0 for
        /// each until set. Their navigation properties stay null until assigned.
        /// </summary>
        private int _cityId;
        private string _code;
        private decimal? _creditLimit;
        private int? _currencyId;
        private int _deadlineId;
        private int? _declarationId;
        private int _deliveryDateTypeId;
        /// <summary>
        /// A second, nullable value next to DeliveryDateTypeId. The two are stored separately, and
        /// setting one leaves the other unchanged.
        /// </summary>
        private int? _deliveryDateTypeIdComboBoxItemId;
        private int? _depositId;
        /// <summary>
        /// Two discount values stored as given. Nothing here combines them or limits their range,
        /// so any decimal, negative included, is accepted.
        /// </summary>
        private decimal? _discount1;
        private decimal? _discount2;
        /// <summary>
        /// Nullable decimal with no unit fixed by this class, where null means no distance was
        /// entered.
        /// </summary>
        private decimal? _distance;
        private string _drCorrCode;
        private string _email;
        private decimal? _expiredAccountingRisk;
        private string _externalCode;
        private string _faxNumber;
        private string _fiscalCode;
        /// <summary>
        /// IBAN and SWIFT code are plain strings with no format check in the setter.
        /// </summary>
        private string _iban;
        private string _irpfKey;
        private string _irpfSubKey;
        /// <summary>
        /// Flags are plain bools and read false on a new supplier.
        /// </summary>
        private bool _isBroker;
        private bool _isTrayAssembly;
        /// <summary>
        /// Nullable int, so null means no lead time, which is a different value from a lead time of
        /// 0.
        /// </summary>
        private int? _leadTime;
        /// <summary>
        /// Three name lines stored separately, and nothing here joins them into one display name.
        /// </summary>
        private string _name1;
        private string _name2;
        private string _name3;
        private int? _palletServiceId;
        /// <summary>
        /// Works like DeliveryDateTypeIdComboBoxItemId: a value stored separately from
        /// PalletServiceId.
        /// </summary>
        private int? _palletServiceIdComboBoxItemId;
        /// <summary>
        /// Stored as text, not as a number or date, so any parsing happens where it is read.
        /// </summary>
        private string _payDay1;
        private int? _paymentMethodId;
        private decimal? _pendingOrdersRisk;
        private string _phoneNumber;
        /// <summary>
        /// Nullable, so a supplier may have no agent. The SalesAgent navigation is a separate
        /// property and is not cleared here when this id is set to null.
        /// </summary>
        private int? _salesAgentId;
        private decimal? _shippedRisk;
        private decimal? _stockRisk;
        private int? _suppliersStatisticalGroupId;
        private string _swiftCode;
        private int? _transportTypeId;
        /// <summary>
        /// VatId has a Vat navigation property, while VatNumber is a free string with no link to
        /// it.
        /// </summary>
        private int? _vatId;
        private string _vatNumber;
        private bool _createPurchaseOrderFromTrip;
        /// <summary>
        /// LanguageId has only the id, with no navigation property in this class.
        /// </summary>
        private int? _languageId;
        /// <summary>
        /// The four sheet bounds are separate nullable decimals, and each is stored as given.
        /// Nothing here relates a minimum to its maximum, so the caller must decide whether a null
        /// bound means no limit or a missing value.
        /// </summary>
        private decimal? _maxSheetLength;
        private decimal? _maxSheetWidth;
        private decimal? _minSheetLength;
        private decimal? _minSheetWidth;
        private int? _originIvaId;
        private bool _shouldGeneratePrePallets;
        /// <summary>
        /// StatisticalGroupId and SuppliersStatisticalGroupId are two different values, and only
        /// the latter has a navigation property in this class.
        /// </summary>
        private int? _statisticalGroupId;
        private int? _supplierTypeId;
        /// <summary>
        /// A nullable decimal set independently of the text fields IrpfKey and IrpfSubKey, and the
        /// three are not checked against each other.
        /// </summary>
        private decimal? _irpf;
        /// <summary>
        /// Latitude and longitude are separate nullable decimals, and a supplier with only one of
        /// them set is stored as is. Code that works with the position must check both for null.
        /// </summary>
        private decimal? _latitude;
        private decimal? _longitude;

        /// <summary>
        /// Starts each child list empty so items can be added right away. The lists can still be
        /// replaced through their public setters.
        /// </summary>
        public Supplier()
        {
            AddressBooks = new ObservableCollection<AddressBook>();
            ProductCategoryDiscounts = new ObservableCollection<ProductCategoryDiscount>();
            SupplierExtraCosts = new ObservableCollection<SupplierExtraCost>();
            SupplierPlants = new ObservableCollection<SupplierPlant>();
        }

        public string AccountingAccount
        {
            get { return _accountingAccount; }
            set { SetProperty(ref _accountingAccount, value); }
        }

        public string AccountingCounterpart
        {
            get { return _accountingCounterpart; }
            set { SetProperty(ref _accountingCounterpart, value); }
        }

        public decimal? AccountingRisk
        {
            get { return _accountingRisk; }
            set { SetProperty(ref _accountingRisk, value); }
        }

        public string Address
        {
            get { return _address; }
            set { SetProperty(ref _address, value); }
        }

        public decimal? AdvanceAccountingRisk
        {
            get { return _advanceAccountingRisk; }
            set { SetProperty(ref _advanceAccountingRisk, value); }
        }

        public decimal? BankCreditLimit
        {
            get { return _bankCreditLimit; }
            set { SetProperty(ref _bankCreditLimit, value); }
        }

        public int? BankId
        {
            get { return _bankId; }
            set { SetProperty(ref _bankId, value); }
        }

        public string Cap
        {
            get { return _cap; }
            set { SetProperty(ref _cap, value); }
        }

        public int? CarriageTypeId
        {
            get { return _carriageTypeId; }
            set { SetProperty(ref _carriageTypeId, value); }
        }

        public int? CertificationId
        {
            get { return _certificationId; }
            set { SetProperty(ref _certificationId, value); }
        }

        public int CityId
        {
            get { return _cityId; }
            set { SetProperty(ref _cityId, value); }
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public decimal? CreditLimit
        {
            get { return _creditLimit; }
            set { SetProperty(ref _creditLimit, value); }
        }

        public int? CurrencyId
        {
            get { return _currencyId; }
            set { SetProperty(ref _currencyId, value); }
        }

        public int DeadlineId
        {
            get { return _deadlineId; }
            set { SetProperty(ref _deadlineId, value); }
        }

        public int? DeclarationId
        {
            get { return _declarationId; }
            set { SetProperty(ref _declarationId, value); }
        }

        public int DeliveryDateTypeId
        {
            get { return _deliveryDateTypeId; }
            set { SetProperty(ref _deliveryDateTypeId, value); }
        }

        public int? DeliveryDateTypeIdComboBoxItemId
        {
            get { return _deliveryDateTypeIdComboBoxItemId; }
            set { SetProperty(ref _deliveryDateTypeIdComboBoxItemId, value); }
        }

        public int? DepositId
        {
            get { return _depositId; }
            set { SetProperty(ref _depositId, value); }
        }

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

        public decimal? Distance
        {
            get { return _distance; }
            set { SetProperty(ref _distance, value); }
        }

        public string DrCorrCode
        {
            get { return _drCorrCode; }
            set { SetProperty(ref _drCorrCode, value); }
        }

        public string Email
        {
            get { return _email; }
            set { SetProperty(ref _email, value); }
        }

        public decimal? ExpiredAccountingRisk
        {
            get { return _expiredAccountingRisk; }
            set { SetProperty(ref _expiredAccountingRisk, value); }
        }

        public string ExternalCode
        {
            get { return _externalCode; }
            set { SetProperty(ref _externalCode, value); }
        }

        public string FaxNumber
        {
            get { return _faxNumber; }
            set { SetProperty(ref _faxNumber, value); }
        }

        public string FiscalCode
        {
            get { return _fiscalCode; }
            set { SetProperty(ref _fiscalCode, value); }
        }

        public string Iban
        {
            get { return _iban; }
            set { SetProperty(ref _iban, value); }
        }

        public string IrpfKey
        {
            get { return _irpfKey; }
            set { SetProperty(ref _irpfKey, value); }
        }

        public string IrpfSubKey
        {
            get { return _irpfSubKey; }
            set { SetProperty(ref _irpfSubKey, value); }
        }

        public bool IsBroker
        {
            get { return _isBroker; }
            set { SetProperty(ref _isBroker, value); }
        }

        public bool IsTrayAssembly
        {
            get { return _isTrayAssembly; }
            set { SetProperty(ref _isTrayAssembly, value); }
        }

        public int? LeadTime
        {
            get { return _leadTime; }
            set { SetProperty(ref _leadTime, value); }
        }

        public string Name1
        {
            get { return _name1; }
            set { SetProperty(ref _name1, value); }
        }

        public string Name2
        {
            get { return _name2; }
            set { SetProperty(ref _name2, value); }
        }

        public string Name3
        {
            get { return _name3; }
            set { SetProperty(ref _name3, value); }
        }

        public int? PalletServiceId
        {
            get { return _palletServiceId; }
            set { SetProperty(ref _palletServiceId, value); }
        }

        public int? PalletServiceIdComboBoxItemId
        {
            get { return _palletServiceIdComboBoxItemId; }
            set { SetProperty(ref _palletServiceIdComboBoxItemId, value); }
        }

        public string PayDay1
        {
            get { return _payDay1; }
            set { SetProperty(ref _payDay1, value); }
        }

        public int? PaymentMethodId
        {
            get { return _paymentMethodId; }
            set { SetProperty(ref _paymentMethodId, value); }
        }

        public decimal? PendingOrdersRisk
        {
            get { return _pendingOrdersRisk; }
            set { SetProperty(ref _pendingOrdersRisk, value); }
        }

        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set { SetProperty(ref _phoneNumber, value); }
        }

        public int? SalesAgentId
        {
            get { return _salesAgentId; }
            set { SetProperty(ref _salesAgentId, value); }
        }

        public decimal? ShippedRisk
        {
            get { return _shippedRisk; }
            set { SetProperty(ref _shippedRisk, value); }
        }

        public decimal? StockRisk
        {
            get { return _stockRisk; }
            set { SetProperty(ref _stockRisk, value); }
        }

        public int? SuppliersStatisticalGroupId
        {
            get { return _suppliersStatisticalGroupId; }
            set { SetProperty(ref _suppliersStatisticalGroupId, value); }
        }

        public string SwiftCode
        {
            get { return _swiftCode; }
            set { SetProperty(ref _swiftCode, value); }
        }

        public int? TransportTypeId
        {
            get { return _transportTypeId; }
            set { SetProperty(ref _transportTypeId, value); }
        }

        public int? VatId
        {
            get { return _vatId; }
            set { SetProperty(ref _vatId, value); }
        }

        public string VatNumber
        {
            get { return _vatNumber; }
            set { SetProperty(ref _vatNumber, value); }
        }

        public bool CreatePurchaseOrderFromTrip
        {
            get { return _createPurchaseOrderFromTrip; }
            set { SetProperty(ref _createPurchaseOrderFromTrip, value); }
        }

        public int? LanguageId
        {
            get { return _languageId; }
            set { SetProperty(ref _languageId, value); }
        }

        public decimal? MaxSheetLength
        {
            get { return _maxSheetLength; }
            set { SetProperty(ref _maxSheetLength, value); }
        }

        public decimal? MaxSheetWidth
        {
            get { return _maxSheetWidth; }
            set { SetProperty(ref _maxSheetWidth, value); }
        }

        public decimal? MinSheetLength
        {
            get { return _minSheetLength; }
            set { SetProperty(ref _minSheetLength, value); }
        }

        public decimal? MinSheetWidth
        {
            get { return _minSheetWidth; }
            set { SetProperty(ref _minSheetWidth, value); }
        }

        public int? OriginIvaId
        {
            get { return _originIvaId; }
            set { SetProperty(ref _originIvaId, value); }
        }

        public bool ShouldGeneratePrePallets
        {
            get { return _shouldGeneratePrePallets; }
            set { SetProperty(ref _shouldGeneratePrePallets, value); }
        }

        public int? StatisticalGroupId
        {
            get { return _statisticalGroupId; }
            set { SetProperty(ref _statisticalGroupId, value); }
        }

        public int? SupplierTypeId
        {
            get { return _supplierTypeId; }
            set { SetProperty(ref _supplierTypeId, value); }
        }

        public decimal? Irpf
        {
            get { return _irpf; }
            set { SetProperty(ref _irpf, value); }
        }

        public decimal? Latitude
        {
            get { return _latitude; }
            set { SetProperty(ref _latitude, value); }
        }

        public decimal? Longitude
        {
            get { return _longitude; }
            set { SetProperty(ref _longitude, value); }
        }

        /// <summary>
        /// Navigation properties are null on a new supplier and are virtual, so a derived type can
        /// override them.
        /// </summary>
        public virtual Bank Bank { get; set; }
        public virtual CarriageType CarriageType { get; set; }
        public virtual City City { get; set; }
        public virtual Currency Currency { get; set; }
        public virtual Deadline Deadline { get; set; }
        /// <summary>
        /// Both ComboBoxItem navigations share one type, so each use needs its own property to tell
        /// them apart.
        /// </summary>
        public virtual ComboBoxItem DeliveryDateTypeIdComboBoxItem { get; set; }
        public virtual Deposit Deposit { get; set; }
        public virtual ComboBoxItem PalletServiceIdComboBoxItem { get; set; }
        public virtual PaymentMethod PaymentMethod { get; set; }
        public virtual SalesAgent SalesAgent { get; set; }
        public virtual SuppliersStatisticalGroup SuppliersStatisticalGroup { get; set; }
        public virtual TransportType TransportType { get; set; }
        public virtual Vat Vat { get; set; }
        /// <summary>
        /// ObservableCollection raises CollectionChanged on add, remove and clear, so observers see
        /// list changes without a reload.
        /// </summary>
        public virtual ObservableCollection<AddressBook> AddressBooks { get; set; }
        public virtual ObservableCollection<ProductCategoryDiscount> ProductCategoryDiscounts { get; set; }
        public virtual ObservableCollection<SupplierExtraCost> SupplierExtraCosts { get; set; }
        public virtual ObservableCollection<SupplierPlant> SupplierPlants { get; set; }
        public virtual Certification Certification { get; set; }
    }
}
