/*
 * Holds one row of a customer view: foreign-key ids, codes, names, address and contact data,
 * descriptions of related records, discounts and totals, as get/set properties over private fields
 * or as auto-properties. The constructor creates an empty CustomerDestinationItems collection, so
 * a new customer can take destinations at once. Read-only export properties turn stored keys,
 * flags and nullable totals into output values: resource keys and the invoice period name go
 * through the localization resource manager, the active flag becomes the shared Yes/No text, and a
 * missing total becomes 0. No setter validates or raises change notices; values are kept exactly
 * as set.
 */
using System.Collections.ObjectModel;

namespace ERP.Database.Views
{
    public class CustomerItem : BaseViewItem
    {
    // Fields
    private int _id;
    /// <summary>
    /// Required links are plain ints and read 0 until set; optional links are int? and read null.
    /// </summary>
    private int _cityId;
    private int _paymentMethodId;
    private int _carriageTypeId;
    private int _transportTypeId;
    /// <summary>
    /// An optional link placed among the required ones: null means no statistical group, not group
    /// 0.
    /// </summary>
    private int? _statisticalGroupId;
    private int _customerTypeId;
    private int _salesAgentId;
    private int _salesAgent2Id;
    private int _commercialId;
    private int _commercial2Id;
    private int _commercial3Id;
    /// <summary>
    /// Stored apart from _id; nothing in this class ties the two, so each must be set on its own.
    /// </summary>
    private int _customerId;
    private int? _conaiId;
    private int? _palletServiceId;
    private int _currencyId;
    private int? _bankId;
    private int? _vatId;
    private int? _producingCustomerTypeId;
    /// <summary>
    /// Required links kept as plain ints among the int? fields around them, so they read 0 until
    /// set.
    /// </summary>
    private int _deadlineId;
    private int? _defaultOrderTemplateId;
    private int? _blockId;
    private int? _languageId;
    private int? _orderAdmissionId;
    private int? _chargeTransactionTypeId;
    private int? _chargeTypeId;
    /// <summary>
    /// Also a plain int, reading 0 until set, unlike the nullable links on either side.
    /// </summary>
    private int _orderConfirmationRuleId;
    private int? _advanceInvoiceTypeId;
    private int? _defaultTransactionTypeId;
    private int? _invoicePeriodId;
    private int? _depositId;
    private int? _originIvaId;
    private int? _surchargeEquivalenceId;
    private int? _groupInvoiceId;
    private int? _transportAreaId;
    private int? _rateId;
    private int? _counterId;
    private int? _insuranceSupplierId;
    private string _customerCode;
    private string _customerExternalCode;
    private string _customerName1;
    private string _customerName2;
    private string _customerName3;
    private string _customerCap;
    private string _customerAddress;
    private string _cityName;
    private string _paymentMethodDescription;
    private string _carriageTypeDescription;
    private string _transportTypeDescription;
    private string _customerVatNumber;
    private string _customerFiscalCode;
    private string _customerPhoneNumber;
    private string _customerFaxNumber;
    private string _customerEmail;
    /// <summary>
    /// Nullable, so an unset discount stays null instead of becoming a 0% discount.
    /// </summary>
    private decimal? _customerDiscount1;
    private decimal? _customerDiscount2;
    private string _salesAgentDescription;
    private string _commercialDescription;
    private string _bankAccountNumber;
    private string _customerTypeName;
    private string _blockName;
    private string _defaultOrderTemplateName;
    private string _transportAreaDescription;
    private string _invoicePeriodName;
    /// <summary>
    /// Read by IsActiveString to choose the Yes or No text.
    /// </summary>
    private bool _isActive;
    /// <summary>
    /// A resource key, not display text; PalletServiceExport resolves it.
    /// </summary>
    private string _palletServiceNameResourceKey;
    private string _currencyDescription;
    private string _deadlineDescription;
    /// <summary>
    /// Non-nullable, unlike DestinationDistance on destination rows, so an unset distance reads 0
    /// here.
    /// </summary>
    private decimal _distance;
    /// <summary>
    /// One string stored and returned as given; this class does not split or check it.
    /// </summary>
    private string _collectionDays;
    /// <summary>
    /// Nullable status id alongside its text in _customerStatus; both are set separately.
    /// </summary>
    private int? _customerStatusId;
    private string _customerStatus;
    private bool _hasCommercialActivity;
    private string _statisticalGroupFullName;

