/*
 * Holds a contract header and its rows. Currency and customer are required ids, while date,
 * destination, exchange rate and reference are nullable. The rows live in an observable collection
 * created in the constructor. Of the ids, only CustomerId has a navigation property here,
 * Customer.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A customer contract: date, customer, destination, currency and reference, with its rows.
    /// </summary>
    public class Contract : BaseEntity
    {
        private string _code;
        /// <summary>
        /// CurrencyId and CustomerId are non-nullable, so a new contract holds 0 in both until they
        /// are set.
        /// </summary>
        private int _currencyId;
        private int _customerId;
        private string _customerReference;
        private DateTime? _customerReferenceDate;
        /// <summary>
        /// Nullable, so a contract can be stored without a date.
        /// </summary>
        private DateTime? _date;
        private int? _destinationId;
        /// <summary>
        /// Nullable rate stored next to CurrencyId; nothing here computes it or checks it against
        /// the currency.
        /// </summary>
        private decimal? _exchangeRateValue;
        /// <summary>
        /// Nullable id with no navigation property; what it points to is not declared in this
        /// class.
        /// </summary>
        private int? _referenceId;

        public Contract()
        {
            // Ensures a new contract starts with an empty row list rather than null.
            ContractRows = new ObservableCollection<ContractRow>();
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public int CurrencyId
        {
            get { return _currencyId; }
            set { SetProperty(ref _currencyId, value); }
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

        public DateTime? Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value); }
        }

        public int? DestinationId
        {
            get { return _destinationId; }
            set { SetProperty(ref _destinationId, value); }
        }

        public decimal? ExchangeRateValue
        {
            get { return _exchangeRateValue; }
            set { SetProperty(ref _exchangeRateValue, value); }
        }

        public int? ReferenceId
        {
            get { return _referenceId; }
            set { SetProperty(ref _referenceId, value); }
        }

        public virtual Customer Customer { get; set; }
        public virtual ObservableCollection<ContractRow> ContractRows { get; set; }
    }
}
