using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Supplier : BaseEntity
    {
        private string _accountingAccount;
        private string _accountingCounterpart;
        private decimal? _accountingRisk;
        private string _address;
        private decimal? _advanceAccountingRisk;
        private decimal? _bankCreditLimit;
        private int? _bankId;
        private string _cap;
        private int? _carriageTypeId;
        private int? _certificationId;
        private int _cityId;
        private string _code;
        private decimal? _creditLimit;
        private int? _currencyId;
        private int _deadlineId;
        private int? _declarationId;
        private int _deliveryDateTypeId;
        private int? _deliveryDateTypeIdComboBoxItemId;
        private int? _depositId;
        private decimal? _discount1;
        private decimal? _discount2;
        private decimal? _distance;
        private string _drCorrCode;
        private string _email;
        private decimal? _expiredAccountingRisk;
        private string _externalCode;
        private string _faxNumber;
        private string _fiscalCode;
        private string _iban;
        private string _irpfKey;
        private string _irpfSubKey;
        private bool _isBroker;
        private bool _isTrayAssembly;
        private int? _leadTime;
        private string _name1;
        private string _name2;
        private string _name3;
        private int? _palletServiceId;
        private int? _palletServiceIdComboBoxItemId;
        private string _payDay1;
        private int? _paymentMethodId;
        private decimal? _pendingOrdersRisk;
        private string _phoneNumber;
        private int? _salesAgentId;
        private decimal? _shippedRisk;
        private decimal? _stockRisk;
        private int? _suppliersStatisticalGroupId;
        private string _swiftCode;
        private int? _transportTypeId;
        private int? _vatId;
        private string _vatNumber;
        private bool _createPurchaseOrderFromTrip;
        private int? _languageId;
        private decimal? _maxSheetLength;
        private decimal? _maxSheetWidth;
        private decimal? _minSheetLength;
        private decimal? _minSheetWidth;
        private int? _originIvaId;
        private bool _shouldGeneratePrePallets;
        private int? _statisticalGroupId;
        private int? _supplierTypeId;
        private decimal? _irpf;
        private decimal? _latitude;
        private decimal? _longitude;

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
            set { SetProperty(ref _accountingAccount, value, nameof(AccountingAccount)); }
        }

        public string AccountingCounterpart
        {
            get { return _accountingCounterpart; }
            set { SetProperty(ref _accountingCounterpart, value, nameof(AccountingCounterpart)); }
        }

        public decimal? AccountingRisk
        {
            get { return _accountingRisk; }
            set { SetProperty(ref _accountingRisk, value, nameof(AccountingRisk)); }
        }

        public string Address
        {
            get { return _address; }
            set { SetProperty(ref _address, value, nameof(Address)); }
        }

        public decimal? AdvanceAccountingRisk
        {
            get { return _advanceAccountingRisk; }
            set { SetProperty(ref _advanceAccountingRisk, value, nameof(AdvanceAccountingRisk)); }
        }

        public decimal? BankCreditLimit
        {
            get { return _bankCreditLimit; }
            set { SetProperty(ref _bankCreditLimit, value, nameof(BankCreditLimit)); }
        }

        public int? BankId
        {
            get { return _bankId; }
            set { SetProperty(ref _bankId, value, nameof(BankId)); }
        }

        public string Cap
        {
            get { return _cap; }
            set { SetProperty(ref _cap, value, nameof(Cap)); }
        }

        public int? CarriageTypeId
        {
            get { return _carriageTypeId; }
            set { SetProperty(ref _carriageTypeId, value, nameof(CarriageTypeId)); }
        }

        public int? CertificationId
        {
            get { return _certificationId; }
            set { SetProperty(ref _certificationId, value, nameof(CertificationId)); }
        }

        public int CityId
        {
            get { return _cityId; }
            set { SetProperty(ref _cityId, value, nameof(CityId)); }
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, nameof(Code)); }
        }

        public decimal? CreditLimit
        {
            get { return _creditLimit; }
            set { SetProperty(ref _creditLimit, value, nameof(CreditLimit)); }
        }

        public int? CurrencyId
        {
            get { return _currencyId; }
            set { SetProperty(ref _currencyId, value, nameof(CurrencyId)); }
        }

        public int DeadlineId
        {
            get { return _deadlineId; }
            set { SetProperty(ref _deadlineId, value, nameof(DeadlineId)); }
        }

        public int? DeclarationId
        {
            get { return _declarationId; }
            set { SetProperty(ref _declarationId, value, nameof(DeclarationId)); }
        }

        public int DeliveryDateTypeId
        {
            get { return _deliveryDateTypeId; }
            set { SetProperty(ref _deliveryDateTypeId, value, nameof(DeliveryDateTypeId)); }
        }

        public int? DeliveryDateTypeIdComboBoxItemId
        {
            get { return _deliveryDateTypeIdComboBoxItemId; }
            set { SetProperty(ref _deliveryDateTypeIdComboBoxItemId, value, nameof(DeliveryDateTypeIdComboBoxItemId)); }
        }

        public int? DepositId
        {
            get { return _depositId; }
            set { SetProperty(ref _depositId, value, nameof(DepositId)); }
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

        public decimal? Distance
        {
            get { return _distance; }
            set { SetProperty(ref _distance, value, nameof(Distance)); }
        }

        public string DrCorrCode
        {
            get { return _drCorrCode; }
            set { SetProperty(ref _drCorrCode, value, nameof(DrCorrCode)); }
        }

        public string Email
        {
            get { return _email; }
            set { SetProperty(ref _email, value, nameof(Email)); }
        }

        public decimal? ExpiredAccountingRisk
        {
            get { return _expiredAccountingRisk; }
            set { SetProperty(ref _expiredAccountingRisk, value, nameof(ExpiredAccountingRisk)); }
        }

        public string ExternalCode
        {
            get { return _externalCode; }
            set { SetProperty(ref _externalCode, value, nameof(ExternalCode)); }
        }

        public string FaxNumber
        {
            get { return _faxNumber; }
            set { SetProperty(ref _faxNumber, value, nameof(FaxNumber)); }
        }

        public string FiscalCode
        {
            get { return _fiscalCode; }
            set { SetProperty(ref _fiscalCode, value, nameof(FiscalCode)); }
        }

        public string Iban
        {
            get { return _iban; }
            set { SetProperty(ref _iban, value, nameof(Iban)); }
        }

        public string IrpfKey
        {
            get { return _irpfKey; }
            set { SetProperty(ref _irpfKey, value, nameof(IrpfKey)); }
        }

        public string IrpfSubKey
        {
            get { return _irpfSubKey; }
            set { SetProperty(ref _irpfSubKey, value, nameof(IrpfSubKey)); }
        }

        public bool IsBroker
        {
            get { return _isBroker; }
            set { SetProperty(ref _isBroker, value, nameof(IsBroker)); }
        }

        public bool IsTrayAssembly
        {
            get { return _isTrayAssembly; }
            set { SetProperty(ref _isTrayAssembly, value, nameof(IsTrayAssembly)); }
        }

        public int? LeadTime
        {
            get { return _leadTime; }
            set { SetProperty(ref _leadTime, value, nameof(LeadTime)); }
        }

        public string Name1
        {
            get { return _name1; }
            set { SetProperty(ref _name1, value, nameof(Name1)); }
        }

        public string Name2
        {
            get { return _name2; }
            set { SetProperty(ref _name2, value, nameof(Name2)); }
        }

        public string Name3
        {
            get { return _name3; }
            set { SetProperty(ref _name3, value, nameof(Name3)); }
        }

        public int? PalletServiceId
        {
            get { return _palletServiceId; }
            set { SetProperty(ref _palletServiceId, value, nameof(PalletServiceId)); }
        }

        public int? PalletServiceIdComboBoxItemId
        {
            get { return _palletServiceIdComboBoxItemId; }
            set { SetProperty(ref _palletServiceIdComboBoxItemId, value, nameof(PalletServiceIdComboBoxItemId)); }
        }

        public string PayDay1
        {
            get { return _payDay1; }
            set { SetProperty(ref _payDay1, value, nameof(PayDay1)); }
        }

        public int? PaymentMethodId
        {
            get { return _paymentMethodId; }
            set { SetProperty(ref _paymentMethodId, value, nameof(PaymentMethodId)); }
        }

        public decimal? PendingOrdersRisk
        {
            get { return _pendingOrdersRisk; }
            set { SetProperty(ref _pendingOrdersRisk, value, nameof(PendingOrdersRisk)); }
        }

        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set { SetProperty(ref _phoneNumber, value, nameof(PhoneNumber)); }
        }

        public int? SalesAgentId
        {
            get { return _salesAgentId; }
            set { SetProperty(ref _salesAgentId, value, nameof(SalesAgentId)); }
        }

        public decimal? ShippedRisk
        {
            get { return _shippedRisk; }
            set { SetProperty(ref _shippedRisk, value, nameof(ShippedRisk)); }
        }

        public decimal? StockRisk
        {
            get { return _stockRisk; }
            set { SetProperty(ref _stockRisk, value, nameof(StockRisk)); }
        }

        public int? SuppliersStatisticalGroupId
        {
            get { return _suppliersStatisticalGroupId; }
            set { SetProperty(ref _suppliersStatisticalGroupId, value, nameof(SuppliersStatisticalGroupId)); }
        }

        public string SwiftCode
        {
            get { return _swiftCode; }
            set { SetProperty(ref _swiftCode, value, nameof(SwiftCode)); }
        }

        public int? TransportTypeId
        {
            get { return _transportTypeId; }
            set { SetProperty(ref _transportTypeId, value, nameof(TransportTypeId)); }
        }

        public int? VatId
        {
            get { return _vatId; }
            set { SetProperty(ref _vatId, value, nameof(VatId)); }
        }

        public string VatNumber
        {
            get { return _vatNumber; }
            set { SetProperty(ref _vatNumber, value, nameof(VatNumber)); }
        }

        public bool CreatePurchaseOrderFromTrip
        {
            get { return _createPurchaseOrderFromTrip; }
            set { SetProperty(ref _createPurchaseOrderFromTrip, value, nameof(CreatePurchaseOrderFromTrip)); }
        }

        public int? LanguageId
        {
            get { return _languageId; }
            set { SetProperty(ref _languageId, value, nameof(LanguageId)); }
        }

        public decimal? MaxSheetLength
        {
            get { return _maxSheetLength; }
            set { SetProperty(ref _maxSheetLength, value, nameof(MaxSheetLength)); }
        }

        public decimal? MaxSheetWidth
        {
            get { return _maxSheetWidth; }
            set { SetProperty(ref _maxSheetWidth, value, nameof(MaxSheetWidth)); }
        }

        public decimal? MinSheetLength
        {
            get { return _minSheetLength; }
            set { SetProperty(ref _minSheetLength, value, nameof(MinSheetLength)); }
        }

        public decimal? MinSheetWidth
        {
            get { return _minSheetWidth; }
            set { SetProperty(ref _minSheetWidth, value, nameof(MinSheetWidth)); }
        }

        public int? OriginIvaId
        {
            get { return _originIvaId; }
            set { SetProperty(ref _originIvaId, value, nameof(OriginIvaId)); }
        }

        public bool ShouldGeneratePrePallets
        {
            get { return _shouldGeneratePrePallets; }
            set { SetProperty(ref _shouldGeneratePrePallets, value, nameof(ShouldGeneratePrePallets)); }
        }

        public int? StatisticalGroupId
        {
            get { return _statisticalGroupId; }
            set { SetProperty(ref _statisticalGroupId, value, nameof(StatisticalGroupId)); }
        }

        public int? SupplierTypeId
        {
            get { return _supplierTypeId; }
            set { SetProperty(ref _supplierTypeId, value, nameof(SupplierTypeId)); }
        }

        public decimal? Irpf
        {
            get { return _irpf; }
            set { SetProperty(ref _irpf, value, nameof(Irpf)); }
        }

        public decimal? Latitude
        {
            get { return _latitude; }
            set { SetProperty(ref _latitude, value, nameof(Latitude)); }
        }

        public decimal? Longitude
        {
            get { return _longitude; }
            set { SetProperty(ref _longitude, value, nameof(Longitude)); }
        }

        public virtual Bank Bank { get; set; }
        public virtual CarriageType CarriageType { get; set; }
        public virtual City City { get; set; }
        public virtual Currency Currency { get; set; }
        public virtual Deadline Deadline { get; set; }
        public virtual ComboBoxItem DeliveryDateTypeIdComboBoxItem { get; set; }
        public virtual Deposit Deposit { get; set; }
        public virtual ComboBoxItem PalletServiceIdComboBoxItem { get; set; }
        public virtual PaymentMethod PaymentMethod { get; set; }
        public virtual SalesAgent SalesAgent { get; set; }
        public virtual SuppliersStatisticalGroup SuppliersStatisticalGroup { get; set; }
        public virtual TransportType TransportType { get; set; }
        public virtual Vat Vat { get; set; }
        public virtual ObservableCollection<AddressBook> AddressBooks { get; set; }
        public virtual ObservableCollection<ProductCategoryDiscount> ProductCategoryDiscounts { get; set; }
        public virtual ObservableCollection<SupplierExtraCost> SupplierExtraCosts { get; set; }
        public virtual ObservableCollection<SupplierPlant> SupplierPlants { get; set; }
        public virtual Certification Certification { get; set; }
    }
}
