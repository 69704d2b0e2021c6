/*
 * Holds the settings of one customer within one series. These cover discounts, credit limits,
 * several risk amounts, sales agents and commercials, a bank, a deadline, a payment method, a
 * block id, an accounting code and a VAT id. Every scalar property writes its private field
 * through the inherited SetProperty. The virtual navigations at the end point to the related rows.
 * Because both Customer and InvoiceCustomer are of type Customer, one row can refer to two
 * different customers, through CustomerId and InvoiceCustomerId.
 */
using System;

namespace ERP.Database
{
    public class CustomerSeries : BaseEntity
    {
        #region Attributes

        private int _id;
        private int _customerId;
        private int _seriesId;
        /// <summary>
        /// The risk amounts and limits are nullable decimals, so an amount that was never computed
        /// or entered stays null instead of reading as 0.
        /// </summary>
        private decimal? _pendingOrdersRisk;
        private decimal? _discount1;
        private decimal? _discount2;
        private decimal? _creditLimit;
        private decimal? _bankCreditLimit;
        private decimal? _stockRisk;
        private decimal? _shippedRisk;
        private int? _salesAgentId;
        private int? _commercialId;
        private int? _bankId;
        /// <summary>
        /// DeadlineId and PaymentMethodId are the only non-nullable ids here besides CustomerId and
        /// SeriesId, so they are 0 until assigned, while the other ids may stay null.
        /// </summary>
        private int _deadlineId;
        private decimal? _accountingRisk;
        private int? _blockId;
        private int? _salesAgent2Id;
        private decimal? _cashRisk;
        private decimal? _expensesRisk;
        private decimal? _unpaidBillsRisk;
        private int? _invoiceCustomerId;
        private int? _commercial3Id;
        private int? _commercial2Id;
        /// <summary>
        /// This flag sits beside BlockId. Nothing in this class reads it, and setting BlockId does
        /// not change it.
        /// </summary>
        private bool _isBlockIdManual;
        private decimal? _risk30;
        private int _paymentMethodId;
        private decimal? _expiredAccountingRisk;
        private decimal? _advanceAccountingRisk;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        /// <summary>
        /// This is a reference type with no initializer, so it is null until assigned.
        /// </summary>
        private String _accountingCode;
        private int? _vatId;

        #endregion Attributes

        #region Constructors

        /// <summary>
        /// Only the two bool flags are set explicitly, both to false. Every nullable field starts
        /// as null and every non-nullable id starts at 0.
        /// </summary>
        public CustomerSeries()
        {
            IsBlockIdManual = false;
            IsDeleted = false;
        }

        #endregion Constructors

        #region Properties

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public int CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        public int SeriesId
        {
            get { return _seriesId; }
            set { SetProperty(ref _seriesId, value); }
        }

        public decimal? PendingOrdersRisk
        {
            get { return _pendingOrdersRisk; }
            set { SetProperty(ref _pendingOrdersRisk, value); }
        }

        /// <summary>
        /// The two discounts are separate nullable decimals; this class never combines them.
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
        /// CreditLimit and BankCreditLimit are stored independently, and no value here is checked
        /// against either limit.
        /// </summary>
        public decimal? CreditLimit
        {
            get { return _creditLimit; }
            set { SetProperty(ref _creditLimit, value); }
        }

        public decimal? BankCreditLimit
        {
            get { return _bankCreditLimit; }
            set { SetProperty(ref _bankCreditLimit, value); }
        }

        public decimal? StockRisk
        {
            get { return _stockRisk; }
            set { SetProperty(ref _stockRisk, value); }
        }

        public decimal? ShippedRisk
        {
            get { return _shippedRisk; }
            set { SetProperty(ref _shippedRisk, value); }
        }

        /// <summary>
        /// There are two sales agent ids, SalesAgentId and SalesAgent2Id, and each has its own
        /// navigation, SalesAgent and SalesAgent2.
        /// </summary>
        public int? SalesAgentId
        {
            get { return _salesAgentId; }
            set { SetProperty(ref _salesAgentId, value); }
        }

        public int? CommercialId
        {
            get { return _commercialId; }
            set { SetProperty(ref _commercialId, value); }
        }

