/*
 * Works out the speed, hourly catalog price and total cost of one machine step in a production
 * order row, and raises change notifications as each value is set. SetCost drives the flow: it
 * computes Speed from the row's own figures, then loads the hourly price from the database only
 * when the speed is non-zero, then derives Cost from both. Speed, CatalogCost and Cost share this
 * one path, so a null or zero result at any step leaves the later values unset.
 */
using System;
using System.Data.Entity;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Utilities.MathExtensions;
using TomsToolbox.Essentials;

namespace ERP.Core.ViewModels.ProductionOrderRows
{
    public class MachineHistoryItem : BaseViewItem
    {
        public decimal? _speed;
        public decimal? _catalogCost;
        public decimal? _cost;
        public Machine Machine { get; set; }
        public decimal Quantity { get; set; }
        public int Sequence { get; set; }
        public int? RunTime { get; set; }
        public decimal? NumberOut { get; set; }
        public decimal? Speed
        {
            get => _speed;
            // The assignment and notification run through the current thread's dispatcher, which
            // is why the backing field and the event change together.
            set => Dispatcher.CurrentDispatcher.Invoke((System.Action)delegate
            {
                _speed = value;
                NotifyPropertyChanged(nameof(Speed));
            });
        }
        public decimal? CatalogCost
        {
            get => _catalogCost;
            set => Dispatcher.CurrentDispatcher.Invoke((System.Action)delegate
            {
                _catalogCost = value;
                NotifyPropertyChanged(nameof(CatalogCost));
            });
        }
        public decimal? Cost
        {
            get => _cost;
            set => Dispatcher.CurrentDispatcher.Invoke((System.Action)delegate
            {
                _cost = value;
                NotifyPropertyChanged(nameof(Cost));
            });
        }
        public MachineHistoryItem(int sequence, Machine machine, decimal quantity, int? runTime, decimal? numberOut)
        {
            Sequence = sequence;
            Machine = machine;
            Quantity = quantity;
            RunTime = runTime;
            NumberOut = numberOut;
        }

        /// <summary>
        /// Quantity stays 0 and RunTime and NumberOut stay null here, so GetSpeed on such an item
        /// returns null.
        /// </summary>
        public MachineHistoryItem(int sequence, Machine machine)
        {
            Sequence = sequence;
            Machine = machine;
        }
        /// <summary>
        /// Sequence 0 and a null or zero NumberOut or RunTime all yield null; the zero checks keep
        /// the division from throwing.
        /// </summary>
        public async Task<decimal?> GetSpeed()
        {
            if (Sequence == 0)
                return null;
            if (NumberOut.IsNullOrZero())                
                return null;
            if (RunTime.IsNullOrZero())            
                return null;

            //(WoQty/numberOut) * 60 / RunTime
            return Math.Floor(Quantity / NumberOut.Value * 60 / RunTime.Value);
        }


        /// <summary>
        /// Takes the first non-deleted catalog entry for the machine, then its CostAId hourly row,
        /// and returns FixCost, or null if either row is missing.
        /// </summary>
        public async Task<decimal?> GetPricePerHour(ErpDatabaseContainer dbContext, CancellationToken cancellationToken)
        {
            var machineCatalog = await dbContext.MachineCatalogs
                .AsNoTracking()
                .FirstOrDefaultAsync(x => x.MachineId == Machine.Id && !x.IsDeleted, cancellationToken);

            if (machineCatalog != null)
            {
                var hourlyMachinCatalogCost = await dbContext.HourlyMachineCatalogCosts
                    .FirstOrDefaultAsync(x => x.CostId == CostModel.CostAId && x.MachineCatalogId == machineCatalog.Id, cancellationToken);

                if (hourlyMachinCatalogCost != null)
                {
                    return hourlyMachinCatalogCost.FixCost;
                }
            }

            return null;
        }


        public async Task SetCost(ErpDatabaseContainer dbContext, CancellationToken cancellationToken)
        {
            Speed = await GetSpeed();

            if (!Speed.IsNullOrZero())
            {
                CatalogCost = await GetPricePerHour(dbContext, cancellationToken);
                if (!CatalogCost.IsNullOrZero())
                {
                    // With Quantity 1000 and Speed 500 this is 2, so a CatalogCost of 40 gives a
                    // Cost of 80.
                    var canWorkAtOneHourSpeed = Quantity / Speed.Value;
                    Cost = canWorkAtOneHourSpeed * CatalogCost.Value;
                }
            }
        }
    }
}
