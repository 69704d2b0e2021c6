/*
 * Entity describing a currency by code, description, symbol, a default flag and an optional
 * price-decimals count, and owning a collection of ExchangeRate records. Every scalar property
 * stores into a private field through the base class's SetProperty. The collection is a plain
 * auto-property, and the constructor sets both flags and gives it a starting instance.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;

namespace ERP.Database
{
    public class Currency : BaseEntity
    {
        private int _id;
        private string _code;
        private string _description;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        private bool _isDefault;
        private string _symbol;
        /// <summary>
        /// Nullable, so a currency can have no decimals setting at all, and null stays distinct
        /// from zero.
        /// </summary>
        private int? _priceDecimalsNumber;
        
        [Key]
        public override int Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        public string Code
        {
            get => _code;
            set => SetProperty(ref _code, value);
        }

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        public override bool IsDeleted
        {
            get => _isDeleted;
            set => SetProperty(ref _isDeleted, value);
        }

        public override DateTime CreatedAt
        {
            get => _createdAt;
            set => SetProperty(ref _createdAt, value);
        }

        public override DateTime UpdatedAt
        {
            get => _updatedAt;
            set => SetProperty(ref _updatedAt, value);
        }

        public bool IsDefault
        {
            get => _isDefault;
            set => SetProperty(ref _isDefault, value);
        }

        public string Symbol
        {
            get => _symbol;
            set => SetProperty(ref _symbol, value);
        }

        public int? PriceDecimalsNumber
        {
            get => _priceDecimalsNumber;
            set => SetProperty(ref _priceDecimalsNumber, value);
        }

        /// <summary>
        /// An ObservableCollection raises collection-change events when rates are added or removed.
        /// Because it is an auto-property, replacing the whole collection bypasses SetProperty.
        /// </summary>
        public  virtual ObservableCollection<ExchangeRate> ExchangeRates { get; set; }

        public Currency()
        {
            IsDeleted = false;
            IsDefault = false;
            // Creating the collection here means a new currency starts with an empty, non-null
            // ExchangeRates that callers can add to at once.
            ExchangeRates = new ObservableCollection<ExchangeRate>();
        }
    }
}
