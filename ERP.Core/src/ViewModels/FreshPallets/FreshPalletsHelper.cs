/*
 * Builds, for one machine of one deposit, a list of production order rows with their pallets. One
 * query picks the in-stock pallets at the machine's "Post-Macchina" locations. A second query, on
 * the same in-stock filter, takes the other in-stock pallets of those order rows anywhere in the
 * deposit. The machine pallets are then grouped by order row into items: the machine's own pallets
 * become the default pallets and the rest become the other pallets, each list ordered by Sequence.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.ViewModels.FreshPallets
{
    /// <summary>
    /// Reads the fresh pallets of a machine: the pallets in stock at its post-machine locations of
    /// a deposit, by production order row.
    /// </summary>
    public static class FreshPalletsHelper
    {
        public static async Task<List<MachineOrderItem>> LoadMachineOrders(int depositId, int? machineId, CancellationToken cancellationToken)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Pallets in stock: loaded, neither shipped nor unloaded, not deleted.
                IQueryable<Pallet> inStock = dbContext.Pallets
                    .Include(x => x.InboundProductTransactionRow)
                    .Include(x => x.DepositLocation)
                    .Include(x => x.ProductionOrderRow.Order)
                    .Where(x => !x.IsDeleted && x.InboundProductTransactionRowId != null && x.OutboundProductTransactionRowId == null && !x.HasBeenDownloaded
                        && x.ProductionOrderRowId != null && x.DepositLocation.DepositId == depositId);

                List<Pallet> machinePallets = await inStock
                    .Where(x => x.DepositLocation.MachineId == machineId && x.DepositLocation.LocationTypeIdComboBoxItem.Name == "Post-Macchina")
                    .ToListAsync(cancellationToken);

                // ProductionOrderRowId.Value cannot throw here because the shared filter requires
                // a non-null id. Excluding the machine pallets by id keeps any pallet from landing
                // in both lists of an item.
                List<int> productionOrderRowIds = machinePallets.Select(x => x.ProductionOrderRowId.Value).Distinct().ToList();
                List<int> machinePalletIds = machinePallets.Select(x => x.Id).ToList();
                List<Pallet> otherPallets = await inStock
                    .Where(x => productionOrderRowIds.Contains(x.ProductionOrderRowId.Value) && !machinePalletIds.Contains(x.Id))
                    .ToListAsync(cancellationToken);

                List<MachineOrderItem> machineOrderItems = new List<MachineOrderItem>();
                foreach (IGrouping<int, Pallet> orderPallets in machinePallets.GroupBy(x => x.ProductionOrderRowId.Value))
                {
                    // Every pallet in a group shares the order row, so the first pallet's included
                    // row serves the whole group. The ?. leaves the number part empty when the row
                    // has no order. Example: document number 1204 with RowNumber 2 gives
                    // "1204.03", because the row is shown one-based and padded to two digits.
                    ProductionOrderRow productionOrderRow = orderPallets.First().ProductionOrderRow;
                    MachineOrderItem machineOrderItem = new MachineOrderItem
                    {
                        Id = orderPallets.Key,
                        OrderNumber = string.Format("{0}.{1:00}", productionOrderRow.Order?.DocumentNumber, productionOrderRow.RowNumber + 1)
                    };
                    foreach (Pallet pallet in orderPallets.OrderBy(x => x.Sequence))
                        machineOrderItem.DefaultPallets.Add(new MachinePalletItem(pallet));
                    foreach (Pallet pallet in otherPallets.Where(x => x.ProductionOrderRowId == orderPallets.Key).OrderBy(x => x.Sequence))
                        machineOrderItem.OtherPallets.Add(new MachinePalletItem(pallet));
                    machineOrderItems.Add(machineOrderItem);
                }

                // The list is empty when the machine has no pallets at those locations. The second
                // query then runs with empty id lists and matches nothing.
                return machineOrderItems;
            }
        }
    }
}
