/*
 * Holds a flattened supplier record: the supplier's own fields, ids of related records such as
 * city, payment method, currency and VAT, and text copied alongside those ids. Every member is a
 * private field behind a plain getter and setter, so the class stores whatever a caller puts in
 * and checks nothing. Ids typed int? may hold null, while plain int ids read 0 until set.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ERP.Database.Views
{
    public class SupplierItem : BaseViewItem
    {
        private int _id;
        /// <summary>
        /// A new instance has 0 in each plain int id, which a reader cannot tell apart from an id
        /// that was actually set to 0.
        /// </summary>
        private int _cityId;
        private int _paymentMethodId;
        private int _carriageTypeId;
        private int _transportTypeId;
        private int? _statisticalGroupId;
        private int? _supplierTypeId;
        private int _salesAgentId;
        private int? _palletServiceId;
        private int _currencyId;
        private int? _bankId;
        private int? _vatId;
        private int _deadlineId;
        private int? _languageId;
        private int? _depositId;
        private int? _originIvaId;
        private int? _certificationId;
        private int? _declarationId;
        private int? _rateId;
        private int _deliveryDateTypeId;
        /// <summary>
        /// The string fields start as null, not empty, so code that reads them must handle null.
        /// </summary>
        private String _supplierCode;
        private String _supplierExternalCode;
        private String _supplierName1;
        private String _supplierName2;
        private String _supplierName3;
        private String _supplierCap;
        private String _supplierAddress;
        /// <summary>
        /// CityName is a separate value from CityId, so changing CityId does not refresh the name.
        /// The same holds for every other id and its description or code field below.
        /// </summary>
        private String _cityName;
        private String _paymentMethodDescription;
        private String _carriageTypeDescription;
        private String _transportTypeDescription;
        private String _supplierVatNumber;
        private String _supplierFiscalCode;
        private String _supplierPhoneNumber;
        private String _supplierFaxNumber;
        private String _supplierEmail;
        private String _statisticalGroupDescription;
        /// <summary>
        /// The payment discounts are plain decimals and read 0 when unset, whereas the supplier
        /// discounts below are nullable and can be null.
        /// </summary>
        private Decimal _paymentDiscount1;
        private Decimal _paymentDiscount2;
        private Decimal? _supplierDiscount1;
        private Decimal? _supplierDiscount2;
        private String _salesAgentDescription;
        private String _bankAccountNumber;
        private String _currencyCode;
        /// <summary>
        /// IsActive is false on a new instance until it is set.
        /// </summary>
        private bool _isActive;
        /// <summary>
        /// SalesAgent2Id is a plain int, so it reads 0 when no value is given and can never be null
        /// like the int? ids.
        /// </summary>
        private int _salesAgent2Id;
        private string _deadlineCode;
        private string _deadlineDescription;
        /// <summary>
        /// PayDays is a string, not a number, so any parsing of it is left to callers.
        /// </summary>
        private string _payDays;
        private string _vatCode;
        private string _vatDescription;
        private string _accountingCounterpart;
    /// <summary>
    /// Overrides the base Id, so access through a BaseViewItem reference reads and writes _id here.
    /// </summary>
    public override Int32 Id { get { return this._id; } set { this._id = value; } }
        public Int32 CityId { get => _cityId; set => _cityId = value; }
        public Int32 PaymentMethodId { get => _paymentMethodId; set => _paymentMethodId = value; }
        public Int32 CarriageTypeId { get => _carriageTypeId; set => _carriageTypeId = value; }
        public Int32 TransportTypeId { get => _transportTypeId; set => _transportTypeId = value; }
        public int? StatisticalGroupId { get => _statisticalGroupId; set => _statisticalGroupId = value; }
        public int? SupplierTypeId { get => _supplierTypeId; set => _supplierTypeId = value; }
        public int SalesAgentId { get => _salesAgentId; set => _salesAgentId = value; }
        public int? PalletServiceId { get => _palletServiceId; set => _palletServiceId = value; }
        public int CurrencyId { get => _currencyId; set => _currencyId = value; }
        public int? BankId { get => _bankId; set => _bankId = value; }
        public int? VatId { get => _vatId; set => _vatId = value; }
        public Int32 DeadlineId { get => _deadlineId; set => _deadlineId = value; }
        public int? LanguageId { get => _languageId; set => _languageId = value; }
        public int? DepositId { get => _depositId; set => _depositId = value; }
        public int? OriginIvaId { get => _originIvaId; set => _originIvaId = value; }
        public int? CertificationId { get => _certificationId; set => _certificationId = value; }
        public int? DeclarationId { get => _declarationId; set => _declarationId = value; }
        public int? RateId { get => _rateId; set => _rateId = value; }
        public Int32 DeliveryDateTypeId { get => _deliveryDateTypeId; set => _deliveryDateTypeId = value; }
        public String SupplierCode { get => _supplierCode; set => _supplierCode = value; }
        public String SupplierExternalCode { get => _supplierExternalCode; set => _supplierExternalCode = value; }
        /// <summary>
        /// The supplier name is split across SupplierName1 to SupplierName3, and nothing joins
        /// them, so a display must combine the three itself.
        /// </summary>
        public String SupplierName1 { get => _supplierName1; set => _supplierName1 = value; }
        public String SupplierName2 { get => _supplierName2; set => _supplierName2 = value; }
        public String SupplierName3 { get => _supplierName3; set => _supplierName3 = value; }
        public String SupplierCap { get => _supplierCap; set => _supplierCap = value; }
        public String SupplierAddress { get => _supplierAddress; set => _supplierAddress = value; }
        public String CityName { get => _cityName; set => _cityName = value; }
        public String PaymentMethodDescription { get => _paymentMethodDescription; set => _paymentMethodDescription = value; }
        public String CarriageTypeDescription { get => _carriageTypeDescription; set => _carriageTypeDescription = value; }
        public String TransportTypeDescription { get => _transportTypeDescription; set => _transportTypeDescription = value; }
        /// <summary>
        /// The VAT number and fiscal code are stored as free strings, with no format check.
        /// </summary>
        public String SupplierVatNumber { get => _supplierVatNumber; set => _supplierVatNumber = value; }
        public String SupplierFiscalCode { get => _supplierFiscalCode; set => _supplierFiscalCode = value; }
        public String SupplierPhoneNumber { get => _supplierPhoneNumber; set => _supplierPhoneNumber = value; }
        public String SupplierFaxNumber { get => _supplierFaxNumber; set => _supplierFaxNumber = value; }
        public String SupplierEmail { get => _supplierEmail; set => _supplierEmail = value; }
        public String StatisticalGroupDescription { get => _statisticalGroupDescription; set => _statisticalGroupDescription = value; }
        public Decimal PaymentDiscount1 { get => _paymentDiscount1; set => _paymentDiscount1 = value; }
        public Decimal PaymentDiscount2 { get => _paymentDiscount2; set => _paymentDiscount2 = value; }
        /// <summary>
        /// A null supplier discount differs from 0: null means no value was set, while 0 is a set
        /// value of zero.
        /// </summary>
        public decimal? SupplierDiscount1 { get => _supplierDiscount1; set => _supplierDiscount1 = value; }
        public decimal? SupplierDiscount2 { get => _supplierDiscount2; set => _supplierDiscount2 = value; }
        public String SalesAgentDescription { get => _salesAgentDescription; set => _salesAgentDescription = value; }
        public String BankAccountNumber { get => _bankAccountNumber; set => _bankAccountNumber = value; }
        public String CurrencyCode { get => _currencyCode; set => _currencyCode = value; }
        public bool IsActive { get => _isActive; set => _isActive = value; }
        /// <summary>
        /// Two agent ids are kept, SalesAgentId and SalesAgent2Id, but only the first has a
        /// matching text field, SalesAgentDescription.
        /// </summary>
        public int SalesAgent2Id { get => _salesAgent2Id; set => _salesAgent2Id = value; }
        public string DeadlineCode { get => _deadlineCode; set => _deadlineCode = value; }
        public string DeadlineDescription { get => _deadlineDescription; set => _deadlineDescription = value; }
        public string PayDays { get => _payDays; set => _payDays = value; }
        public string VatCode { get => _vatCode; set => _vatCode = value; }
        public string VatDescription { get => _vatDescription; set => _vatDescription = value; }
        public string AccountingCounterpart { get => _accountingCounterpart; set => _accountingCounterpart = value; }
    }
}