    /// <summary>
    /// The collection is created here so CustomerDestinationItems is never null on a new instance;
    /// its setter can still replace it, null included.
    /// </summary>
    public CustomerItem()
    {
      this.CustomerDestinationItems = new ObservableCollection<CustomerDestinationItem>();
    }

    // Properties
    public override int Id
    {
      // Overrides the base Id with a plain field, so base code reading Id sees what was assigned.
      get
      {
        return this._id;
      } 
      set
      {
        this._id = value;
      }
    }

    public int CityId
    {
      get { return this._cityId; }
      set { this._cityId = value; }
    }

    public int PaymentMethodId
    {
      get { return this._paymentMethodId; }
      set { this._paymentMethodId = value; }
    }

    public int CarriageTypeId
    {
      get { return this._carriageTypeId; }
      set { this._carriageTypeId = value; }
    }

    public int TransportTypeId
    {
      get { return this._transportTypeId; }
      set { this._transportTypeId = value; }
    }

    public int? StatisticalGroupId
    {
      get { return this._statisticalGroupId; }
      set { this._statisticalGroupId = value; }
    }

    public int CustomerTypeId
    {
      get { return this._customerTypeId; }
      set { this._customerTypeId = value; }
    }

    public int SalesAgentId
    {
      get { return this._salesAgentId; }
      set { this._salesAgentId = value; }
    }

    public int SalesAgent2Id
    {
      get { return this._salesAgent2Id; }
      set { this._salesAgent2Id = value; }
    }

    public int CommercialId
    {
      get { return this._commercialId; }
      set { this._commercialId = value; }
    }

    public int Commercial2Id
    {
      get { return this._commercial2Id; }
      set { this._commercial2Id = value; }
    }

    public int Commercial3Id
    {
      get { return this._commercial3Id; }
      set { this._commercial3Id = value; }
    }

    public int CustomerId
    {
      get { return this._customerId; }
      set { this._customerId = value; }
    }

    public int? ConaiId
    {
      get { return this._conaiId; }
      set { this._conaiId = value; }
    }

    public int? PalletServiceId
    {
      get { return this._palletServiceId; }
      set { this._palletServiceId = value; }
    }

    public int CurrencyId
    {
      get { return this._currencyId; }
      set { this._currencyId = value; }
    }

    public int? BankId
    {
      get { return this._bankId; }
      set { this._bankId = value; }
    }

    public int? VatId
    {
      get { return this._vatId; }
      set { this._vatId = value; }
    }

    public int? ProducingCustomerTypeId
    {
      get { return this._producingCustomerTypeId; }
      set { this._producingCustomerTypeId = value; }
    }

    public int DeadlineId
    {
      get { return this._deadlineId; }
      set { this._deadlineId = value; }
    }

    public int? DefaultOrderTemplateId
    {
      get { return this._defaultOrderTemplateId; }
      set { this._defaultOrderTemplateId = value; }
    }

    public int? BlockId
    {
      get { return this._blockId; }
      set { this._blockId = value; }
    }

    public int? LanguageId
    {
      get { return this._languageId; }
      set { this._languageId = value; }
    }

    public int? OrderAdmissionId
    {
      get { return this._orderAdmissionId; }
      set { this._orderAdmissionId = value; }
    }

    public int? ChargeTransactionTypeId
    {
      get { return this._chargeTransactionTypeId; }
      set { this._chargeTransactionTypeId = value; }
    }

    public int? ChargeTypeId
    {
      get { return this._chargeTypeId; }
      set { this._chargeTypeId = value; }
    }

    public int OrderConfirmationRuleId
    {
      get { return this._orderConfirmationRuleId; }
      set { this._orderConfirmationRuleId = value; }
    }

    public int? AdvanceInvoiceTypeId
    {
      get { return this._advanceInvoiceTypeId; }
      set { this._advanceInvoiceTypeId = value; }
    }

    public int? DefaultTransactionTypeId
    {
      get { return this._defaultTransactionTypeId; }
      set { this._defaultTransactionTypeId = value; }
    }

    public int? InvoicePeriodId
    {
      get { return this._invoicePeriodId; }
      set { this._invoicePeriodId = value; }
    }

