/*
 * Stores one contract row together with the production order rows and sales order rows linked to
 * it. Product, quantity, price, expiry date and row number are required values. Two nullable flags
 * name expiry and quantity checks, and two nullable ids give the carriage and transport type. The
 * constructor creates the production and sales order collections, so both can be used at once on a
 * new row. The checks named by the flags are not run here.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// One row of a contract: product, quantity, price and expiry, with the order rows that draw on it.
    /// </summary>
    public class ContractRow : BaseEntity
    {
        private int _contractId;
        private int? _customerReferenceRow;
        /// <summary>
        /// Non-nullable, so a new row holds DateTime.MinValue until it is set.
        /// </summary>
        private DateTime _expirationDate;
        private decimal _price;
        private int _productId;
        private decimal _quantity;
        /// <summary>
        /// Position of the row within its contract; nothing here keeps it unique or in sequence.
        /// </summary>
        private int _rowNumber;
        /// <summary>
        /// Three-state flags that can be true, false or null. Nothing here gives a default, so code
        /// that reads them has to decide how to treat null.
        /// </summary>
        private bool? _isExpirationDateCheckEnabled;
        private bool? _isQuantityCheckEnabled;
        /// <summary>
        /// Nullable ids with no navigation properties in this class.
        /// </summary>
        private int? _carriageTypeId;
        private int? _transportTypeId;

        public ContractRow()
        {
            // Both collections are created here so a new row can take linked order rows without a
            // null check.
            SalesOrderRows = new ObservableCollection<SalesOrderRow>();
            ProductionOrderRows = new ObservableCollection<ProductionOrderRow>();
        }


        public int ContractId
        {
            get { return _contractId; }
            set { SetProperty(ref _contractId, value); }
        }

        public int? CustomerReferenceRow
        {
            get { return _customerReferenceRow; }
            set { SetProperty(ref _customerReferenceRow, value); }
        }

        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
            set { SetProperty(ref _expirationDate, value); }
        }

        public decimal Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        public int RowNumber
        {
            get { return _rowNumber; }
            set { SetProperty(ref _rowNumber, value); }
        }

        /// <summary>
        /// This property name starts with a lowercase letter, unlike the rest of the class, so any
        /// code or mapping that refers to it by name must use this exact casing.
        /// </summary>
        public bool? isExpirationDateCheckEnabled
        {
            get { return _isExpirationDateCheckEnabled; }
            set { SetProperty(ref _isExpirationDateCheckEnabled, value); }
        }

        public bool? isQuantityCheckEnabled
        {
            get { return _isQuantityCheckEnabled; }
            set { SetProperty(ref _isQuantityCheckEnabled, value); }
        }

        public int? CarriageTypeId
        {
            get { return _carriageTypeId; }
            set { SetProperty(ref _carriageTypeId, value); }
        }

        public int? TransportTypeId
        {
            get { return _transportTypeId; }
            set { SetProperty(ref _transportTypeId, value); }
        }

        public virtual Contract Contract { get; set; }
        public virtual ObservableCollection<ProductionOrderRow> ProductionOrderRows { get; set; }
        public virtual ObservableCollection<SalesOrderRow> SalesOrderRows { get; set; }
        public virtual System.Collections.ObjectModel.ObservableCollection<Charge> Charges { get; set; }
    }
}
