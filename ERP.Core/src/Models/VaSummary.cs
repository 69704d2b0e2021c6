/*
 * Holds price figures for an estimate line. These are the price itself, its share of total cost,
 * its ratios per unit, per m2 and per weight, and its value in an alternative currency. The full
 * constructor stores the price first, then InitializeVaSummary derives every ratio from it. The
 * percentage-only constructor sets just Percentage and the display flag, leaving the price fields
 * at zero. The alternative price is not stored: each read converts Price using the newest exchange
 * rate in the database.
 */
using ERP.Domain.Utilities.MathExtensions;
using System.Linq;
using System.Runtime.CompilerServices;
using Infralution.Localization.Wpf;
using ERP.Domain;
using ERP.Database;

namespace ERP.Core.Models
{
    public class VaSummary : System.ComponentModel.INotifyPropertyChanged, ERP.Domain.Interfaces.INotifyPropertyChangedExtension
    {
        public string Name { get; set; }
        decimal _price;
        /// <summary>
        /// Read from application settings on every access, not cached.
        /// </summary>
        public int PriceDecimalsNumber { get { return ERP.Domain.Components.AppSettings.GetValue<int>("Estimates.PriceDecimalsNumber"); } }
        public decimal Price
        {
            get
            {
                return _price;
            }
            set
            {
                _price = value;
            }
        }
        /// <summary>
        /// Each read opens a database context and returns the most recent non-deleted rate for the
        /// configured currency code. When no rate matches, DefaultIfEmpty supplies 1, so
        /// AlternativePrice then equals Price.
        /// </summary>
        decimal _exchangeRate
        {
            get
            {
                using (ErpDatabaseContainer ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var currencyCode = ERP.Domain.Components.AppSettings.GetValue("Estimates.AlternativeCurrencyCode");
                    return (from exchangeRate in ctx.ExchangeRates.Where(x => !x.IsDeleted && x.Currency.Code == currencyCode).OrderByDescending(x => x.Date).Select(x => x.ExchangeRateValue).DefaultIfEmpty(1m) select exchangeRate).FirstOrDefault();
                }
            }
        }
        /// <summary>
        /// Price 200 with a latest rate of 1.1 gives 220, recomputed (and re-queried) on every get.
        /// </summary>
        public decimal AlternativePrice
        {
            get
            {
                return Price * this._exchangeRate;
            }
        }

        decimal _pricePerUnit;
        public decimal PricePerUnit
        {
            get
            {
                return _pricePerUnit;
            }
            set
            {
                _pricePerUnit = value;
            }
        }

        decimal _pricePerM2Unit;
        public decimal PricePerM2Unit
        {
            get
            {
                return _pricePerM2Unit;
            }
            set
            {
                _pricePerM2Unit = value;
            }
        }

        decimal _pricePerKg;
        public decimal PricePerKg
        {
            get
            {
                return _pricePerKg;
            }
            set
            {
                _pricePerKg = value;
            }
        }

        decimal _percentage;
        public decimal Percentage
        {
            get
            {
                return _percentage;
            }
            set
            {
                _percentage = value;
            }
        }

        bool _shouldOnlySeePercentage;
        public bool ShouldOnlySeePercentage
        {
            get
            {
                return _shouldOnlySeePercentage;
            }
            set
            {
                _shouldOnlySeePercentage = value;
                NotifyPropertyChanged("ShouldOnlySeePercentage");
            }
        }

        /// <summary>
        /// Price must be assigned before InitializeVaSummary, because every ratio it computes
        /// divides Price.
        /// </summary>
        public VaSummary(Bom bom, decimal quantity, decimal totalCost, decimal currentPrice)
        {
            this.ShouldOnlySeePercentage = false;
            this.Price = currentPrice;
            this.InitializeVaSummary(bom, quantity, totalCost);

        }

        /// <summary>
        /// Price and the per-unit ratios remain 0 here.
        /// </summary>
        public VaSummary(decimal percentage)
        {
            this.ShouldOnlySeePercentage = true;
            this.Percentage = percentage;
        }

        /// <summary>
        /// Can be called again after changing Price to refresh the ratios, but only
        /// AlternativePrice raises a change notification.
        /// </summary>
        public void InitializeVaSummary(Bom bom, decimal quantity, decimal totalCost)
        {
            // Total area is quantity times the BOM's per-unit m2 figure.
            var totalM2 = quantity * BomModel.GetM2UnitFromBom(bom.Id);
            // ConaiWeight 2500 and quantity 10 give 2500 / 1000 * 10 = 25.
            var totalGrossWeight = bom.BomDetail.ConaiWeight / 1000m * quantity;

            // Each zero divisor yields 0 rather than throwing. With Price 500, totalCost 400,
            // quantity 10 and weight 25, the results are a percentage of 125, a per-unit price of
            // 50 and a per-kg price of 20.
            this.Percentage = !((decimal?)totalCost).IsNullOrZero() ? Price * 100.0m / totalCost : 0m;
            this.PricePerUnit = !((decimal?)quantity).IsNullOrZero() ? Price / quantity : 0m;
            this.PricePerM2Unit = !((decimal?)totalM2).IsNullOrZero() ? Price / totalM2 : 0m;
            this.PricePerKg = !((decimal?)totalGrossWeight).IsNullOrZero() ? Price / totalGrossWeight : 0m;
            this.NotifyPropertyChanged("AlternativePrice");
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// When no name is passed, CallerMemberName supplies the calling member's name. With no
        /// subscribers the call does nothing.
        /// </summary>
        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
