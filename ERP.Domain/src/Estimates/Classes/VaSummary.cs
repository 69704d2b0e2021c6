/*
 * Builds a price summary for an estimate from a bill of materials. From a price, a quantity and a
 * total cost it derives the price as a percentage of cost, and the price per piece, per square
 * metre and per kilogram; each figure falls back to zero when its divisor is zero. The
 * percentage-only constructor skips all of that. The area comes from the BOM detail, picked by BOM
 * type and by application settings that are read again on every access.
 */
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Linq;

namespace ERP.Domain.Estimates.Classes
{
    public class VaSummary
    {
        public string Name { get; set; }
        public int PriceDecimalsNumber => AppSettings.GetValue<int>("Estimates.PriceDecimalsNumber");

        public decimal Price
        {
            get => _price;
            set => _price = value;
        }

        /// <summary>
        /// Opens a new database context on each read and takes the newest non-deleted rate for the
        /// configured alternative currency. With no rate it returns 1, so AlternativePrice then
        /// equals Price.
        /// </summary>
        private decimal _exchangeRate
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var alternativeCurrencyCode = AppSettings.GetValue("Estimates.AlternativeCurrencyCode");

                    return context.ExchangeRates
                        .Where(x => !x.IsDeleted && x.Currency.Code == alternativeCurrencyCode)
                        .OrderByDescending(x => x.Date)
                        .Select(x => x.ExchangeRateValue)
                        .DefaultIfEmpty(1)
                        .FirstOrDefault();
                }
            }
        }

        public decimal AlternativePrice => Price * _exchangeRate;

        public decimal PricePerUnit
        {
            get => _pricePerUnit;
            set => _pricePerUnit = value;
        }
        public decimal PricePerM2Unit
        {
            get => _pricePerM2Unit;
            set => _pricePerM2Unit = value;
        }
        public decimal PricePerKg
        {
            get => _pricePerKg;
            set => _pricePerKg = value;
        }
        public decimal Percentage
        {
            get => _percentage;
            set => _percentage = value;
        }
        public bool ShouldOnlySeePercentage
        {
            get => _shouldOnlySeePercentage;
            set => _shouldOnlySeePercentage = value;
        }

        public static bool ShouldUseSalesRollSize => AppSettings.GetValue<bool>("ManufacturingInformations.ShouldUseSalesRollSize");
        public static bool ShouldUseGrossM2Unit => AppSettings.GetValue<bool>("ManufacturingInformations.ShouldUseGrossM2Unit");

        private decimal _price;
        private decimal _pricePerUnit;
        private decimal _pricePerM2Unit;
        private decimal _pricePerKg;
        private decimal _percentage;
        private bool _shouldOnlySeePercentage;

        /// <summary>
        /// Price is set before InitializeVaSummary runs, because every derived figure divides it.
        /// </summary>
        public VaSummary(Database.Bom bom, decimal quantity, decimal totalCost, decimal currentPrice)
        {
            ShouldOnlySeePercentage = false;
            Price = currentPrice;

            InitializeVaSummary(bom, quantity, totalCost);
        }

        /// <summary>
        /// Price and the per-unit figures stay at zero here; only Percentage is meaningful.
        /// </summary>
        public VaSummary(decimal percentage)
        {
            ShouldOnlySeePercentage = true;
            Percentage = percentage;
        }

        public void InitializeVaSummary(Database.Bom bom, decimal quantity, decimal totalCost)
        {
            var m2Unit = quantity * GetM2UnitFromBom(bom);
            // Example: Price 250 and totalCost 200 give a Percentage of 125.
            Percentage = totalCost.IsNullOrZero() ? 0 : Price * 100 / totalCost;
            PricePerUnit = quantity.IsNullOrZero() ? 0 : Price / quantity;
            PricePerM2Unit = m2Unit.IsNullOrZero() ? 0 : Price / m2Unit;
            // The divisor is ConaiWeight divided by 1000, times quantity. For example, a weight of
            // 500 and a quantity of 10 give a divisor of 5, so a Price of 100 yields 20.
            PricePerKg = (bom.BomDetail.ConaiWeight / 1000 * quantity).IsNullOrZero() ? 0 : Price / (bom.BomDetail.ConaiWeight / 1000 * quantity);
        }

        public decimal GetM2UnitFromBom(Database.Bom bom)
        {
            // A sheet with a piece length uses the piece area; otherwise it uses the whole sheet.
            // With ShouldUseSalesRollSize set, the area is SalesRollSize/1000 times the
            // length/1000, so 1200 and 800 give 0.96. A missing roll size gives an area of 0, and
            // the per-square-metre price then becomes 0.
            if (bom.Type == (int)BomType.SHEET)
            {
                if (!bom.BomDetail.PieceLength.IsNullOrZero())
                {
                    if (ShouldUseSalesRollSize)
                        return Convert.ToDecimal(bom.BomDetail.SalesRollSize ?? 0) / 1000 * (Convert.ToDecimal(bom.BomDetail.PieceLength) / 1000);
                    else
                        return bom.BomDetail.M2Unit;
                }
                else
                {
                    if (ShouldUseSalesRollSize)
                        return Convert.ToDecimal(bom.BomDetail.SalesRollSize ?? 0) / 1000 * (Convert.ToDecimal(bom.BomDetail.SheetLength) / 1000);
                    else
                        return bom.BomDetail.M2Sheet;
                }
            }
            else
            {
                // Other BOM types choose between the gross and the net M2Unit according to this
                // setting.
                if (ShouldUseGrossM2Unit)
                    return bom.BomDetail.GrossM2Unit;
                else
                    return bom.BomDetail.M2Unit;
            }
        }
    }
}
