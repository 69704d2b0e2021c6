/*
 * Stores one product's stock figures for a year and month, optionally per deposit, with the
 * deposit's code and description copied beside its id. It carries a starting load quantity and
 * value, quantities in and out, a total quantity, a value, a value per unit and a unit value. It
 * also keeps the calculation method and a numeric valuation mode. All members are stored as set,
 * and nothing here computes one figure from the others.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// The stock value of a product in a deposit for one month: quantities in and out, values and valuation mode.
    /// </summary>
    public class MonthlyValue : BaseEntity
    {
        /// <summary>
        /// The code and description are plain strings beside DepositId. Nothing in this class reads
        /// them from a deposit, so they can differ from it.
        /// </summary>
        private string _depositCode;
        private string _depositDescription;
        private int? _depositId;
        /// <summary>
        /// Month and Year are separate ints with no range check here, and both are 0 on a new
        /// instance.
        /// </summary>
        private int _month;
        private int _productId;
        /// <summary>
        /// The nullable decimals tell an unset figure from zero: null means unset.
        /// StartingLoadQuantity, StartingLoadValue and UnitValue always hold a number, zero by
        /// default.
        /// </summary>
        private decimal? _quantity;
        private decimal _startingLoadQuantity;
        private decimal _startingLoadValue;
        private string _status;
        private decimal _unitValue;
        private decimal? _value;
        private decimal? _valuePerUnit;
        private int? _valuationMode;
        private int _year;
        /// <summary>
        /// This is an int, unlike the decimal quantities, so it cannot hold fractions.
        /// </summary>
        private int _mainQuantity;
        private decimal? _quantityOut;
        /// <summary>
        /// Method is typed as ValueCalculationMethod, while ValuationMode is a nullable int. The
        /// two are set separately, and nothing here keeps them in step.
        /// </summary>
        private ValueCalculationMethod _method;
        private decimal? _quantityIn;

        public string DepositCode
        {
            get { return _depositCode; }
            set { SetProperty(ref _depositCode, value); }
        }

        public string DepositDescription
        {
            get { return _depositDescription; }
            set { SetProperty(ref _depositDescription, value); }
        }

        public int? DepositId
        {
            get { return _depositId; }
            set { SetProperty(ref _depositId, value); }
        }

        public int Month
        {
            get { return _month; }
            set { SetProperty(ref _month, value); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public decimal? Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        public decimal StartingLoadQuantity
        {
            get { return _startingLoadQuantity; }
            set { SetProperty(ref _startingLoadQuantity, value); }
        }

        public decimal StartingLoadValue
        {
            get { return _startingLoadValue; }
            set { SetProperty(ref _startingLoadValue, value); }
        }

        public string Status
        {
            get { return _status; }
            set { SetProperty(ref _status, value); }
        }

        public decimal UnitValue
        {
            get { return _unitValue; }
            set { SetProperty(ref _unitValue, value); }
        }

        public decimal? Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }
        }

        public decimal? ValuePerUnit
        {
            get { return _valuePerUnit; }
            set { SetProperty(ref _valuePerUnit, value); }
        }

        /// <summary>
        /// The warehouse valuation mode that produced the value.
        /// </summary>
        public int? ValuationMode
        {
            get { return _valuationMode; }
            set { SetProperty(ref _valuationMode, value); }
        }

        public int Year
        {
            get { return _year; }
            set { SetProperty(ref _year, value); }
        }

        public int MainQuantity
        {
            get { return _mainQuantity; }
            set { SetProperty(ref _mainQuantity, value); }
        }

        public decimal? QuantityOut
        {
            get { return _quantityOut; }
            set { SetProperty(ref _quantityOut, value); }
        }

        public ValueCalculationMethod Method
        {
            get { return _method; }
            set { SetProperty(ref _method, value); }
        }

        public decimal? QuantityIn
        {
            get { return _quantityIn; }
            set { SetProperty(ref _quantityIn, value); }
        }

        public virtual Product Product { get; set; }
    }
}
