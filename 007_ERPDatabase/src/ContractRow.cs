using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class ContractRow : BaseEntity
    {
        private int _contractId;
        private int? _customerReferenceRow;
        private DateTime _expirationDate;
        private decimal _price;
        private int _productId;
        private decimal _quantity;
        private int _rowNumber;
        private bool? _isExpirationDateCheckEnabled;
        private bool? _isQuantityCheckEnabled;
        private int? _carriageTypeId;
        private int? _transportTypeId;

        public ContractRow()
        {
            SalesOrderRows = new ObservableCollection<SalesOrderRow>();
            ProductionOrderRows = new ObservableCollection<ProductionOrderRow>();
        }


        public int ContractId
        {
            get { return _contractId; }
            set { SetProperty(ref _contractId, value, nameof(ContractId)); }
        }

        public int? CustomerReferenceRow
        {
            get { return _customerReferenceRow; }
            set { SetProperty(ref _customerReferenceRow, value, nameof(CustomerReferenceRow)); }
        }

        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
            set { SetProperty(ref _expirationDate, value, nameof(ExpirationDate)); }
        }

        public decimal Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value, nameof(Price)); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value, nameof(Quantity)); }
        }

        public int RowNumber
        {
            get { return _rowNumber; }
            set { SetProperty(ref _rowNumber, value, nameof(RowNumber)); }
        }

        public bool? isExpirationDateCheckEnabled
        {
            get { return _isExpirationDateCheckEnabled; }
            set { SetProperty(ref _isExpirationDateCheckEnabled, value, nameof(isExpirationDateCheckEnabled)); }
        }

        public bool? isQuantityCheckEnabled
        {
            get { return _isQuantityCheckEnabled; }
            set { SetProperty(ref _isQuantityCheckEnabled, value, nameof(isQuantityCheckEnabled)); }
        }

        public int? CarriageTypeId
        {
            get { return _carriageTypeId; }
            set { SetProperty(ref _carriageTypeId, value, nameof(CarriageTypeId)); }
        }

        public int? TransportTypeId
        {
            get { return _transportTypeId; }
            set { SetProperty(ref _transportTypeId, value, nameof(TransportTypeId)); }
        }

        public virtual Contract Contract { get; set; }
        public virtual ObservableCollection<ProductionOrderRow> ProductionOrderRows { get; set; }
        public virtual ObservableCollection<SalesOrderRow> SalesOrderRows { get; set; }
        public virtual System.Collections.ObjectModel.ObservableCollection<Charge> Charges { get; set; }
    }
}
