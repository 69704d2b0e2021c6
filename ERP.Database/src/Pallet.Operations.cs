using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Database
{
    /// <summary>
    /// What happens to a pallet as documents move it: it is added to (or taken off) the row of an
    /// outbound or transformation document, unloaded by hand, placed in a location of a deposit.
    /// </summary>
    public partial class Pallet
    {
        /// <summary>
        /// Puts the whole pallet on a transformation row (it leaves its deposit through that row):
        /// the row gains the pallet's quantity and one unit load.
        /// </summary>
        public void AddToTransformation(ProductTransactionRow productTransactionRow, ErpDatabaseContainer dbContext, bool forceSave = true)
        {
            _addToRow(productTransactionRow);
            if (forceSave)
                dbContext.SaveChanges();
        }

        /// <summary>
        /// Puts the whole pallet on an outbound row, in the same way.
        /// </summary>
        public void AddToOutbound(ErpDatabaseContainer dbContext, ProductTransactionRow productTransactionRow, bool forceSave = true)
        {
            _addToRow(productTransactionRow);
            if (forceSave)
                dbContext.SaveChanges();
        }

        /// <summary>
        /// Takes the pallet off the outbound row it left on, as off a transformation row; with
        /// <paramref name="deleteEmptyRow"/>, a row left with no pallet is deleted from its document.
        /// Nothing is saved here.
        /// </summary>
        public void RemoveFromOutbound(ErpDatabaseContainer dbContext, ProductTransactionRow productTransactionRow, bool deleteEmptyRow)
        {
            RemoveFromTransformation(productTransactionRow, dbContext);
            if (deleteEmptyRow && productTransactionRow != null && productTransactionRow.ProductTransactionRowPallets.All(x => x.IsDeleted))
                productTransactionRow.IsDeleted = true;
        }

        /// <summary>
        /// Takes the pallet off the transformation (or outbound) row it left through: its link is
        /// marked deleted, the row loses its quantity and unit load, and the pallet is in stock
        /// again. Nothing happens when the pallet is not on that row.
        /// </summary>
        public void RemoveFromTransformation(ProductTransactionRow productTransactionRow, ErpDatabaseContainer dbContext)
        {
            if (productTransactionRow == null)
                return;
            var link = productTransactionRow.ProductTransactionRowPallets
                .FirstOrDefault(x => !x.IsDeleted && (x.Pallet == this || (Id != 0 && x.PalletId == Id)));
            if (link != null)
            {
                link.IsDeleted = true;
                productTransactionRow.MainQuantity -= link.Quantity;
                productTransactionRow.AlternativeQuantity -= link.Quantity;
                productTransactionRow.UdcNumber = Math.Max(0, productTransactionRow.UdcNumber - 1);
            }
            if (OutboundProductTransactionRow == productTransactionRow || (OutboundProductTransactionRowId.HasValue && OutboundProductTransactionRowId == productTransactionRow.Id))
            {
                OutboundProductTransactionRowId = null;
                OutboundProductTransactionRow = null;
            }
        }

        /// <summary>
        /// Records that the pallet was unloaded by hand. False (and nothing saved) when it already
        /// was, or when it has nothing left on it.
        /// </summary>
        public bool DownloadManually(ErpDatabaseContainer dbContext)
        {
            if (HasBeenDownloaded || Quantity <= 0)
                return false;
            HasBeenDownloaded = true;
            dbContext.SaveChanges();
            return true;
        }

        /// <summary>
        /// Confirms a pallet whose inbound row was kept suspended: the row is no longer suspended
        /// and the change is saved. False when the pallet has no suspended inbound row.
        /// </summary>
        public async Task<bool> ConfirmPallet(ErpDatabaseContainer dbContext)
        {
            if (InboundProductTransactionRow == null || !InboundProductTransactionRow.IsSuspended)
                return false;
            InboundProductTransactionRow.IsSuspended = false;
            await dbContext.SaveChangesAsync();
            return true;
        }

        /// <summary>
        /// Records where the pallet is from now on (and the trip row that moved it, if any), by
        /// whom and when; the pallet's own location changes too.
        /// </summary>
        public PalletLocation CreatePalletLocation(int? depositLocationId, int userId, int? tripRowId, ErpDatabaseContainer dbContext)
        {
            DepositLocationId = depositLocationId;
            var palletLocation = new PalletLocation
            {
                PalletId = Id,
                DepositLocationId = depositLocationId,
                TripRowId = tripRowId,
                UserId = userId,
                DateTime = DateTime.Now,
                CreatedAt = DateTime.Now,
                UpdatedAt = DateTime.Now
            };
            dbContext.PalletLocations.Add(palletLocation);
            return palletLocation;
        }

        /// <summary>
        /// Moves the pallet to a location, recording who moved it and when among the pallet's
        /// locations: the form of CreatePalletLocation saved with the pallet, without a context.
        /// </summary>
        public void ChangeLocation(int? depositLocationId, int userId)
        {
            DepositLocationId = depositLocationId;
            PalletLocations.Add(new PalletLocation
            {
                PalletId = Id,
                DepositLocationId = depositLocationId,
                UserId = userId,
                DateTime = DateTime.Now,
                CreatedAt = DateTime.Now,
                UpdatedAt = DateTime.Now
            });
        }

        /// <summary>
        /// An inventoried pallet in a drive-in location goes to the back of its lane: it takes the
        /// index after the highest one of the other pallets there.
        /// </summary>
        public void InventoryDriveInP(ErpDatabaseContainer dbContext)
        {
            if (!DepositLocationId.HasValue)
                return;
            var isDriveIn = dbContext.DepositLocations.Where(x => x.Id == DepositLocationId.Value).Select(x => x.IsDriveIn).FirstOrDefault();
            if (!isDriveIn)
                return;
            DriveInIndex = dbContext.Pallets
                .Where(x => x.DepositLocationId == DepositLocationId && x.Id != Id && !x.IsDeleted)
                .Select(x => (int?)x.DriveInIndex)
                .Max().GetValueOrDefault() + 1;
        }

        /// <summary>
        /// Moves the pallet from its deposit to another one: it goes to the first location of the
        /// new deposit (by code) and the move is recorded. Nothing happens when the deposits are
        /// the same or the new one has no location.
        /// </summary>
        public async Task TransferTo(int newDepositId, int? oldDepositId, int userId, ErpDatabaseContainer dbContext)
        {
            if (newDepositId == oldDepositId)
                return;
            var depositLocationId = await dbContext.DepositLocations
                .Where(x => x.DepositId == newDepositId && !x.IsDeleted)
                .OrderBy(x => x.Code)
                .Select(x => (int?)x.Id)
                .FirstOrDefaultAsync();
            if (!depositLocationId.HasValue)
                return;
            CreatePalletLocation(depositLocationId, userId, null, dbContext);
            await dbContext.SaveChangesAsync();
        }

        private void _addToRow(ProductTransactionRow productTransactionRow)
        {
            decimal quantity = Quantity;
            productTransactionRow.ProductTransactionRowPallets.Add(new ProductTransactionRowPallet
            {
                Pallet = this,
                ProductTransactionRow = productTransactionRow,
                Quantity = quantity,
                CreatedAt = DateTime.Now,
                UpdatedAt = DateTime.Now
            });
            productTransactionRow.MainQuantity += quantity;
            productTransactionRow.AlternativeQuantity += quantity;
            productTransactionRow.UdcNumber++;
            OutboundProductTransactionRow = productTransactionRow;
        }
    }
}
