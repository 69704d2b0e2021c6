/*
 * Holds a product's sales price row for a customer and optional destination, with a currency, an
 * exchange rate and a validity window. Its quantity-and-price lots sit in a collection owned by
 * the row, and each setter goes through BaseEntity's SetProperty.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A sales price row of a product for a customer and destination, valid between two dates, with its lots.
    /// </summary>
    public class SalesCatalogRow : BaseEntity
    {
        /// <summary>
        /// CurrencyId is nullable, but ExchangeRateValue is a required decimal that reads 0 until
        /// set.
        /// </summary>
        private int? _currencyId;
        private int _customerId;
        private string _description1;
        private string _description2;
        private string _description3;
        /// <summary>
        /// Nullable, so a row can apply with no destination, and Destination is its navigation.
        /// </summary>
        private int? _destinationId;
        /// <summary>
        /// EffectiveDate and ExpirationDate are non-nullable, so an unset row holds
        /// DateTime.MinValue in both. This class does not check their order.
        /// </summary>
        private DateTime _effectiveDate;
        private decimal _exchangeRateValue;
        private DateTime _expirationDate;
        private int _productId;

        /// <summary>
        /// Starts the lots collection empty and non-null, while the public setter can replace it.
        /// </summary>
        public SalesCatalogRow()
        {
            SalesCatalogRowLots = new ObservableCollection<SalesCatalogRowLot>();
        }

        public int? CurrencyId
        {
            get { return _currencyId; }
            set { SetProperty(ref _currencyId, value); }
        }

        public int CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        public string Description1
        {
            get { return _description1; }
            set { SetProperty(ref _description1, value); }
        }

        public string Description2
        {
            get { return _description2; }
            set { SetProperty(ref _description2, value); }
        }

        public string Description3
        {
            get { return _description3; }
            set { SetProperty(ref _description3, value); }
        }


        public int? DestinationId
        {
            get { return _destinationId; }
            set { SetProperty(ref _destinationId, value); }
        }

        public DateTime EffectiveDate
        {
            get { return _effectiveDate; }
            set { SetProperty(ref _effectiveDate, value); }
        }

        public decimal ExchangeRateValue
        {
            get { return _exchangeRateValue; }
            set { SetProperty(ref _exchangeRateValue, value); }
        }

        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
            set { SetProperty(ref _expirationDate, value); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public virtual Product Product { get; set; }
        public virtual ObservableCollection<SalesCatalogRowLot> SalesCatalogRowLots { get; set; }
        public virtual Customer Customer { get; set; }
        public virtual Destination Destination { get; set; }
    }
}
