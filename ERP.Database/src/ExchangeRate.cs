/*
 * Records a rate value with two dates, Date and ValidDate, each stored through SetProperty of
 * BaseEntity. On a new instance both dates are DateTime.MinValue and ExchangeRateValue is 0.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// The exchange rate of a currency on a date.
    /// </summary>
    public class ExchangeRate : BaseEntity
    {
        /// <summary>
        /// CurrencyId and CurrenyID have separate backing fields, so setting one leaves the other
        /// unchanged. The Currency navigation property is tied to neither of them here.
        /// </summary>
        private int? _currencyId;
        private int? _currenyID;
        private DateTime _date;
        private decimal _exchangeRateValue;
        private DateTime _validDate;

        public int? CurrencyId
        {
            get { return _currencyId; }
            set { SetProperty(ref _currencyId, value); }
        }

        public int? CurrenyID
        {
            get { return _currenyID; }
            set { SetProperty(ref _currenyID, value); }
        }

        public DateTime Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value); }
        }

        public decimal ExchangeRateValue
        {
            get { return _exchangeRateValue; }
            set { SetProperty(ref _exchangeRateValue, value); }
        }

        public DateTime ValidDate
        {
            get { return _validDate; }
            set { SetProperty(ref _validDate, value); }
        }

        public virtual Currency Currency { get; set; }
    }
}
