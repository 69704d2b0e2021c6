/*
 * Recalculate loads the non-deleted rows among SourceListIds together with their lots. For each
 * row it adds a copy to the context with EffectiveDate as its start and lot prices raised by the
 * percentage, ends the source row the day before, and records a SalesCatalogRowUpdate that links
 * the two rows. One SaveChangesAsync writes everything, and only then is NumberOfUpdates set for
 * the view. IncrementPerc and the id list drive the command's can-execute, so the percentage
 * setter re-raises it.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.SalesCatalogRows
{
    /// <summary>
    /// Raises the prices of the given catalogue rows by a percentage: each row gets a new version
    /// in force from the chosen date with its lot prices increased, and the update is recorded
    /// (original row, new row, user, date, percentage) for the updates history.
    /// </summary>
    public class SalesCatalogRowsRecalculatorViewModel : BaseViewModel
    {
        public List<int> SourceListIds { get; }

        private decimal _incrementPerc;
        public decimal IncrementPerc
        {
            get => _incrementPerc;
            set
            {
                _incrementPerc = value;
                NotifyPropertyChanged(nameof(IncrementPerc));
                RecalculateCommand.RaiseCanExecuteChanged();
            }
        }

        private DateTime _effectiveDate = DateTime.Today;
        public DateTime EffectiveDate
        {
            get => _effectiveDate;
            set
            {
                _effectiveDate = value;
                NotifyPropertyChanged(nameof(EffectiveDate));
            }
        }

        private int _numberOfUpdates;
        public int NumberOfUpdates
        {
            get => _numberOfUpdates;
            set
            {
                _numberOfUpdates = value;
                NotifyPropertyChanged(nameof(NumberOfUpdates));
            }
        }

        private DelegateCommand _recalculateCommand;
        /// <summary>
        /// Disabled at 0 percent or with no ids; a negative percentage is allowed and lowers the
        /// prices.
        /// </summary>
        public DelegateCommand RecalculateCommand => _recalculateCommand ??= new DelegateCommand(async param => await Recalculate(), param => IncrementPerc != 0 && SourceListIds.Any());

        public SalesCatalogRowsRecalculatorViewModel(List<int> sourceListIds) : base(true)
        {
            // A null id list becomes an empty one, so the command test and the Contains query both
            // work.
            SourceListIds = sourceListIds ?? new List<int>();
        }

        public async Task Recalculate()
        {
            // One timestamp is shared by every new row, lot and update record of the run.
            DateTime now = DateTime.Now;
            // The percentage becomes a multiplier: 5 gives 1.05 and -10 gives 0.90, so a lot price
            // of 20.00 at 5 percent becomes 21.00.
            decimal factor = 1 + IncrementPerc / 100;
            int updates = 0;
            // Ids that are missing or deleted are skipped silently and are not counted in
            // NumberOfUpdates.
            List<SalesCatalogRow> sourceRows = await DbContext.SalesCatalogRows
                .Include(x => x.SalesCatalogRowLots)
                .Where(x => SourceListIds.Contains(x.Id) && !x.IsDeleted)
                .ToListAsync();

            foreach (SalesCatalogRow sourceRow in sourceRows)
            {
                var finalRow = new SalesCatalogRow();
                // The row is added before its values are copied, because Entry(...).CurrentValues
                // needs an entity the context tracks.
                DbContext.SalesCatalogRows.Add(finalRow);
                // SetValues copies scalar properties only, Id included, so Id is reset below to
                // let the new row get its own key; the lots are rebuilt by hand.
                DbContext.Entry(finalRow).CurrentValues.SetValues(sourceRow);
                finalRow.Id = 0;
                finalRow.EffectiveDate = EffectiveDate;
                // Keeps the new row from expiring before it starts: a source row that ended before
                // EffectiveDate yields a new row valid on that single day.
                if (finalRow.ExpirationDate < EffectiveDate)
                {
                    finalRow.ExpirationDate = EffectiveDate;
                }
                finalRow.CreatedAt = now;
                finalRow.UpdatedAt = now;
                // Deleted lots are not carried over; each kept lot keeps its estimate and quantity
                // with its price multiplied by the factor.
                foreach (SalesCatalogRowLot lot in sourceRow.SalesCatalogRowLots.Where(x => !x.IsDeleted))
                {
                    finalRow.SalesCatalogRowLots.Add(new SalesCatalogRowLot
                    {
                        EstimateId = lot.EstimateId,
                        Quantity = lot.Quantity,
                        Price = lot.Price * factor,
                        IsDeleted = false,
                        CreatedAt = now,
                        UpdatedAt = now
                    });
                }

                // As the importer does: the row in force ends the day before the new prices start.
                if (sourceRow.ExpirationDate >= EffectiveDate)
                {
                    // If the source row starts on day D or later, it now ends on D minus one; a
                    // source row that already expired before EffectiveDate is left as it is.
                    sourceRow.ExpirationDate = EffectiveDate.AddDays(-1);
                }

                // The new row is linked by reference because it has no id until the save, while
                // the source row is linked by its existing id; UserId is null when there is no
                // session.
                DbContext.SalesCatalogRowUpdates.Add(new SalesCatalogRowUpdate
                {
                    Date = now,
                    OriginalSalesCatalogRowId = sourceRow.Id,
                    FinalSalesCatalogRow = finalRow,
                    UserId = SessionHandler.CurrentSession?.UserId,
                    IncrementPercentage = IncrementPerc,
                    Description1 = sourceRow.Description1,
                    Description2 = sourceRow.Description2,
                    Description3 = sourceRow.Description3,
                    CreatedAt = now,
                    UpdatedAt = now
                });
                updates++;
            }

            // A single save for all rows; if it throws, NumberOfUpdates keeps its previous value.
            await DbContext.SaveChangesAsync();
            NumberOfUpdates = updates;
        }
    }
}
