/*
 * Holds an order's header: customer and invoice customer, date, document and confirmation numbers,
 * series, type, user and multi-BOM details, plus three child collections of expenses, production
 * rows and sales rows. Ids sit beside the virtual navigation properties that carry the same links,
 * as with CustomerId and Customer, so both sides describe one relation. Non-nullable ids such as
 * CustomerId, TypeId and UserId are required and start at 0, while the int? and DateTime? fields
 * are optional and start null. Every setter goes through SetProperty from BaseEntity.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// An order: customer, date, number, confirmation and type, with its sales and production order rows.
    /// </summary>
    public class Order : BaseEntity
    {
        private string _confirmationNumber;
        private DateTime? _confirmationPrintDateTime;
        private int _customerId;
        private string _customerReference;
        private DateTime? _customerReferenceDate;
        private int? _customerReferenceRow;
        private DateTime? _databaseDate;
        private DateTime _date;
        private string _documentNumber;
        private int? _invoiceCustomerId;
        private bool _isConfirmationPrinted;
        private bool _isLocked;
        private int? _multiBomId;
        private int? _multiBomProductId;
        private string _series;
        private int? _seriesId;
        private int _typeId;
        private int? _typeIdComboBoxItemId;
        private int _userId;
        private MultiBomInvoiceMode? _multiBomInvoiceType;

        /// <summary>
        /// Gives each new order three empty collections so rows and expenses can be added at once;
        /// the public setters can still replace them.
        /// </summary>
        public Order()
        {
            OrderExpenses = new ObservableCollection<OrderExpense>();
            ProductionOrderRows = new ObservableCollection<ProductionOrderRow>();
            SalesOrderRows = new ObservableCollection<SalesOrderRow>();
        }

        public string ConfirmationNumber
        {
            get { return _confirmationNumber; }
            set { SetProperty(ref _confirmationNumber, value); }
        }

        /// <summary>
        /// Kept apart from IsConfirmationPrinted; this class does not change one when the other
        /// changes, so callers must keep the two consistent.
        /// </summary>
        public DateTime? ConfirmationPrintDateTime
        {
            get { return _confirmationPrintDateTime; }
            set { SetProperty(ref _confirmationPrintDateTime, value); }
        }

        public int CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        public string CustomerReference
        {
            get { return _customerReference; }
            set { SetProperty(ref _customerReference, value); }
        }

        public DateTime? CustomerReferenceDate
        {
            get { return _customerReferenceDate; }
            set { SetProperty(ref _customerReferenceDate, value); }
        }

        public int? CustomerReferenceRow
        {
            get { return _customerReferenceRow; }
            set { SetProperty(ref _customerReferenceRow, value); }
        }

        /// <summary>
        /// Optional and separate from Date, which is a non-nullable DateTime and so reads
        /// DateTime.MinValue on a new order until it is assigned.
        /// </summary>
        public DateTime? DatabaseDate
        {
            get { return _databaseDate; }
            set { SetProperty(ref _databaseDate, value); }
        }

        public DateTime Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value); }
        }

        public string DocumentNumber
        {
            get { return _documentNumber; }
            set { SetProperty(ref _documentNumber, value); }
        }

        public int? InvoiceCustomerId
        {
            get { return _invoiceCustomerId; }
            set { SetProperty(ref _invoiceCustomerId, value); }
        }

        public bool IsConfirmationPrinted
        {
            get { return _isConfirmationPrinted; }
            set { SetProperty(ref _isConfirmationPrinted, value); }
        }

        public bool IsLocked
        {
            get { return _isLocked; }
            set { SetProperty(ref _isLocked, value); }
        }

        /// <summary>
        /// MultiBomId and MultiBomProductId are both optional and independent here; either can be
        /// null without the other.
        /// </summary>
        public int? MultiBomId
        {
            get { return _multiBomId; }
            set { SetProperty(ref _multiBomId, value); }
        }

        public int? MultiBomProductId
        {
            get { return _multiBomProductId; }
            set { SetProperty(ref _multiBomProductId, value); }
        }

        /// <summary>
        /// Series is a string and SeriesId an optional id; they are stored separately and neither
        /// is derived from the other in this class.
        /// </summary>
        public string Series
        {
            get { return _series; }
            set { SetProperty(ref _series, value); }
        }

        public int? SeriesId
        {
            get { return _seriesId; }
            set { SetProperty(ref _seriesId, value); }
        }

        public int TypeId
        {
            get { return _typeId; }
            set { SetProperty(ref _typeId, value); }
        }

        /// <summary>
        /// Pairs with TypeIdComboBoxItem; TypeId itself is a required int, so a new order has
        /// TypeId 0 and a null TypeIdComboBoxItemId.
        /// </summary>
        public int? TypeIdComboBoxItemId
        {
            get { return _typeIdComboBoxItemId; }
            set { SetProperty(ref _typeIdComboBoxItemId, value); }
        }

        public int UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }

        /// <summary>
        /// Nullable, so null means no multi-BOM invoice mode was chosen, which is distinct from
        /// every value of the enum.
        /// </summary>
        public MultiBomInvoiceMode? MultiBomInvoiceType
        {
            get { return _multiBomInvoiceType; }
            set { SetProperty(ref _multiBomInvoiceType, value); }
        }

        public virtual Customer Customer { get; set; }
        /// <summary>
        /// Both navigations are of type Customer: Customer goes with the required CustomerId,
        /// InvoiceCustomer with the optional InvoiceCustomerId, so an order with no separate
        /// invoice customer leaves this null.
        /// </summary>
        public virtual Customer InvoiceCustomer { get; set; }
        public virtual ComboBoxItem TypeIdComboBoxItem { get; set; }
        public virtual ObservableCollection<OrderExpense> OrderExpenses { get; set; }
        public virtual ObservableCollection<ProductionOrderRow> ProductionOrderRows { get; set; }
        public virtual ObservableCollection<SalesOrderRow> SalesOrderRows { get; set; }
    }
}