        public int? BankId
        {
            get { return _bankId; }
            set { SetProperty(ref _bankId, value); }
        }

        public int DeadlineId
        {
            get { return _deadlineId; }
            set { SetProperty(ref _deadlineId, value); }
        }

        public decimal? AccountingRisk
        {
            get { return _accountingRisk; }
            set { SetProperty(ref _accountingRisk, value); }
        }

        /// <summary>
        /// This is nullable, so a row may carry no block id; its display item comes through
        /// BlockIdComboBoxItem.
        /// </summary>
        public int? BlockId
        {
            get { return _blockId; }
            set { SetProperty(ref _blockId, value); }
        }

        public int? SalesAgent2Id
        {
            get { return _salesAgent2Id; }
            set { SetProperty(ref _salesAgent2Id, value); }
        }

        public decimal? CashRisk
        {
            get { return _cashRisk; }
            set { SetProperty(ref _cashRisk, value); }
        }

        public decimal? ExpensesRisk
        {
            get { return _expensesRisk; }
            set { SetProperty(ref _expensesRisk, value); }
        }

        public decimal? UnpaidBillsRisk
        {
            get { return _unpaidBillsRisk; }
            set { SetProperty(ref _unpaidBillsRisk, value); }
        }

        /// <summary>
        /// This id is nullable; when it is set, it names a second customer, reached through the
        /// InvoiceCustomer navigation.
        /// </summary>
        public int? InvoiceCustomerId
        {
            get { return _invoiceCustomerId; }
            set { SetProperty(ref _invoiceCustomerId, value); }
        }

        /// <summary>
        /// The three commercial ids, CommercialId, Commercial2Id and Commercial3Id, each pair with
        /// their own Commercial navigation; their order in the file does not matter.
        /// </summary>
        public int? Commercial3Id
        {
            get { return _commercial3Id; }
            set { SetProperty(ref _commercial3Id, value); }
        }

        public int? Commercial2Id
        {
            get { return _commercial2Id; }
            set { SetProperty(ref _commercial2Id, value); }
        }

        public bool IsBlockIdManual
        {
            get { return _isBlockIdManual; }
            set { SetProperty(ref _isBlockIdManual, value); }
        }

        /// <summary>
        /// This is nullable like the other risk amounts; the class neither computes it nor derives
        /// it.
        /// </summary>
        public decimal? Risk30
        {
            get { return _risk30; }
            set { SetProperty(ref _risk30, value); }
        }

        public int PaymentMethodId
        {
            get { return _paymentMethodId; }
            set { SetProperty(ref _paymentMethodId, value); }
        }

        public decimal? ExpiredAccountingRisk
        {
            get { return _expiredAccountingRisk; }
            set { SetProperty(ref _expiredAccountingRisk, value); }
        }

        public decimal? AdvanceAccountingRisk
        {
            get { return _advanceAccountingRisk; }
            set { SetProperty(ref _advanceAccountingRisk, value); }
        }

        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }

        public String AccountingCode
        {
            get { return _accountingCode; }
            set { SetProperty(ref _accountingCode, value); }
        }

        /// <summary>
        /// This setter passes its name to SetProperty through nameof. No navigation property for it
        /// is declared in this class.
        /// </summary>
        public int? VatId
        {
            get { return _vatId; }
            set { SetProperty(ref _vatId, value, nameof(VatId)); }
        }

        public virtual Customer Customer { get; set; }

        public virtual Series Series { get; set; }

        public virtual SalesAgent SalesAgent { get; set; }

        public virtual Commercial Commercial { get; set; }

        public virtual Bank Bank { get; set; }

        public virtual Deadline Deadline { get; set; }

        public virtual ComboBoxItem BlockIdComboBoxItem { get; set; }

        public virtual SalesAgent SalesAgent2 { get; set; }
        /// <summary>
        /// Customer and InvoiceCustomer are both of type Customer and correspond to CustomerId and
        /// InvoiceCustomerId, so a mapping has to keep the two apart.
        /// </summary>
        public virtual Customer InvoiceCustomer { get; set; }
        public virtual Commercial Commercial2 { get; set; }
        public virtual Commercial Commercial3 { get; set; }
        public virtual PaymentMethod PaymentMethod { get; set; }

        #endregion Properties
    }
}
