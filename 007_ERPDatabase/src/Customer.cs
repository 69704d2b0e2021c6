using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Customer : BaseEntity
    {
        private decimal? _accountingRisk;
        private string _address;
        private decimal? _advanceAccountingRisk;
        private decimal? _bankCreditLimit;
        private int? _bankId;
        private int? _blockId;
        private int? _blockIdComboBoxItemId;
        private string _cap;
        private int? _carriageTypeId;
        private decimal? _cashRisk;
        private int _chargeTypeId;
        private int _cityId;
        private string _code;
        private int? _commercial2Id;
        private int? _commercial3Id;
        private int? _commercialId;
        private int? _conaiCeiling;
        private decimal? _creditLimit;
        private int? _currencyId;
        private decimal _customLabelQuantity;
        private string _customLabelType;
        private int? _customerStatusId;
        private int _customerTypeId;
        private int? _customerTypeIdComboBoxItemId;
        private int? _customersStatisticalGroupId;
        private int _deadlineId;
        private int? _defaultCertificationId;
        private int _defaultOrderTemplateId;
        private int? _defaultSheetsOrderMeasureUnitId;
        private int? _defaultTransactionTypeId;
        private int? _deliveryModeId;
        private int? _depositId;
        private decimal? _discount1;
        private decimal? _discount2;
        private decimal? _distance;
        private string _email;
        private decimal? _expensesRisk;
        private decimal? _expiredAccountingRisk;
        private string _externalCode;
        private string _faxNumber;
        private string _fiscalCode;
        private bool _hasEnvironmentCost;
        private string _iban;
        private string _insurancePolicy;
        private int? _insuranceSupplierId;
        private int? _invoiceCustomerId;
        private int? _invoicePeriodId;
        private bool _isActive;
        private bool _isBlockIdManual;
        private bool _isExonerated;
        private bool _isLeadTimeBlocking;
        private bool? _isPalletStrapped;
        private bool? _isPalletWrapped;
        private bool _isRiskBlockingsBypassActive;
        private int? _lastFinancialReportYear;
        private DateTime? _lastReliabilityIndexUpdate;
        private int? _leadTime;
        private decimal _maxOutboundAmount;
        private int? _maxPalletsPerProductTransactionRow;
        private int? _maxRowsPerProductTransaction;
        private bool _mustShipSameProduct;
        private string _name1;
        private string _name2;
        private string _name3;
        private bool _onlyUseBomQuantityPerPallet;
        private int? _orderAdmissionId;
        private int _orderConfirmationRuleId;
        private int? _orderConfirmationRuleIdComboBoxItemId;
        private int? _oversize1;
        private int? _oversize2;
        private int? _palletMaxHeight;
        private int? _palletServiceId;
        private int? _palletServiceIdComboBoxItemId;
        private int? _palletTypeId;
        private int _paymentMethodId;
        private decimal? _pendingOrdersRisk;
        private string _phoneNumber;
        private bool _priceInDocuments;
        private string _privateCode;
        private int _producingCustomerTypeId;
        private string _prospectConversionCode;
        private DateTime _prospectConversionDateTime;
        private int? _rateId;
        private string _reliabilityIndex;
        private int? _risk30;
        private int? _salesAgent2Id;
        private int? _salesAgentId;
        private decimal? _shippedRisk;
        private bool _shouldIgnoreOnStatistics;
        private bool _shouldPrintConaiDetail;
        private bool _shouldPrintQualityOnQuotes;
        private decimal _standardLabelQuantity;
        private string _standardLabelType;
        private int? _statisticalGroupId;
        private decimal? _stockRisk;
        private int? _strappingTypeId;
        private int? _toleranceType;
        private int? _transportAreaId;
        private int? _transportTypeId;
        private decimal? _unpaidBillsRisk;
        private int? _vatId;
        private string _vatNumber;
        private int? _wrappingTypeId;
        private int? _chargeTransactionTypeId;
        private int? _counterId;
        private int? _documentTypeId;
        private string _swiftCode;
        private int? _vehicleTypeId;
        private string _accountingAccount;
        private string _exonerationLetter;
        private string _factoringContract;
        private decimal? _financeCharge;
        private decimal? _insuranceAmountAwarded;
        private string _insuranceGroup;
        private decimal? _latitude;
        private decimal? _longitude;
        private string _ourDeclaration;
        private decimal? _overTolerancePercent;
        private decimal? _safeCharge;
        private decimal? _underTolerancePercent;
        private string _yourDeclaration;
        private bool _isCqNeeded;

        public Customer()
        {
            CustomerStatusesHistory = new ObservableCollection<CustomerStatusHistory>();
            AddressBooks = new ObservableCollection<AddressBook>();
            CustomerConaiCeilings = new ObservableCollection<CustomerConaiCeiling>();
            CustomerDestinations = new ObservableCollection<CustomerDestination>();
            CustomerMarkUps = new ObservableCollection<CustomerMarkUp>();
            ProductReferences = new ObservableCollection<ProductCustomerReference>();
            CustomerMinimumMargins = new ObservableCollection<CustomerMinimumMargin>();
            CustomerPalletizations = new ObservableCollection<CustomerPalletization>();
            CustomerPriceAdjustments = new ObservableCollection<CustomerPriceAdjustment>();
            CustomerSeries = new ObservableCollection<CustomerSeries>();
            CustomerTolerances = new ObservableCollection<CustomerTolerance>();
            Distances = new ObservableCollection<Distance>();
            PalletMovementCustomRules = new ObservableCollection<PalletMovementCustomRule>();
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

        public int? BlockId
        {
            get { return _blockId; }
            set { SetProperty(ref _blockId, value, nameof(BlockId)); }
        }

        public int? BlockIdComboBoxItemId
        {
            get { return _blockIdComboBoxItemId; }
            set { SetProperty(ref _blockIdComboBoxItemId, value, nameof(BlockIdComboBoxItemId)); }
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

        public decimal? CashRisk
        {
            get { return _cashRisk; }
            set { SetProperty(ref _cashRisk, value, nameof(CashRisk)); }
        }

        public int ChargeTypeId
        {
            get { return _chargeTypeId; }
            set { SetProperty(ref _chargeTypeId, value, nameof(ChargeTypeId)); }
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

        public int? Commercial2Id
        {
            get { return _commercial2Id; }
            set { SetProperty(ref _commercial2Id, value, nameof(Commercial2Id)); }
        }

        public int? Commercial3Id
        {
            get { return _commercial3Id; }
            set { SetProperty(ref _commercial3Id, value, nameof(Commercial3Id)); }
        }

        public int? CommercialId
        {
            get { return _commercialId; }
            set { SetProperty(ref _commercialId, value, nameof(CommercialId)); }
        }

        public int? ConaiCeiling
        {
            get { return _conaiCeiling; }
            set { SetProperty(ref _conaiCeiling, value, nameof(ConaiCeiling)); }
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

        public decimal CustomLabelQuantity
        {
            get { return _customLabelQuantity; }
            set { SetProperty(ref _customLabelQuantity, value, nameof(CustomLabelQuantity)); }
        }

        public string CustomLabelType
        {
            get { return _customLabelType; }
            set { SetProperty(ref _customLabelType, value, nameof(CustomLabelType)); }
        }

        public int? CustomerStatusId
        {
            get { return _customerStatusId; }
            set { SetProperty(ref _customerStatusId, value, nameof(CustomerStatusId)); }
        }

        public int CustomerTypeId
        {
            get { return _customerTypeId; }
            set { SetProperty(ref _customerTypeId, value, nameof(CustomerTypeId)); }
        }

        public int? CustomerTypeIdComboBoxItemId
        {
            get { return _customerTypeIdComboBoxItemId; }
            set { SetProperty(ref _customerTypeIdComboBoxItemId, value, nameof(CustomerTypeIdComboBoxItemId)); }
        }

        public int? CustomersStatisticalGroupId
        {
            get { return _customersStatisticalGroupId; }
            set { SetProperty(ref _customersStatisticalGroupId, value, nameof(CustomersStatisticalGroupId)); }
        }

        public int DeadlineId
        {
            get { return _deadlineId; }
            set { SetProperty(ref _deadlineId, value, nameof(DeadlineId)); }
        }

        public int? DefaultCertificationId
        {
            get { return _defaultCertificationId; }
            set { SetProperty(ref _defaultCertificationId, value, nameof(DefaultCertificationId)); }
        }

        public int DefaultOrderTemplateId
        {
            get { return _defaultOrderTemplateId; }
            set { SetProperty(ref _defaultOrderTemplateId, value, nameof(DefaultOrderTemplateId)); }
        }

        public int? DefaultSheetsOrderMeasureUnitId
        {
            get { return _defaultSheetsOrderMeasureUnitId; }
            set { SetProperty(ref _defaultSheetsOrderMeasureUnitId, value, nameof(DefaultSheetsOrderMeasureUnitId)); }
        }

        public int? DefaultTransactionTypeId
        {
            get { return _defaultTransactionTypeId; }
            set { SetProperty(ref _defaultTransactionTypeId, value, nameof(DefaultTransactionTypeId)); }
        }

        public int? DeliveryModeId
        {
            get { return _deliveryModeId; }
            set { SetProperty(ref _deliveryModeId, value, nameof(DeliveryModeId)); }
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

        public string Email
        {
            get { return _email; }
            set { SetProperty(ref _email, value, nameof(Email)); }
        }

        public decimal? ExpensesRisk
        {
            get { return _expensesRisk; }
            set { SetProperty(ref _expensesRisk, value, nameof(ExpensesRisk)); }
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

        public bool HasEnvironmentCost
        {
            get { return _hasEnvironmentCost; }
            set { SetProperty(ref _hasEnvironmentCost, value, nameof(HasEnvironmentCost)); }
        }

        public string Iban
        {
            get { return _iban; }
            set { SetProperty(ref _iban, value, nameof(Iban)); }
        }

        public string InsurancePolicy
        {
            get { return _insurancePolicy; }
            set { SetProperty(ref _insurancePolicy, value, nameof(InsurancePolicy)); }
        }

        public int? InsuranceSupplierId
        {
            get { return _insuranceSupplierId; }
            set { SetProperty(ref _insuranceSupplierId, value, nameof(InsuranceSupplierId)); }
        }

        public int? InvoiceCustomerId
        {
            get { return _invoiceCustomerId; }
            set { SetProperty(ref _invoiceCustomerId, value, nameof(InvoiceCustomerId)); }
        }

        public int? InvoicePeriodId
        {
            get { return _invoicePeriodId; }
            set { SetProperty(ref _invoicePeriodId, value, nameof(InvoicePeriodId)); }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value, nameof(IsActive)); }
        }

        public bool IsBlockIdManual
        {
            get { return _isBlockIdManual; }
            set { SetProperty(ref _isBlockIdManual, value, nameof(IsBlockIdManual)); }
        }

        public bool IsExonerated
        {
            get { return _isExonerated; }
            set { SetProperty(ref _isExonerated, value, nameof(IsExonerated)); }
        }

        public bool IsLeadTimeBlocking
        {
            get { return _isLeadTimeBlocking; }
            set { SetProperty(ref _isLeadTimeBlocking, value, nameof(IsLeadTimeBlocking)); }
        }

        public bool? IsPalletStrapped
        {
            get { return _isPalletStrapped; }
            set { SetProperty(ref _isPalletStrapped, value, nameof(IsPalletStrapped)); }
        }

        public bool? IsPalletWrapped
        {
            get { return _isPalletWrapped; }
            set { SetProperty(ref _isPalletWrapped, value, nameof(IsPalletWrapped)); }
        }

        public bool IsRiskBlockingsBypassActive
        {
            get { return _isRiskBlockingsBypassActive; }
            set { SetProperty(ref _isRiskBlockingsBypassActive, value, nameof(IsRiskBlockingsBypassActive)); }
        }

        public int? LastFinancialReportYear
        {
            get { return _lastFinancialReportYear; }
            set { SetProperty(ref _lastFinancialReportYear, value, nameof(LastFinancialReportYear)); }
        }

        public DateTime? LastReliabilityIndexUpdate
        {
            get { return _lastReliabilityIndexUpdate; }
            set { SetProperty(ref _lastReliabilityIndexUpdate, value, nameof(LastReliabilityIndexUpdate)); }
        }

        public int? LeadTime
        {
            get { return _leadTime; }
            set { SetProperty(ref _leadTime, value, nameof(LeadTime)); }
        }

        public decimal MaxOutboundAmount
        {
            get { return _maxOutboundAmount; }
            set { SetProperty(ref _maxOutboundAmount, value, nameof(MaxOutboundAmount)); }
        }

        public int? MaxPalletsPerProductTransactionRow
        {
            get { return _maxPalletsPerProductTransactionRow; }
            set { SetProperty(ref _maxPalletsPerProductTransactionRow, value, nameof(MaxPalletsPerProductTransactionRow)); }
        }

        public int? MaxRowsPerProductTransaction
        {
            get { return _maxRowsPerProductTransaction; }
            set { SetProperty(ref _maxRowsPerProductTransaction, value, nameof(MaxRowsPerProductTransaction)); }
        }

        public bool MustShipSameProduct
        {
            get { return _mustShipSameProduct; }
            set { SetProperty(ref _mustShipSameProduct, value, nameof(MustShipSameProduct)); }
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

        public bool OnlyUseBomQuantityPerPallet
        {
            get { return _onlyUseBomQuantityPerPallet; }
            set { SetProperty(ref _onlyUseBomQuantityPerPallet, value, nameof(OnlyUseBomQuantityPerPallet)); }
        }

        public int? OrderAdmissionId
        {
            get { return _orderAdmissionId; }
            set { SetProperty(ref _orderAdmissionId, value, nameof(OrderAdmissionId)); }
        }

        public int OrderConfirmationRuleId
        {
            get { return _orderConfirmationRuleId; }
            set { SetProperty(ref _orderConfirmationRuleId, value, nameof(OrderConfirmationRuleId)); }
        }

        public int? OrderConfirmationRuleIdComboBoxItemId
        {
            get { return _orderConfirmationRuleIdComboBoxItemId; }
            set { SetProperty(ref _orderConfirmationRuleIdComboBoxItemId, value, nameof(OrderConfirmationRuleIdComboBoxItemId)); }
        }

        public int? Oversize1
        {
            get { return _oversize1; }
            set { SetProperty(ref _oversize1, value, nameof(Oversize1)); }
        }

        public int? Oversize2
        {
            get { return _oversize2; }
            set { SetProperty(ref _oversize2, value, nameof(Oversize2)); }
        }

        public int? PalletMaxHeight
        {
            get { return _palletMaxHeight; }
            set { SetProperty(ref _palletMaxHeight, value, nameof(PalletMaxHeight)); }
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

        public int? PalletTypeId
        {
            get { return _palletTypeId; }
            set { SetProperty(ref _palletTypeId, value, nameof(PalletTypeId)); }
        }

        public int PaymentMethodId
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

        public bool PriceInDocuments
        {
            get { return _priceInDocuments; }
            set { SetProperty(ref _priceInDocuments, value, nameof(PriceInDocuments)); }
        }

        public string PrivateCode
        {
            get { return _privateCode; }
            set { SetProperty(ref _privateCode, value, nameof(PrivateCode)); }
        }

        public int ProducingCustomerTypeId
        {
            get { return _producingCustomerTypeId; }
            set { SetProperty(ref _producingCustomerTypeId, value, nameof(ProducingCustomerTypeId)); }
        }

        public string ProspectConversionCode
        {
            get { return _prospectConversionCode; }
            set { SetProperty(ref _prospectConversionCode, value, nameof(ProspectConversionCode)); }
        }

        public DateTime ProspectConversionDateTime
        {
            get { return _prospectConversionDateTime; }
            set { SetProperty(ref _prospectConversionDateTime, value, nameof(ProspectConversionDateTime)); }
        }

        public int? RateId
        {
            get { return _rateId; }
            set { SetProperty(ref _rateId, value, nameof(RateId)); }
        }

        public string ReliabilityIndex
        {
            get { return _reliabilityIndex; }
            set { SetProperty(ref _reliabilityIndex, value, nameof(ReliabilityIndex)); }
        }

        public int? Risk30
        {
            get { return _risk30; }
            set { SetProperty(ref _risk30, value, nameof(Risk30)); }
        }

        public int? SalesAgent2Id
        {
            get { return _salesAgent2Id; }
            set { SetProperty(ref _salesAgent2Id, value, nameof(SalesAgent2Id)); }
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

        public bool ShouldIgnoreOnStatistics
        {
            get { return _shouldIgnoreOnStatistics; }
            set { SetProperty(ref _shouldIgnoreOnStatistics, value, nameof(ShouldIgnoreOnStatistics)); }
        }

        public bool ShouldPrintConaiDetail
        {
            get { return _shouldPrintConaiDetail; }
            set { SetProperty(ref _shouldPrintConaiDetail, value, nameof(ShouldPrintConaiDetail)); }
        }

        public bool ShouldPrintQualityOnQuotes
        {
            get { return _shouldPrintQualityOnQuotes; }
            set { SetProperty(ref _shouldPrintQualityOnQuotes, value, nameof(ShouldPrintQualityOnQuotes)); }
        }

        public decimal StandardLabelQuantity
        {
            get { return _standardLabelQuantity; }
            set { SetProperty(ref _standardLabelQuantity, value, nameof(StandardLabelQuantity)); }
        }

        public string StandardLabelType
        {
            get { return _standardLabelType; }
            set { SetProperty(ref _standardLabelType, value, nameof(StandardLabelType)); }
        }

        public int? StatisticalGroupId
        {
            get { return _statisticalGroupId; }
            set { SetProperty(ref _statisticalGroupId, value, nameof(StatisticalGroupId)); }
        }

        public decimal? StockRisk
        {
            get { return _stockRisk; }
            set { SetProperty(ref _stockRisk, value, nameof(StockRisk)); }
        }

        public int? StrappingTypeId
        {
            get { return _strappingTypeId; }
            set { SetProperty(ref _strappingTypeId, value, nameof(StrappingTypeId)); }
        }

        public int? ToleranceType
        {
            get { return _toleranceType; }
            set { SetProperty(ref _toleranceType, value, nameof(ToleranceType)); }
        }

        public int? TransportAreaId
        {
            get { return _transportAreaId; }
            set { SetProperty(ref _transportAreaId, value, nameof(TransportAreaId)); }
        }

        public int? TransportTypeId
        {
            get { return _transportTypeId; }
            set { SetProperty(ref _transportTypeId, value, nameof(TransportTypeId)); }
        }

        public decimal? UnpaidBillsRisk
        {
            get { return _unpaidBillsRisk; }
            set { SetProperty(ref _unpaidBillsRisk, value, nameof(UnpaidBillsRisk)); }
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


        public int? WrappingTypeId
        {
            get { return _wrappingTypeId; }
            set { SetProperty(ref _wrappingTypeId, value, nameof(WrappingTypeId)); }
        }

        public int? ChargeTransactionTypeId
        {
            get { return _chargeTransactionTypeId; }
            set { SetProperty(ref _chargeTransactionTypeId, value, nameof(ChargeTransactionTypeId)); }
        }

        public int? CounterId
        {
            get { return _counterId; }
            set { SetProperty(ref _counterId, value, nameof(CounterId)); }
        }

        public int? DocumentTypeId
        {
            get { return _documentTypeId; }
            set { SetProperty(ref _documentTypeId, value, nameof(DocumentTypeId)); }
        }

        public string SwiftCode
        {
            get { return _swiftCode; }
            set { SetProperty(ref _swiftCode, value, nameof(SwiftCode)); }
        }

        public int? VehicleTypeId
        {
            get { return _vehicleTypeId; }
            set { SetProperty(ref _vehicleTypeId, value, nameof(VehicleTypeId)); }
        }

        public string AccountingAccount
        {
            get { return _accountingAccount; }
            set { SetProperty(ref _accountingAccount, value, nameof(AccountingAccount)); }
        }

        public string ExonerationLetter
        {
            get { return _exonerationLetter; }
            set { SetProperty(ref _exonerationLetter, value, nameof(ExonerationLetter)); }
        }

        public string FactoringContract
        {
            get { return _factoringContract; }
            set { SetProperty(ref _factoringContract, value, nameof(FactoringContract)); }
        }

        public decimal? FinanceCharge
        {
            get { return _financeCharge; }
            set { SetProperty(ref _financeCharge, value, nameof(FinanceCharge)); }
        }

        public decimal? InsuranceAmountAwarded
        {
            get { return _insuranceAmountAwarded; }
            set { SetProperty(ref _insuranceAmountAwarded, value, nameof(InsuranceAmountAwarded)); }
        }

        public string InsuranceGroup
        {
            get { return _insuranceGroup; }
            set { SetProperty(ref _insuranceGroup, value, nameof(InsuranceGroup)); }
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

        public string OurDeclaration
        {
            get { return _ourDeclaration; }
            set { SetProperty(ref _ourDeclaration, value, nameof(OurDeclaration)); }
        }

        public decimal? OverTolerancePercent
        {
            get { return _overTolerancePercent; }
            set { SetProperty(ref _overTolerancePercent, value, nameof(OverTolerancePercent)); }
        }

        public decimal? SafeCharge
        {
            get { return _safeCharge; }
            set { SetProperty(ref _safeCharge, value, nameof(SafeCharge)); }
        }

        public decimal? UnderTolerancePercent
        {
            get { return _underTolerancePercent; }
            set { SetProperty(ref _underTolerancePercent, value, nameof(UnderTolerancePercent)); }
        }

        public string YourDeclaration
        {
            get { return _yourDeclaration; }
            set { SetProperty(ref _yourDeclaration, value, nameof(YourDeclaration)); }
        }

        public bool IsCqNeeded
        {
            get { return _isCqNeeded; }
            set { SetProperty(ref _isCqNeeded, value, nameof(IsCqNeeded)); }
        }

        public virtual Bank Bank { get; set; }
        public virtual ComboBoxItem BlockIdComboBoxItem { get; set; }
        public virtual CarriageType CarriageType { get; set; }
        public virtual City City { get; set; }
        public virtual Commercial Commercial { get; set; }
        public virtual Commercial Commercial2 { get; set; }
        public virtual Commercial Commercial3 { get; set; }
        public virtual Currency Currency { get; set; }
        public virtual ComboBoxItem CustomerTypeIdComboBoxItem { get; set; }
        public virtual CustomersStatisticalGroup CustomersStatisticalGroup { get; set; }
        public virtual Deadline Deadline { get; set; }
        public virtual MeasureUnit DefaultSheetsOrderMeasureUnit { get; set; }
        public virtual Customer InvoiceCustomer { get; set; }
        public virtual ComboBoxItem OrderConfirmationRuleIdComboBoxItem { get; set; }
        public virtual ComboBoxItem PalletServiceIdComboBoxItem { get; set; }
        public virtual PaymentMethod PaymentMethod { get; set; }
        public virtual SalesAgent SalesAgent { get; set; }
        public virtual SalesAgent SalesAgent2 { get; set; }
        public virtual TransportArea TransportArea { get; set; }
        public virtual TransportType TransportType { get; set; }
        public virtual Vat Vat { get; set; }
        public virtual ObservableCollection<AddressBook> AddressBooks { get; set; }
        public virtual ObservableCollection<CustomerConaiCeiling> CustomerConaiCeilings { get; set; }
        public virtual ObservableCollection<CustomerDestination> CustomerDestinations { get; set; }
        public virtual ObservableCollection<CustomerMarkUp> CustomerMarkUps { get; set; }
        public virtual ObservableCollection<ProductCustomerReference> ProductReferences { get; set; }

        public virtual ObservableCollection<CustomerMinimumMargin> CustomerMinimumMargins { get; set; }
        public virtual ObservableCollection<CustomerPalletization> CustomerPalletizations { get; set; }
        public virtual ObservableCollection<CustomerPriceAdjustment> CustomerPriceAdjustments { get; set; }
        public virtual ObservableCollection<CustomerSeries> CustomerSeries { get; set; }
        public virtual ObservableCollection<CustomerTolerance> CustomerTolerances { get; set; }
        public virtual ObservableCollection<Distance> Distances { get; set; }
        public virtual ObservableCollection<PalletMovementCustomRule> PalletMovementCustomRules { get; set; }
        public virtual ObservableCollection<CustomerStatusHistory> CustomerStatusesHistory { get; set; }
        public virtual VehicleType VehicleType { get; set; }
    }
}
