using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of a pallet on an inbound row (a pallet received), with the row it came in on and the
    /// movement before it (for returns).
    /// </summary>
    public class DynaInboundProductTransactionRowPalletModel : DynaOutboundProductTransactionRowPalletModel
    {
        public DynaInboundProductTransactionRowPalletModel() : base() { }

        public DynaInboundProductTransactionRowPalletModel(ProductTransactionRowPallet entity) : base(entity ?? new ProductTransactionRowPallet()) { }

        public DynaInboundProductTransactionRowPalletModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public DynaInboundProductTransactionRowPalletModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        private DynaInboundProductTransactionRowModel _dynaInboundProductTransactionRowModel;

        /// <summary>
        /// The model of the inbound row the pallet is on (kept, so its pallet numbering persists).
        /// </summary>
        public DynaInboundProductTransactionRowModel DynaInboundProductTransactionRowModel =>
            _dynaInboundProductTransactionRowModel ??= new DynaInboundProductTransactionRowModel(Entity.ProductTransactionRow);

        /// <summary>
        /// The row of the pallet's movement just before the given row pallet (its movements in
        /// order, the inbound one first); null for its first movement or an unsaved row pallet.
        /// </summary>
        public static int? GetPreviousProductTransactionRowPalletStep(int palletId, int productTransactionRowPalletId)
        {
            if (productTransactionRowPalletId.IsNullOrZero())
                return null;
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var rowPallet = dbContext.ProductTransactionRowPallets.FirstOrDefault(x => x.Id == productTransactionRowPalletId);
                var pallet = dbContext.Pallets.FirstOrDefault(x => x.Id == palletId);
                if (rowPallet == null || pallet == null)
                    return null;
                var rowIds = dbContext.ProductTransactionRowPallets
                    .Where(x => !x.IsDeleted && x.PalletId == palletId)
                    .OrderBy(x => x.Id).Select(x => x.ProductTransactionRowId).ToList();
                if (!pallet.InboundProductTransactionRowId.IsNullOrZero() && !rowIds.Contains(pallet.InboundProductTransactionRowId.Value))
                    rowIds.Insert(0, pallet.InboundProductTransactionRowId.Value);
                int index = rowIds.IndexOf(rowPallet.ProductTransactionRowId);
                return index > 0 ? rowIds[index - 1] : (int?)null;
            }
        }
    }
}
