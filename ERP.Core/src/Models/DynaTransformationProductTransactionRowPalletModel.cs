using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of a pallet on a transformation row: taken from stock (unload) or made (load), with
    /// the same loading, unloading and splitting as a pallet on an outbound row.
    /// </summary>
    public class DynaTransformationProductTransactionRowPalletModel : DynaOutboundProductTransactionRowPalletModel
    {
        public DynaTransformationProductTransactionRowPalletModel() : base() { }

        public DynaTransformationProductTransactionRowPalletModel(ProductTransactionRowPallet entity) : base(entity ?? new ProductTransactionRowPallet()) { }

        public DynaTransformationProductTransactionRowPalletModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public DynaTransformationProductTransactionRowPalletModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        /// <summary>
        /// Pallets a transformation row may take: the row's product in the document's deposit,
        /// received and not yet shipped or taken, dated no later than the document, without later
        /// movements, bound to the row's production order when it has one, and not already on a
        /// row of the document; ordered by SSCC.
        /// </summary>
        public static IQueryable<Pallet> GetAvailablePallets(DynaTransformationProductTransactionRowModel model, ErpDatabaseContainer dbContext)
        {
            var transaction = model.Entity.ProductTransaction ?? dbContext.ProductTransactions.First(x => x.Id == model.Entity.ProductTransactionId);
            int productId = model.Entity.ProductId;
            int depositId = transaction.DepositId;
            DateTime documentDate = transaction.DocumentDate;
            int transactionId = transaction.Id;

            IQueryable<Pallet> pallets = Available(dbContext, documentDate, depositId, productId);
            if (!model.Entity.ProductionOrderRowId.IsNullOrZero())
            {
                int? productionOrderRowId = model.Entity.ProductionOrderRowId;
                pallets = pallets.Where(x => x.ProductionOrderRowId == productionOrderRowId || x.ProductionOrderRowId == null);
            }
            var takenPalletIds = dbContext.ProductTransactionRowPallets
                .Where(x => !x.IsDeleted && x.ProductTransactionRow.ProductTransactionId == transactionId)
                .Select(x => x.PalletId).ToList();
            return pallets.Where(x => !takenPalletIds.Contains(x.Id)).OrderBy(x => x.Sscc);
        }

        /// <summary>
        /// Pallets of a product in a deposit that may be taken on the date (the same rules, without
        /// a document); the product type is the product's, given by the caller.
        /// </summary>
        public static IQueryable<Pallet> GetAvailablePallets(DateTime date, int depositId, int productId, int productTypeId, ErpDatabaseContainer dbContext) =>
            Available(dbContext, date, depositId, productId).OrderBy(x => x.Sscc);

        private static IQueryable<Pallet> Available(ErpDatabaseContainer dbContext, DateTime date, int depositId, int productId) =>
            dbContext.Pallets.Where(x => x.ProductId == productId
                                         && !x.IsDeleted
                                         && !x.HasBeenDownloaded
                                         && x.OutboundProductTransactionRowId == null
                                         && x.InboundProductTransactionRowId != null
                                         && !x.InboundProductTransactionRow.IsSuspended
                                         && x.DepositLocation.DepositId == depositId
                                         && x.InboundProductTransactionRow.ProductTransaction.DocumentDate <= date
                                         && !x.ProductTransactionRowPallets.Any(r => !r.IsDeleted && r.ProductTransactionRow.ProductTransaction.DocumentDate > date));
    }
}
