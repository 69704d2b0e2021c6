/*
 * Wraps either a catalog row model or a row format model for editing and display, sending price,
 * discount, net price and rebate cost reads and writes to whichever is set, with the row model
 * taking precedence. Each setter raises change notifications for the values that depend on it and
 * recomputes the rebate cost from the net price and HighestRebate. Old and future comparison
 * prices come from a supplied history list for row models, or from a database query over row
 * formats otherwise. HighestRebate should be assigned before prices are edited, because setting it
 * does not trigger a recalculation.
 */
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Views;

namespace ERP.Core.ViewModels
{
    public class SheetsCatalogRowWrapper : BaseViewItem
    {
        public SheetsCatalogRowModel SheetsCatalogRowModel { get; set; }
        public SheetsCatalogRowFormatModel SheetsCatalogRowFormatModel { get; set; }

        public int DecimalsNumber { get; set; }
        public int ParsedPriceDecimalsNumber { get; set; }

        public decimal OldPrice { get; set; }
        public decimal OldDiscount { get; set; }
        public decimal OldNetPrice { get; set; }

        public decimal FuturePrice { get; set; }
        public decimal FutureDiscount { get; set; }
        public decimal FutureNetPrice { get; set; }

        public decimal Price
        {
            // Reads fall back to zero when neither model is set, but writes go to the row model if
            // present and otherwise to the format model, so one of the two must be assigned before
            // setting.
            get => SheetsCatalogRowModel?.Price ?? SheetsCatalogRowFormatModel?.Price ?? decimal.Zero;
            set
            {
                if (SheetsCatalogRowModel != null)
                    SheetsCatalogRowModel.Price = value;
                else
                    SheetsCatalogRowFormatModel.Price = value;
                NotifyPropertyChanged(nameof(Price));
                NotifyPropertyChanged(nameof(NetPrice));
                // The call is not awaited, but the method contains no await, so it runs to
                // completion synchronously before the setter returns.
                _calculateRebateCost();
            }
        }

        /// <summary>
        /// Treated as a percentage by the rebate calculation. Assigning it raises no notification
        /// and does not recompute RebateCost.
        /// </summary>
        public decimal HighestRebate { get; set; }

        public bool IsRenewed { get; set; }

        public decimal Discount
        {
            get => SheetsCatalogRowModel?.Discount ?? SheetsCatalogRowFormatModel?.Discount ?? decimal.Zero;
            set
            {
                if (SheetsCatalogRowModel != null)
                    SheetsCatalogRowModel.Discount = value;
                else
                    SheetsCatalogRowFormatModel.Discount = value;
                NotifyPropertyChanged(nameof(Discount));
                NotifyPropertyChanged(nameof(NetPrice));
                _calculateRebateCost();
            }
        }

        public decimal NetPrice
        {
            get => SheetsCatalogRowModel?.NetPrice ?? SheetsCatalogRowFormatModel?.NetPrice ?? decimal.Zero;
            set
            {
                if (SheetsCatalogRowModel != null)
                    SheetsCatalogRowModel.NetPrice = value;
                else
                    SheetsCatalogRowFormatModel.NetPrice = value;
                NotifyPropertyChanged(nameof(NetPrice));
                NotifyPropertyChanged(nameof(Price));
                // AmountVa is read from the model and not computed here, so it is notified
                // whenever the net price changes.
                NotifyPropertyChanged(nameof(AmountVa));
                _calculateRebateCost();
            }
        }

        public decimal AmountVa => SheetsCatalogRowModel?.AmountVa ?? SheetsCatalogRowFormatModel?.AmountVa ?? decimal.Zero;

        public decimal RebateCost
        {
            // Unlike the other accessors this getter has no zero fallback and needs one of the two
            // models to be set.
            get => SheetsCatalogRowModel != null ? SheetsCatalogRowModel.RebateCost : SheetsCatalogRowFormatModel.RebateCost;
            set
            {
                if (SheetsCatalogRowModel != null)
                    SheetsCatalogRowModel.RebateCost = value;
                else
                    SheetsCatalogRowFormatModel.RebateCost = value;
                NotifyPropertyChanged(nameof(RebateCost));
            }
        }

        /// <summary>
        /// Always false for a wrapper around a format model only.
        /// </summary>
        public bool IsStandard => SheetsCatalogRowModel != null && SheetsCatalogRowModel.Quality.IsStandard;

        /// <summary>
        /// Format-only wrappers always count as valid. For a row model both bounds are inclusive: a
        /// row effective today and expiring today is valid.
        /// </summary>
        public bool IsValid => SheetsCatalogRowModel == null || (SheetsCatalogRowModel.Entity.ExpirationDate >= System.DateTime.Today && SheetsCatalogRowModel.Entity.EffectiveDate <= System.DateTime.Today);

        /// <summary>
        /// True only for a row model whose effective date is strictly after today.
        /// </summary>
        public bool IsFuture => SheetsCatalogRowModel != null && SheetsCatalogRowModel.Entity.EffectiveDate > System.DateTime.Today;

