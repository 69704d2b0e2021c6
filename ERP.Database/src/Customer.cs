/*
 * Represents one customer record as a flat set of scalar properties, each kept in a private field
 * and assigned through SetProperty from BaseEntity, next to navigation properties for related
 * records and observable collections of child rows. Scalar ids such as CityId or PaymentMethodId
 * sit beside matching navigation properties, and nothing here keeps each pair aligned, so changing
 * one side leaves the other as it was. The constructor only prepares empty child collections, and
 * every other value starts at its language default. No setter validates, clamps or derives
 * anything: every value is stored as given.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A customer: address, commercial terms, credit and risk limits, agents, pallet and label rules.
    /// </summary>
    public class Customer : BaseEntity
    {
        /// <summary>
        /// Backing fields, one per scalar property below. Nullable fields read null on a new
        /// instance. The non-nullable int, decimal, bool and DateTime fields start at 0, false or
        /// DateTime.MinValue, so for those fields a fresh customer cannot tell an unset value from
        /// a real 0 or false.
        /// </summary>
        private decimal? _accountingRisk;
        private string _address;
        private decimal? _advanceAccountingRisk;
        private decimal? _bankCreditLimit;
        private int? _bankId;
        private int? _blockId;
        /// <summary>
        /// Each ...ComboBoxItemId field sits beside a same-named id field (here _blockId) and has
        /// its own ComboBoxItem navigation; they are separate storage, so setting one never changes
        /// the other.
        /// </summary>
        private int? _blockIdComboBoxItemId;
        private string _cap;
        private int? _carriageTypeId;
        private decimal? _cashRisk;
        /// <summary>
        /// Non-nullable keys such as _chargeTypeId, _cityId, _customerTypeId, _deadlineId,
        /// _defaultOrderTemplateId, _orderConfirmationRuleId, _paymentMethodId and
        /// _producingCustomerTypeId hold 0 until assigned, unlike the nullable keys around them,
        /// which can stay empty.
        /// </summary>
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
        /// <summary>
        /// These two pallet flags are bool?, so they have three states: null when never set, true
        /// and false. Most other flags in this class are plain bool and default to false.
        /// </summary>
        private bool? _isPalletStrapped;
        private bool? _isPalletWrapped;
        private bool _isRiskBlockingsBypassActive;
        private int? _lastFinancialReportYear;
        private DateTime? _lastReliabilityIndexUpdate;
        private int? _leadTime;
        private decimal? _maxOutboundAmount;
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
        /// <summary>
        /// _prospectConversionDateTime is non-nullable while _lastReliabilityIndexUpdate is
        /// nullable, so until it is assigned this one reports DateTime.MinValue rather than null.
        /// </summary>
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

        /// <summary>
        /// Creates every child collection empty, so code adding rows to a new customer needs no
        /// null check; the public setters can still swap in another collection or null later.
        /// Single-record navigations such as City or Bank are not created here and stay null until
        /// assigned.
        /// </summary>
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

        /// <summary>
        /// The risk amounts are nullable decimals with no bounds checks: negative values, null and
        /// values above CreditLimit or BankCreditLimit are all stored as given, and this class does
        /// no totalling or comparison against those limits.
        /// </summary>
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

        /// <summary>
        /// BlockId and BlockIdComboBoxItemId are independent properties with their own fields.
        /// Assigning one leaves the other and the BlockIdComboBoxItem navigation untouched, and
        /// IsBlockIdManual is only stored, never read by these setters.
        /// </summary>
        public int? BlockId
        {
            get { return _blockId; }
            set { SetProperty(ref _blockId, value); }
        }

        public int? BlockIdComboBoxItemId
        {
            get { return _blockIdComboBoxItemId; }
            set { SetProperty(ref _blockIdComboBoxItemId, value); }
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

        public decimal? CashRisk
        {
            get { return _cashRisk; }
            set { SetProperty(ref _cashRisk, value); }
        }

        /// <summary>
        /// ChargeTypeId has no matching navigation property in this class, unlike CityId below,
        /// which pairs with City.
        /// </summary>
        public int ChargeTypeId
        {
            get { return _chargeTypeId; }
            set { SetProperty(ref _chargeTypeId, value); }
        }

        /// <summary>
        /// CityId is a plain int, so a new customer reports 0 here while City stays null until one
        /// of them is assigned.
        /// </summary>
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

        /// <summary>
        /// CommercialId, Commercial2Id and Commercial3Id pair with the Commercial, Commercial2 and
        /// Commercial3 navigations. All three point at the same Commercial type, so nothing here
        /// stops one record from filling more than one slot.
        /// </summary>
        public int? Commercial2Id
        {
            get { return _commercial2Id; }
            set { SetProperty(ref _commercial2Id, value); }
        }

        public int? Commercial3Id
        {
            get { return _commercial3Id; }
            set { SetProperty(ref _commercial3Id, value); }
        }

        public int? CommercialId
        {
            get { return _commercialId; }
            set { SetProperty(ref _commercialId, value); }
        }

        /// <summary>
        /// ConaiCeiling is a single nullable int kept apart from the CustomerConaiCeilings
        /// collection; this class derives neither from the other.
        /// </summary>
        public int? ConaiCeiling
        {
            get { return _conaiCeiling; }
            set { SetProperty(ref _conaiCeiling, value); }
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

        /// <summary>
        /// CustomLabelQuantity and StandardLabelQuantity are non-nullable decimals, so each is 0 on
        /// a new customer, while the matching label type strings start null.
        /// </summary>
        public decimal CustomLabelQuantity
        {
            get { return _customLabelQuantity; }
            set { SetProperty(ref _customLabelQuantity, value); }
        }

        public string CustomLabelType
        {
            get { return _customLabelType; }
            set { SetProperty(ref _customLabelType, value); }
        }

        public int? CustomerStatusId
        {
            get { return _customerStatusId; }
            set { SetProperty(ref _customerStatusId, value); }
        }

        /// <summary>
        /// CustomerTypeId is non-nullable and CustomerTypeIdComboBoxItemId is nullable; like the
        /// block pair they are stored separately, and nothing here derives one from the other.
        /// </summary>
        public int CustomerTypeId
        {
            get { return _customerTypeId; }
            set { SetProperty(ref _customerTypeId, value); }
        }

        public int? CustomerTypeIdComboBoxItemId
        {
            get { return _customerTypeIdComboBoxItemId; }
            set { SetProperty(ref _customerTypeIdComboBoxItemId, value); }
        }

        public int? CustomersStatisticalGroupId
        {
            get { return _customersStatisticalGroupId; }
            set { SetProperty(ref _customersStatisticalGroupId, value); }
        }

        /// <summary>
        /// DeadlineId is non-nullable and pairs with the Deadline navigation, so a new customer
        /// reports 0 here while Deadline is still null.
        /// </summary>
        public int DeadlineId
        {
            get { return _deadlineId; }
            set { SetProperty(ref _deadlineId, value); }
        }

        public int? DefaultCertificationId
        {
            get { return _defaultCertificationId; }
            set { SetProperty(ref _defaultCertificationId, value); }
        }

        /// <summary>
        /// DefaultOrderTemplateId is non-nullable, so it is 0 until assigned, while the nearby
        /// default ids for certification, sheets measure unit and transaction type stay null.
        /// </summary>
        public int DefaultOrderTemplateId
        {
            get { return _defaultOrderTemplateId; }
            set { SetProperty(ref _defaultOrderTemplateId, value); }
        }

        public int? DefaultSheetsOrderMeasureUnitId
        {
            get { return _defaultSheetsOrderMeasureUnitId; }
            set { SetProperty(ref _defaultSheetsOrderMeasureUnitId, value); }
        }

        public int? DefaultTransactionTypeId
        {
            get { return _defaultTransactionTypeId; }
            set { SetProperty(ref _defaultTransactionTypeId, value); }
        }

        public int? DeliveryModeId
        {
            get { return _deliveryModeId; }
            set { SetProperty(ref _deliveryModeId, value); }
        }

        public int? DepositId
        {
            get { return _depositId; }
            set { SetProperty(ref _depositId, value); }
        }

        /// <summary>
        /// Discount1 and Discount2 are stored as given; this class does not combine them, check
        /// their range or apply them to any amount.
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
        /// This decimal Distance property shares its name with the Distance type used by the
        /// Distances collection; in type positions such as the constructor's
        /// ObservableCollection&lt;Distance&gt;, the name still resolves to the type, not to this
        /// property.
        /// </summary>
        public decimal? Distance
        {
            get { return _distance; }
            set { SetProperty(ref _distance, value); }
        }

        public string Email
        {
            get { return _email; }
            set { SetProperty(ref _email, value); }
        }

        public decimal? ExpensesRisk
        {
            get { return _expensesRisk; }
            set { SetProperty(ref _expensesRisk, value); }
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

        public bool HasEnvironmentCost
        {
            get { return _hasEnvironmentCost; }
            set { SetProperty(ref _hasEnvironmentCost, value); }
        }

        public string Iban
        {
            get { return _iban; }
            set { SetProperty(ref _iban, value); }
        }

        public string InsurancePolicy
        {
            get { return _insurancePolicy; }
            set { SetProperty(ref _insurancePolicy, value); }
        }

        public int? InsuranceSupplierId
        {
            get { return _insuranceSupplierId; }
            set { SetProperty(ref _insuranceSupplierId, value); }
        }

        /// <summary>
        /// InvoiceCustomerId refers to a record of this same Customer type through the
        /// InvoiceCustomer navigation. It is stored separately from that navigation, and nothing
        /// here stops it from naming the customer itself.
        /// </summary>
        public int? InvoiceCustomerId
        {
            get { return _invoiceCustomerId; }
            set { SetProperty(ref _invoiceCustomerId, value); }
        }

        public int? InvoicePeriodId
        {
            get { return _invoicePeriodId; }
            set { SetProperty(ref _invoicePeriodId, value); }
        }

        /// <summary>
        /// IsActive is a plain bool, so a new customer starts as false until it is set.
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value); }
        }

        public bool IsBlockIdManual
        {
            get { return _isBlockIdManual; }
            set { SetProperty(ref _isBlockIdManual, value); }
        }

        public bool IsExonerated
        {
            get { return _isExonerated; }
            set { SetProperty(ref _isExonerated, value); }
        }

        public bool IsLeadTimeBlocking
        {
            get { return _isLeadTimeBlocking; }
            set { SetProperty(ref _isLeadTimeBlocking, value); }
        }

        public bool? IsPalletStrapped
        {
            get { return _isPalletStrapped; }
            set { SetProperty(ref _isPalletStrapped, value); }
        }

        public bool? IsPalletWrapped
        {
            get { return _isPalletWrapped; }
            set { SetProperty(ref _isPalletWrapped, value); }
        }

        /// <summary>
        /// This flag is only stored; none of the risk properties above reads it inside this class.
        /// </summary>
        public bool IsRiskBlockingsBypassActive
        {
            get { return _isRiskBlockingsBypassActive; }
            set { SetProperty(ref _isRiskBlockingsBypassActive, value); }
        }

        /// <summary>
        /// LastFinancialReportYear is a nullable int with no range check, so any year, 0 or a
        /// negative value is accepted.
        /// </summary>
        public int? LastFinancialReportYear
        {
            get { return _lastFinancialReportYear; }
            set { SetProperty(ref _lastFinancialReportYear, value); }
        }

        public DateTime? LastReliabilityIndexUpdate
        {
            get { return _lastReliabilityIndexUpdate; }
            set { SetProperty(ref _lastReliabilityIndexUpdate, value); }
        }

        /// <summary>
        /// LeadTime is a nullable int whose unit this class does not fix; IsLeadTimeBlocking is a
        /// separate flag, and the setters never link the two.
        /// </summary>
        public int? LeadTime
        {
            get { return _leadTime; }
            set { SetProperty(ref _leadTime, value); }
        }

        /// <summary>
        /// MaxOutboundAmount is a nullable decimal, so null stays distinct from a limit of 0.
        /// </summary>
        public decimal? MaxOutboundAmount
        {
            get { return _maxOutboundAmount; }
            set { SetProperty(ref _maxOutboundAmount, value); }
        }

        /// <summary>
        /// Both limits are nullable ints with no validation here, so null, 0 and negative values
        /// are all accepted.
        /// </summary>
        public int? MaxPalletsPerProductTransactionRow
        {
            get { return _maxPalletsPerProductTransactionRow; }
            set { SetProperty(ref _maxPalletsPerProductTransactionRow, value); }
        }

        public int? MaxRowsPerProductTransaction
        {
            get { return _maxRowsPerProductTransaction; }
            set { SetProperty(ref _maxRowsPerProductTransaction, value); }
        }

        public bool MustShipSameProduct
        {
            get { return _mustShipSameProduct; }
            set { SetProperty(ref _mustShipSameProduct, value); }
        }

        /// <summary>
        /// Name1, Name2 and Name3 are three independent strings; this class never joins them into a
        /// single name.
        /// </summary>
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

        public bool OnlyUseBomQuantityPerPallet
        {
            get { return _onlyUseBomQuantityPerPallet; }
            set { SetProperty(ref _onlyUseBomQuantityPerPallet, value); }
        }

        public int? OrderAdmissionId
        {
            get { return _orderAdmissionId; }
            set { SetProperty(ref _orderAdmissionId, value); }
        }

        /// <summary>
        /// OrderConfirmationRuleId defaults to 0 and is stored apart from
        /// OrderConfirmationRuleIdComboBoxItemId and its navigation, like the other id and
        /// ComboBoxItemId pairs.
        /// </summary>
        public int OrderConfirmationRuleId
        {
            get { return _orderConfirmationRuleId; }
            set { SetProperty(ref _orderConfirmationRuleId, value); }
        }

        public int? OrderConfirmationRuleIdComboBoxItemId
        {
            get { return _orderConfirmationRuleIdComboBoxItemId; }
            set { SetProperty(ref _orderConfirmationRuleIdComboBoxItemId, value); }
        }

        /// <summary>
        /// Oversize1 and Oversize2 are nullable ints; no relation between them or to
        /// PalletMaxHeight is enforced.
        /// </summary>
        public int? Oversize1
        {
            get { return _oversize1; }
            set { SetProperty(ref _oversize1, value); }
        }

        public int? Oversize2
        {
            get { return _oversize2; }
            set { SetProperty(ref _oversize2, value); }
        }

        public int? PalletMaxHeight
        {
            get { return _palletMaxHeight; }
            set { SetProperty(ref _palletMaxHeight, value); }
        }

        /// <summary>
        /// PalletServiceId and PalletServiceIdComboBoxItemId follow the same split as the block
        /// pair: two fields and one ComboBoxItem navigation, with nothing keeping them in step.
        /// </summary>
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

        /// <summary>
        /// PalletTypeId has no navigation property in this class; only the raw id is held.
        /// </summary>
        public int? PalletTypeId
        {
            get { return _palletTypeId; }
            set { SetProperty(ref _palletTypeId, value); }
        }

        /// <summary>
        /// PaymentMethodId is non-nullable and pairs with the PaymentMethod navigation, so a new
        /// customer reports 0 here while PaymentMethod is null.
        /// </summary>
        public int PaymentMethodId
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

        /// <summary>
        /// PriceInDocuments and the ShouldPrint and ShouldIgnore flags below are plain bools that
        /// default to false on a new customer.
        /// </summary>
        public bool PriceInDocuments
        {
            get { return _priceInDocuments; }
            set { SetProperty(ref _priceInDocuments, value); }
        }

        public string PrivateCode
        {
            get { return _privateCode; }
            set { SetProperty(ref _privateCode, value); }
        }

        public int ProducingCustomerTypeId
        {
            get { return _producingCustomerTypeId; }
            set { SetProperty(ref _producingCustomerTypeId, value); }
        }

        public string ProspectConversionCode
        {
            get { return _prospectConversionCode; }
            set { SetProperty(ref _prospectConversionCode, value); }
        }

        public DateTime ProspectConversionDateTime
        {
            get { return _prospectConversionDateTime; }
            set { SetProperty(ref _prospectConversionDateTime, value); }
        }

        public int? RateId
        {
            get { return _rateId; }
            set { SetProperty(ref _rateId, value); }
        }

        public string ReliabilityIndex
        {
            get { return _reliabilityIndex; }
            set { SetProperty(ref _reliabilityIndex, value); }
        }

        /// <summary>
        /// Risk30 is a nullable int, not a decimal like the other risk values, so it cannot hold
        /// fractional amounts.
        /// </summary>
        public int? Risk30
        {
            get { return _risk30; }
            set { SetProperty(ref _risk30, value); }
        }

        public int? SalesAgent2Id
        {
            get { return _salesAgent2Id; }
            set { SetProperty(ref _salesAgent2Id, value); }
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

        public bool ShouldIgnoreOnStatistics
        {
            get { return _shouldIgnoreOnStatistics; }
            set { SetProperty(ref _shouldIgnoreOnStatistics, value); }
        }

        public bool ShouldPrintConaiDetail
        {
            get { return _shouldPrintConaiDetail; }
            set { SetProperty(ref _shouldPrintConaiDetail, value); }
        }

        public bool ShouldPrintQualityOnQuotes
        {
            get { return _shouldPrintQualityOnQuotes; }
            set { SetProperty(ref _shouldPrintQualityOnQuotes, value); }
        }

        public decimal StandardLabelQuantity
        {
            get { return _standardLabelQuantity; }
            set { SetProperty(ref _standardLabelQuantity, value); }
        }

        public string StandardLabelType
        {
            get { return _standardLabelType; }
            set { SetProperty(ref _standardLabelType, value); }
        }

        public int? StatisticalGroupId
        {
            get { return _statisticalGroupId; }
            set { SetProperty(ref _statisticalGroupId, value); }
        }

        public decimal? StockRisk
        {
            get { return _stockRisk; }
            set { SetProperty(ref _stockRisk, value); }
        }

        public int? StrappingTypeId
        {
            get { return _strappingTypeId; }
            set { SetProperty(ref _strappingTypeId, value); }
        }

        /// <summary>
        /// ToleranceType is a nullable int stored beside OverTolerancePercent,
        /// UnderTolerancePercent and the CustomerTolerances collection; this class does not use it
        /// to choose between them.
        /// </summary>
        public int? ToleranceType
        {
            get { return _toleranceType; }
            set { SetProperty(ref _toleranceType, value); }
        }

        public int? TransportAreaId
        {
            get { return _transportAreaId; }
            set { SetProperty(ref _transportAreaId, value); }
        }

        public int? TransportTypeId
        {
            get { return _transportTypeId; }
            set { SetProperty(ref _transportTypeId, value); }
        }

        public decimal? UnpaidBillsRisk
        {
            get { return _unpaidBillsRisk; }
            set { SetProperty(ref _unpaidBillsRisk, value); }
        }

        /// <summary>
        /// VatId pairs with the Vat navigation, while VatNumber is a separate free string with no
        /// format check here.
        /// </summary>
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


        public int? WrappingTypeId
        {
            get { return _wrappingTypeId; }
            set { SetProperty(ref _wrappingTypeId, value); }
        }

        /// <summary>
        /// The properties from here on add more ids and free strings; of these ids, only
        /// VehicleTypeId has a navigation property, declared at the end of the class.
        /// </summary>
        public int? ChargeTransactionTypeId
        {
            get { return _chargeTransactionTypeId; }
            set { SetProperty(ref _chargeTransactionTypeId, value); }
        }

        public int? CounterId
        {
            get { return _counterId; }
            set { SetProperty(ref _counterId, value); }
        }

        public int? DocumentTypeId
        {
            get { return _documentTypeId; }
            set { SetProperty(ref _documentTypeId, value); }
        }

        /// <summary>
        /// SwiftCode, like Iban above, is a plain string with no validation in this class.
        /// </summary>
        public string SwiftCode
        {
            get { return _swiftCode; }
            set { SetProperty(ref _swiftCode, value); }
        }

        public int? VehicleTypeId
        {
            get { return _vehicleTypeId; }
            set { SetProperty(ref _vehicleTypeId, value); }
        }

        public string AccountingAccount
        {
            get { return _accountingAccount; }
            set { SetProperty(ref _accountingAccount, value); }
        }

        public string ExonerationLetter
        {
            get { return _exonerationLetter; }
            set { SetProperty(ref _exonerationLetter, value); }
        }

        public string FactoringContract
        {
            get { return _factoringContract; }
            set { SetProperty(ref _factoringContract, value); }
        }

        public decimal? FinanceCharge
        {
            get { return _financeCharge; }
            set { SetProperty(ref _financeCharge, value); }
        }

        public decimal? InsuranceAmountAwarded
        {
            get { return _insuranceAmountAwarded; }
            set { SetProperty(ref _insuranceAmountAwarded, value); }
        }

        public string InsuranceGroup
        {
            get { return _insuranceGroup; }
            set { SetProperty(ref _insuranceGroup, value); }
        }

        /// <summary>
        /// Latitude and Longitude are independent nullable decimals; either may be set without the
        /// other, and no range is enforced.
        /// </summary>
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

        public string OurDeclaration
        {
            get { return _ourDeclaration; }
            set { SetProperty(ref _ourDeclaration, value); }
        }

        /// <summary>
        /// OverTolerancePercent and UnderTolerancePercent are separate nullable decimals, with no
        /// check that they are non-negative or that one bounds the other.
        /// </summary>
        public decimal? OverTolerancePercent
        {
            get { return _overTolerancePercent; }
            set { SetProperty(ref _overTolerancePercent, value); }
        }

        public decimal? SafeCharge
        {
            get { return _safeCharge; }
            set { SetProperty(ref _safeCharge, value); }
        }

        public decimal? UnderTolerancePercent
        {
            get { return _underTolerancePercent; }
            set { SetProperty(ref _underTolerancePercent, value); }
        }

        public string YourDeclaration
        {
            get { return _yourDeclaration; }
            set { SetProperty(ref _yourDeclaration, value); }
        }

        public bool IsCqNeeded
        {
            get { return _isCqNeeded; }
            set { SetProperty(ref _isCqNeeded, value); }
        }

        /// <summary>
        /// Navigation properties to related records. Being virtual, they can be overridden by a
        /// derived type. They start null, and no code here ties them to the matching id properties
        /// above.
        /// </summary>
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
        /// <summary>
        /// InvoiceCustomer points back at the Customer type itself, so a chain of customers can
        /// nest, or loop if a customer is set as its own invoice customer.
        /// </summary>
        public virtual Customer InvoiceCustomer { get; set; }
        public virtual ComboBoxItem OrderConfirmationRuleIdComboBoxItem { get; set; }
        public virtual ComboBoxItem PalletServiceIdComboBoxItem { get; set; }
        public virtual PaymentMethod PaymentMethod { get; set; }
        public virtual SalesAgent SalesAgent { get; set; }
        public virtual SalesAgent SalesAgent2 { get; set; }
        public virtual TransportArea TransportArea { get; set; }
        public virtual TransportType TransportType { get; set; }
        public virtual Vat Vat { get; set; }
        /// <summary>
        /// Child collections, all created empty by the constructor. ObservableCollection raises
        /// CollectionChanged when rows are added or removed, but each setter is a plain
        /// auto-property, so assigning a new collection does not go through SetProperty.
        /// </summary>
        public virtual ObservableCollection<AddressBook> AddressBooks { get; set; }
        public virtual ObservableCollection<CustomerConaiCeiling> CustomerConaiCeilings { get; set; }
        public virtual ObservableCollection<CustomerDestination> CustomerDestinations { get; set; }
        public virtual ObservableCollection<CustomerMarkUp> CustomerMarkUps { get; set; }
        /// <summary>
        /// ProductReferences holds ProductCustomerReference rows; unlike the other collections, its
        /// name has no Customer prefix.
        /// </summary>
        public virtual ObservableCollection<ProductCustomerReference> ProductReferences { get; set; }

        public virtual ObservableCollection<CustomerMinimumMargin> CustomerMinimumMargins { get; set; }
        public virtual ObservableCollection<CustomerPalletization> CustomerPalletizations { get; set; }
        public virtual ObservableCollection<CustomerPriceAdjustment> CustomerPriceAdjustments { get; set; }
        /// <summary>
        /// CustomerSeries is both this property's name and its element type; in type positions,
        /// such as the constructor's ObservableCollection&lt;CustomerSeries&gt;, the name resolves
        /// to the type.
        /// </summary>
        public virtual ObservableCollection<CustomerSeries> CustomerSeries { get; set; }
        public virtual ObservableCollection<CustomerTolerance> CustomerTolerances { get; set; }
        public virtual ObservableCollection<Distance> Distances { get; set; }
        public virtual ObservableCollection<PalletMovementCustomRule> PalletMovementCustomRules { get; set; }
        /// <summary>
        /// Holds CustomerStatusHistory rows kept apart from CustomerStatusId; adding a row here
        /// does not change that id.
        /// </summary>
        public virtual ObservableCollection<CustomerStatusHistory> CustomerStatusesHistory { get; set; }
        /// <summary>
        /// VehicleType pairs with VehicleTypeId; unlike the collections above, it is not created in
        /// the constructor and starts null.
        /// </summary>
        public virtual VehicleType VehicleType { get; set; }
    }
}