    public int? DepositId
    {
      get { return this._depositId; }
      set { this._depositId = value; }
    }

    public int? OriginIvaId
    {
      get { return this._originIvaId; }
      set { this._originIvaId = value; }
    }

    public int? SurchargeEquivalenceId
    {
      get { return this._surchargeEquivalenceId; }
      set { this._surchargeEquivalenceId = value; }
    }

    public int? GroupInvoiceId
    {
      get { return this._groupInvoiceId; }
      set { this._groupInvoiceId = value; }
    }

    public int? TransportAreaId
    {
      get { return this._transportAreaId; }
      set { this._transportAreaId = value; }
    }

    public int? RateId
    {
      get { return this._rateId; }
      set { this._rateId = value; }
    }

    public int? CounterId
    {
      get { return this._counterId; }
      set { this._counterId = value; }
    }

    public int? InsuranceSupplierId
    {
      get { return this._insuranceSupplierId; }
      set { this._insuranceSupplierId = value; }
    }

    public string CustomerCode
    {
      get { return this._customerCode; }
      set { this._customerCode = value; }
    }

    public string CustomerExternalCode
    {
      get { return this._customerExternalCode; }
      set { this._customerExternalCode = value; }
    }

    public string CustomerName1
    {
      get { return this._customerName1; }
      set { this._customerName1 = value; }
    }

    public string CustomerName2
    {
      get { return this._customerName2; }
      set { this._customerName2 = value; }
    }

    public string CustomerName3
    {
      get { return this._customerName3; }
      set { this._customerName3 = value; }
    }

    public string CustomerCap
    {
      get { return this._customerCap; }
      set { this._customerCap = value; }
    }

    public string CustomerAddress
    {
      get { return this._customerAddress; }
      set { this._customerAddress = value; }
    }

    public string CityName
    {
      get { return this._cityName; }
      set { this._cityName = value; }
    }

    public string PaymentMethodDescription
    {
      get { return this._paymentMethodDescription; }
      set { this._paymentMethodDescription = value; }
    }

    public string CarriageTypeDescription
    {
      get { return this._carriageTypeDescription; }
      set { this._carriageTypeDescription = value; }
    }

    public string TransportTypeDescription
    {
      get { return this._transportTypeDescription; }
      set { this._transportTypeDescription = value; }
    }

    public string CustomerVatNumber
    {
      get { return this._customerVatNumber; }
      set { this._customerVatNumber = value; }
    }

    public string CustomerFiscalCode
    {
      get { return this._customerFiscalCode; }
      set { this._customerFiscalCode = value; }
    }

    public string CustomerPhoneNumber
    {
      get { return this._customerPhoneNumber; }
      set { this._customerPhoneNumber = value; }
    }

    public string CustomerFaxNumber
    {
      get { return this._customerFaxNumber; }
      set { this._customerFaxNumber = value; }
    }

    public string CustomerEmail
    {
      get { return this._customerEmail; }
      set { this._customerEmail = value; }
    }

    public decimal? CustomerDiscount1
    {
      get { return this._customerDiscount1; }
      set { this._customerDiscount1 = value; }
    }

    public decimal? CustomerDiscount2
    {
      get { return this._customerDiscount2; }
      set { this._customerDiscount2 = value; }
    }

    public string SalesAgentDescription
    {
      get { return this._salesAgentDescription; }
      set { this._salesAgentDescription = value; }
    }

    public string CommercialDescription
    {
      get { return this._commercialDescription; }
      set { this._commercialDescription = value; }
    }

    public string BankAccountNumber
    {
      get { return this._bankAccountNumber; }
      set { this._bankAccountNumber = value; }
    }

    public string CustomerTypeName
    {
      get { return this._customerTypeName; }
      set { this._customerTypeName = value; }
    }

    public string BlockName
    {
      get { return this._blockName; }
      set { this._blockName = value; }
    }

    public string DefaultOrderTemplateName
    {
      get { return this._defaultOrderTemplateName; }
      set { this._defaultOrderTemplateName = value; }
    }

    public string TransportAreaDescription
    {
      get { return this._transportAreaDescription; }
      set { this._transportAreaDescription = value; }
    }

    public string InvoicePeriodName
    {
      get { return this._invoicePeriodName; }
      set { this._invoicePeriodName = value; }
    }