        /// <summary>
        /// Load oldPrices from the history or from SheetsCatalogRowFormats table
        /// </summary>
        public async Task LoadOldPrices(ErpDatabaseContainer dbContext, SheetsCatalogModel fatherModel, System.Collections.Generic.List<GetSheetsCatalogRowsHistoryResult> history)
        {
            if (SheetsCatalogRowModel != null)
            {

                // Only the first history entry for this row id is used; further matches are
                // ignored.
                var historyResult = history.Where(x => x.SheetsCatalogRowId == SheetsCatalogRowModel.Entity.Id).FirstOrDefault();
                if (historyResult !=null)
                {
                    // The previous price decides whether anything is copied. A missing previous
                    // discount or net price then becomes zero.
                    if (historyResult.PreviousPrice != null)
                    {
                        OldPrice = historyResult.PreviousPrice ?? decimal.Zero;
                        OldDiscount = historyResult.PreviousDiscount ?? decimal.Zero;
                        OldNetPrice = historyResult.PreviousNetPrice ?? decimal.Zero;
                        NotifyPropertyChanged(nameof(OldPrice));
                        NotifyPropertyChanged(nameof(OldDiscount));
                        NotifyPropertyChanged(nameof(OldNetPrice));
                    }
                }

            }
            else
            {
                // Picks the newest non-deleted format with the same customer, quality and quantity
                // measure unit whose row takes effect on an earlier calendar day, compared by date
                // only. Ties on effective date go to the later catalog expiration. The query runs
                // synchronously.
                var oldPrices = dbContext.SheetsCatalogRowFormats
                .Where(x => !x.IsDeleted && x.SheetsCatalogRow.SheetsCatalog.CustomerId == fatherModel.Entity.CustomerId
                && x.SheetsCatalogRow.QualityId == SheetsCatalogRowFormatModel.Entity.SheetsCatalogRow.QualityId
                && System.Data.Entity.DbFunctions.TruncateTime((x.SheetsCatalogRow.EffectiveDate)) < System.Data.Entity.DbFunctions.TruncateTime((SheetsCatalogRowFormatModel.Entity.SheetsCatalogRow.EffectiveDate))
                && x.SheetsCatalogRow.SheetsCatalog.QuantityMeasureUnitId == SheetsCatalogRowFormatModel.Entity.SheetsCatalogRow.SheetsCatalog.QuantityMeasureUnitId)
                .OrderByDescending(x => x.SheetsCatalogRow.EffectiveDate).ThenByDescending(x => x.SheetsCatalogRow.SheetsCatalog.ExpirationDate).FirstOrDefault();

                // With no earlier format the old values keep their current contents.
                if (oldPrices != null)
                {
                    OldPrice = oldPrices.Price;
                    OldDiscount = oldPrices.Discount;
                    OldNetPrice = oldPrices.NetPrice;
                    NotifyPropertyChanged(nameof(OldPrice));
                    NotifyPropertyChanged(nameof(OldDiscount));
                    NotifyPropertyChanged(nameof(OldNetPrice));
                }
            }
        }
        /// <summary>
        /// Lade Future Price wert 
        /// </summary>
        public async Task LoadFuturePrices(ErpDatabaseContainer dbContext, System.Collections.Generic.List<GetSheetsCatalogRowsHistoryResult> history)
        {
            if (SheetsCatalogRowModel != null)
            {
                // Same lookup as for old prices, using the next-price columns of the first
                // matching history entry.
                var historyResult = history.Where(x => x.SheetsCatalogRowId == SheetsCatalogRowModel.Entity.Id).FirstOrDefault();
                if (historyResult != null)
                {
                    if (historyResult.NextPrice != null)
                    {
                        FuturePrice = historyResult.NextPrice ?? decimal.Zero;
                        FutureDiscount = historyResult.NextDiscount ?? decimal.Zero;
                        FutureNetPrice = historyResult.NextNetPrice ?? decimal.Zero;
                        NotifyPropertyChanged(nameof(FuturePrice));
                        NotifyPropertyChanged(nameof(FutureDiscount));
                        NotifyPropertyChanged(nameof(FutureNetPrice));
                    }
                }
            }
            else
            {
                // Takes the first non-deleted format whose father id is this format's id. There is
                // no ordering, so with several children the database decides which one is used.
                var futurePrices = dbContext.SheetsCatalogRowFormats.Where(x => !x.IsDeleted && x.FatherSheetsCatalogRowFormatId == SheetsCatalogRowFormatModel.Entity.Id).FirstOrDefault();
                if (futurePrices != null)
                {
                    FuturePrice = futurePrices.Price;
                    FutureDiscount = futurePrices.Discount;
                    FutureNetPrice = futurePrices.NetPrice;
                    NotifyPropertyChanged(nameof(FuturePrice));
                    NotifyPropertyChanged(nameof(FutureDiscount));
                    NotifyPropertyChanged(nameof(FutureNetPrice));
                }
            }
        }

        /// <summary>
        /// recalculates value for RabetCost property
        /// </summary>
        private async Task _calculateRebateCost()
        {
            // Format-only wrappers, rows without a catalog, a zero price or a zero rebate all give
            // a zero rebate cost. The reset goes through the RebateCost setter, so it is written
            // to the model and notified.
            if ((SheetsCatalogRowModel == null || SheetsCatalogRowModel.Entity.SheetsCatalog == null) || Price == decimal.Zero || HighestRebate == decimal.Zero)
            {
                RebateCost = decimal.Zero;
                return;
            }

            // Uses the net price, not the list price, rounded to seven decimals away from zero.
            // For example, a net price of 1.23456789 with a rebate of 10 gives 0.123456789, stored
            // as 0.1234568.
            RebateCost = System.Math.Round((NetPrice * HighestRebate / 100), 7, System.MidpointRounding.AwayFromZero);
        }
    }
}
