/*
 * Answers questions about one transaction row straight from the database: whether its pallets were
 * moved on or split later, and what the row weighs in kg net and theoretical gross. The movement
 * check comes in a synchronous and an async form. Each form has an overload that opens its own
 * context for the selected connection string, delegates to the context-taking overload and
 * disposes the context afterwards. Gross weight is the net weight from GetNetWeight plus the tare
 * of the row's pallets.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.SqlServer;
using System.Linq;
using System.Threading.Tasks;


namespace ERP.Core
{
    public static class ProductTransactionRowHelpers
    {
        public static bool HasLaterMovements(int productTransactionRowId)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return HasLaterMovements(productTransactionRowId, dbContext);
            }
        }
     
        public static bool HasLaterMovements(int productTransactionRowId, ErpDatabaseContainer dbContext)
        {
            // These are the pallets the row holds through live links. When there are none, both
            // checks below find nothing and the method returns false.
            List<int> palletIds = dbContext.ProductTransactionRowPallets
             .Where(x => x.ProductTransactionRowId == productTransactionRowId && !x.IsDeleted)
             .Select(x => x.PalletId)
             .ToList();
           
            IQueryable<ProductTransactionRowPallet> query = dbContext.ProductTransactionRowPallets
            .Where(x => !x.IsDeleted && palletIds.Contains(x.PalletId));

            // Every live link of those pallets, across all rows, is loaded once, so the comparison
            // below runs in memory instead of querying per pallet.
            var ptrp = query.Select(x => new { x.Id, x.PalletId, x.ProductTransactionRowId }).ToList();

            // A higher link Id on the same pallet is taken as a later movement. For example, this
            // row's link Id 10 on pallet 5 and another link Id 14 on pallet 5 make this true.
            bool isMoved = ptrp.Where(x => x.ProductTransactionRowId == productTransactionRowId).Any(rowPallet =>
            {
                return ptrp.Any(nextRowPallet => nextRowPallet.Id > rowPallet.Id && nextRowPallet.PalletId == rowPallet.PalletId);
            });

            if (isMoved)
                return true;

            // Failing that, the row still counts as moved when any live pallet names one of its
            // pallets as father, meaning the pallet was split.
            bool isSplit = dbContext.Pallets
                .Any(x => !x.IsDeleted && x.FatherPalletId != null && palletIds.Contains(x.FatherPalletId.Value));

            return isSplit;
        }

        public static async Task<bool> HasLaterMovementsAsync(int productTransactionRowId)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return await HasLaterMovementsAsync(productTransactionRowId, dbContext);
            }
        }

        public static async Task<bool> HasLaterMovementsAsync(int productTransactionRowId, ErpDatabaseContainer dbContext)
        {
            // Same steps as the synchronous overload, with each database query awaited on the
            // shared context. The in-memory comparison is unchanged.
            List<int> palletIds = await dbContext.ProductTransactionRowPallets
                .Where(x => x.ProductTransactionRowId == productTransactionRowId && !x.IsDeleted)
                .Select(x => x.PalletId)
                .ToListAsync();         

            IQueryable<ProductTransactionRowPallet> query = dbContext.ProductTransactionRowPallets
            .Where(x => !x.IsDeleted && palletIds.Contains(x.PalletId));

            var ptrp = await query.Select(x => new { x.Id, x.PalletId, x.ProductTransactionRowId }).ToListAsync();

            bool isMoved = ptrp.Where(x => x.ProductTransactionRowId == productTransactionRowId).Any(rowPallet =>
            { 
                return ptrp.Any(nextRowPallet => nextRowPallet.Id > rowPallet.Id && nextRowPallet.PalletId == rowPallet.PalletId);
            });

            if (isMoved)
                return true;

            bool isSplit = await dbContext.Pallets
                .AnyAsync(x => !x.IsDeleted && x.FatherPalletId != null && palletIds.Contains(x.FatherPalletId.Value));

            return isSplit;
        }

        /// <summary>
        /// Net weight of a line in kg: a kilogram line holds it already, a tonne line is scaled by
        /// 1000, any other unit is quantity times the line's weight (else the product's) / 1000.
        /// </summary>
        public static decimal GetNetWeight(ProductTransactionRow productTransactionRow, ErpDatabaseContainer dbContext)
        {
            // The code is null when no unit matches the id, which skips both kg branches and falls
            // through to the per-unit weight path.
            var measureUnitCode = dbContext.MeasureUnits.Where(x => x.Id == productTransactionRow.MainMeasureUnitId)
                    .Select(x => x.Code).FirstOrDefault();

            if (measureUnitCode == "KG")
                return productTransactionRow.MainQuantity;
            if (measureUnitCode == "T" || measureUnitCode == "TON" || measureUnitCode == "TN")
                return productTransactionRow.MainQuantity * 1000;

            var unitWeight = productTransactionRow.ConaiWeight;
            // The line's own weight wins unless it is null or zero; only then is the product's
            // weight read.
            if (unitWeight.IsNullOrZero())
            {
                unitWeight = dbContext.Products.Where(x => x.Id == productTransactionRow.ProductId)
                        .Select(x => x.ConaiWeight).FirstOrDefault();
            }

            // Example: 250 units weighing 40 each give 250 * 40 / 1000 = 10 kg. When both weights
            // are null the result is 0.
            return productTransactionRow.MainQuantity * unitWeight.GetValueOrDefault(0) / 1000;
        }

        /// <summary>
        /// Net weight plus the tare of the line's live pallets, each weighing as the pallet type of
        /// the last machine step of the product's BOM.
        /// </summary>
        public static decimal GetGrossTheoricalWeight(ProductTransactionRow productTransactionRow, ErpDatabaseContainer dbContext)
        {
            // Only live pallet links count; each counts as one pallet of tare.
            var palletsCount = dbContext.ProductTransactionRowPallets
                    .Count(x => x.ProductTransactionRowId == productTransactionRow.Id && !x.IsDeleted);

            decimal palletWeight = 0;
            if (palletsCount > 0)
            {
                // Takes the pallet type of the highest-sequence routing step that has a machine,
                // among live components of the product's live BOMs. The result is null when there
                // is no such step.
                var palletTypeId = dbContext.Boms.Where(x => x.ProductId == productTransactionRow.ProductId && !x.IsDeleted)
                        .SelectMany(x => x.BomComponents)
                        .Where(x => !x.IsDeleted && x.BomRouting != null && x.BomRouting.Machine != null)
                        .OrderByDescending(x => x.BomRouting.Sequence)
                        .Select(x => x.BomRouting.PalletTypeId).FirstOrDefault();

                // A null type id matches no pallet type, so the tare stays 0. Example: 3 pallets
                // of a type weighing 25 give 75 kg.
                palletWeight = dbContext.PalletTypes.Where(x => x.Id == palletTypeId)
                        .Select(x => x.PalletWeight).FirstOrDefault().GetValueOrDefault(0) * palletsCount;
            }

            // With no pallets the gross weight equals the net weight.
            return GetNetWeight(productTransactionRow, dbContext) + palletWeight;
        }
    }
}
