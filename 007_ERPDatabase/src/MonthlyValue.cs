using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class MonthlyValue : BaseEntity
    {
        private string _depositCode;
        private string _depositDescription;
        private int? _depositId;
        private int _month;
        private int _productId;
        private decimal? _quantity;
        private decimal _startingLoadQuantity;
        private decimal _startingLoadValue;
        private string _status;
        private decimal _unitValue;
        private decimal? _value;
        private decimal? _valuePerUnit;
        private int? _valuationMode;
        private int _year;
        private int _mainQuantity;
        private decimal? _quantityOut;
        private ValueCalculationMethod _method;
        private decimal? _quantityIn;

        public string DepositCode
        {
            get { return _depositCode; }
            set { SetProperty(ref _depositCode, value, nameof(DepositCode)); }
        }

        public string DepositDescription
        {
            get { return _depositDescription; }
            set { SetProperty(ref _depositDescription, value, nameof(DepositDescription)); }
        }

        public int? DepositId
        {
            get { return _depositId; }
            set { SetProperty(ref _depositId, value, nameof(DepositId)); }
        }

        public int Month
        {
            get { return _month; }
            set { SetProperty(ref _month, value, nameof(Month)); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }

        public decimal? Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value, nameof(Quantity)); }
        }

        public decimal StartingLoadQuantity
        {
            get { return _startingLoadQuantity; }
            set { SetProperty(ref _startingLoadQuantity, value, nameof(StartingLoadQuantity)); }
        }

        public decimal StartingLoadValue
        {
            get { return _startingLoadValue; }
            set { SetProperty(ref _startingLoadValue, value, nameof(StartingLoadValue)); }
        }

        public string Status
        {
            get { return _status; }
            set { SetProperty(ref _status, value, nameof(Status)); }
        }

        public decimal UnitValue
        {
            get { return _unitValue; }
            set { SetProperty(ref _unitValue, value, nameof(UnitValue)); }
        }

        public decimal? Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value, nameof(Value)); }
        }

        public decimal? ValuePerUnit
        {
            get { return _valuePerUnit; }
            set { SetProperty(ref _valuePerUnit, value, nameof(ValuePerUnit)); }
        }

        /// <summary>
        /// The warehouse valuation mode that produced the value.
        /// </summary>
        public int? ValuationMode
        {
            get { return _valuationMode; }
            set { SetProperty(ref _valuationMode, value, nameof(ValuationMode)); }
        }

        public int Year
        {
            get { return _year; }
            set { SetProperty(ref _year, value, nameof(Year)); }
        }

        public int MainQuantity
        {
            get { return _mainQuantity; }
            set { SetProperty(ref _mainQuantity, value, nameof(MainQuantity)); }
        }

        public decimal? QuantityOut
        {
            get { return _quantityOut; }
            set { SetProperty(ref _quantityOut, value, nameof(QuantityOut)); }
        }

        public ValueCalculationMethod Method
        {
            get { return _method; }
            set { SetProperty(ref _method, value, nameof(Method)); }
        }

        public decimal? QuantityIn
        {
            get { return _quantityIn; }
            set { SetProperty(ref _quantityIn, value, nameof(QuantityIn)); }
        }

        public virtual Product Product { get; set; }
    }
}