    public bool IsActive
    {
      get { return this._isActive; }
      set { this._isActive = value; }
    }

    public string PalletServiceNameResourceKey
    {
      get { return this._palletServiceNameResourceKey; }
      set { this._palletServiceNameResourceKey = value; }
    }

    public string CurrencyDescription
    {
      get { return this._currencyDescription; }
      set { this._currencyDescription = value; }
    }

    public string DeadlineDescription
    {
      get { return this._deadlineDescription; }
      set { this._deadlineDescription = value; }
    }

    public decimal Distance
    {
      get { return this._distance; }
      set { this._distance = value; }
    }

    public string CollectionDays
    {
      get { return this._collectionDays; }
      set { this._collectionDays = value; }
    }

    public int? CustomerStatusId
    {
      get { return this._customerStatusId; }
      set { this._customerStatusId = value; }
    }

    public string CustomerStatus
    {
      get { return this._customerStatus; }
      set { this._customerStatus = value; }
    }

    public bool HasCommercialActivity
    {
      get { return this._hasCommercialActivity; }
      set { this._hasCommercialActivity = value; }
    }

    public string StatisticalGroupFullName
    {
      get { return this._statisticalGroupFullName; }
      set { this._statisticalGroupFullName = value; }
    }

    /// <summary>
    /// Auto-property with no explicit backing field, unlike the members above it.
    /// </summary>
    public string RateFullName { get; set; }

    /// <summary>
    /// The customer's risk and credit limit totals as the view sums them; null when none is stored.
    /// </summary>
    public decimal? TotalRisk { get; set; }

    public decimal? TotalCreditLimit { get; set; }

    /// <summary>
    /// The highest percentage among the customer's active rebates; null when it has none.
    /// </summary>
    public decimal? HighestActiveRebatePercentage { get; set; }

    /// <summary>
    /// Export text of the invoice period: the localized text of its resource key, or the stored
    /// name itself when no resource holds it.
    /// </summary>
    public string InvoicePeriodNameExport
    {
      get
      {
        // Checked first because ResourceManager.GetString throws ArgumentNullException on a null
        // name; null and empty names both return an empty string without a lookup.
        if (string.IsNullOrEmpty(this.InvoicePeriodName))
        {
          return string.Empty;
        }
        // GetString returns null for a name with no resource entry, and ?? then hands back the
        // stored name; the lookup uses the current UI culture on each read.
        return Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString(this.InvoicePeriodName) ?? this.InvoicePeriodName;
      }
    }

    /// <summary>
    /// Export text of the active flag, with the shared Yes/No button texts.
    /// </summary>
    public string IsActiveString
    {
      get
      {
        // The key is picked first and looked up once: true gives the Yes key, false the No key,
        // the same keys the destination rows use for their flags.
        return Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString(this.IsActive ? "Default.Actions.Yes.Button.Text" : "Default.Actions.No.Button.Text");
      }
    }

    /// <summary>
    /// Totals for export: a missing total counts as 0, as the customer model sums them.
    /// </summary>
    public decimal TotalRiskExport
    {
      // Example: TotalRisk null gives 0; TotalRisk 1500.25 gives 1500.25; a stored negative total
      // passes through unchanged.
      get { return this.TotalRisk ?? 0; }
    }

    public decimal TotalCreditLimitExport
    {
      // Same rule for the credit limit: null gives 0, and any stored value, including 0 or a
      // negative one, is returned as is.
      get { return this.TotalCreditLimit ?? 0; }
    }

    /// <summary>
    /// Adding an item raises CollectionChanged but does not set that item's CustomerItem or
    /// CustomerId; virtual, so a derived type can override it.
    /// </summary>
    public virtual ObservableCollection<CustomerDestinationItem> CustomerDestinationItems { get; set; }

    public string PalletServiceExport
    {
      get
      {
        // Same guard as InvoicePeriodNameExport: a null or empty key returns an empty string
        // before any GetString call, since GetString throws on a null name.
        if (!string.IsNullOrEmpty(this.PalletServiceNameResourceKey))
                {
          // Unlike InvoicePeriodNameExport, the lookup result is returned with no fallback to the
          // key itself.
          return Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString(this.PalletServiceNameResourceKey);
        }
        return string.Empty;
      }
    }

    }

}
