using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class ExchangeRate : BaseEntity
    {
        private int? _currencyId;
        private int? _currenyID;
        private DateTime _date;
        private decimal _exchangeRateValue;
        private DateTime _validDate;

        public int? CurrencyId
        {
            get { return _currencyId; }
            set { SetProperty(ref _currencyId, value, nameof(CurrencyId)); }
        }

        public int? CurrenyID
        {
            get { return _currenyID; }
            set { SetProperty(ref _currenyID, value, nameof(CurrenyID)); }
        }

        public DateTime Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value, nameof(Date)); }
        }

        public decimal ExchangeRateValue
        {
            get { return _exchangeRateValue; }
            set { SetProperty(ref _exchangeRateValue, value, nameof(ExchangeRateValue)); }
        }

        public DateTime ValidDate
        {
            get { return _validDate; }
            set { SetProperty(ref _validDate, value, nameof(ValidDate)); }
        }

        public virtual Currency Currency { get; set; }
    }
}
