/*
 * Wraps one pallet-to-transaction-row link (a ProductTransactionRowPallet) on an inbound return
 * and reads or changes the pallet's movement history around it. The read-only properties each open
 * their own short-lived database context and work out where this link sits among the pallet's
 * other movements, using the static step finders to locate the neighbouring transaction rows.
 * RowPalletReturnLoad and RowPalletReturnUnload instead work on a context supplied by the caller
 * and only change tracked entities, so nothing is written until that caller saves.
 * GetAvailableReturnPallets builds the deferred query of pallets that may be picked for a return
 * row.
 */
#region

using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Transactions;

#endregion

namespace ERP.Core.Models
{
    public class DynaInboundProductTransactionRowPalletReturnModel : BaseModel<ProductTransactionRowPallet, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Caches the HasLaterMovements result for the lifetime of this instance; it is never
        /// reset, so movements added after the first read are not seen.
        /// </summary>
        private bool? _hasLaterMovements;

        public Pallet Pallet
        {
            get
            {
                // When PalletId is unset per IsNullOrZero, the in-memory navigation is returned,
                // which covers a pallet not yet saved; otherwise a fresh, untracked copy with
                // product, location and inbound data is loaded on every read.
                if (((int?)Entity.PalletId).IsNullOrZero())
                {
                    return Entity.Pallet;
                }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Pallets.Include(x => x.Product.ProductGroup.Material).Include(x => x.Product.MainMeasureUnit).Include(x => x.DepositLocation).Include(x => x.InboundProductTransactionRow).Include(x => x.InboundProductTransactionRow.ProductTransaction).Where(x => x.Id == Entity.PalletId).AsNoTracking().FirstOrDefault();
                }
            }
        }

        public ProductTransactionRow NextProductTransactionRow
        {
            get
            {
                // Without later movements there is no next row to load.
                if (!HasLaterMovements)
                {
                    return null;
                }

                // The next row Id comes from the outbound model; if nothing matches, the query
                // below returns null.
                var nextProductTransactionRowId = DynaOutboundProductTransactionRowPalletModel.GetNextProductTransactionRowPalletStep(Entity.Id);

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.ProductTransactionRows.Include(x => x.ProductTransaction.TransactionType.TreatmentIdComboBoxItem).Where(x => x.Id == nextProductTransactionRowId)
                        .AsNoTracking().FirstOrDefault();
                }
            }
        }

        public ProductTransactionRow ProductTransactionRow
        {
            get
            {
                // Loads the linked row together with its production order row and order, and the
                // context is disposed before the value is used.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.ProductTransactionRows.Where(x => x.Id == Entity.ProductTransactionRowId).Include(x => x.ProductionOrderRow.Order).FirstOrDefault();
                }
            }
        }

        public bool HasLaterMovements
        {
            get
            {
                if (_hasLaterMovements == null)
                {
                    // New entities have no saved successors, so false is returned without filling
                    // the cache.
                    if (Entity.IsNew)
                    {
                        return false;
                    }

                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // A movement counts as later when a non-deleted pallet names this pallet
                        // as its father (a split), or a non-deleted link of the same pallet has a
                        // higher Id, so a higher Id is taken to mean later.
                        _hasLaterMovements = dbContext.Pallets.Any(x => x.FatherPalletId == Entity.PalletId && !x.IsDeleted) || dbContext.ProductTransactionRowPallets.Any(x => x.Id > Entity.Id && x.PalletId == Entity.PalletId && !x.IsDeleted);
                    }
                }

                return (bool)_hasLaterMovements;
            }
        }

        /// <summary>
        /// Each of the two properties runs its own step lookup and query, so this can cost several
        /// database round trips.
        /// </summary>
        public bool HasLaterTransactions => HasBeenTransferred || HasBeenDownloaded;

        public bool HasBeenSplitted
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Child pallets are counted here whatever their IsDeleted flag, unlike in
                    // HasLaterMovements.
                    return HasBeenDownloaded && dbContext.Pallets.Any(x => x.FatherPalletId == Entity.PalletId);
                }
            }
        }

        public bool HasBeenDownloaded
        {
            get
            {
                // Downloaded means the pallet's current outbound row is exactly the next step
                // after this link's row. Example: next step 68 and pallet outbound 68 gives true;
                // outbound 90 gives false.
                var nextProductTransactionRowStep = GetNextProductTransactionRowPalletStep(Entity.Id);
                if (nextProductTransactionRowStep == null)
                {
                    return false;
                }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // First throws if the pallet row no longer exists.
                    var pallet = dbContext.Pallets.Where(x => x.Id == Entity.PalletId).AsNoTracking().First();

                    return pallet.OutboundProductTransactionRowId == nextProductTransactionRowStep;
                }
            }
        }

        public bool HasBeenTransferred
        {
            get
            {
                var nextProductTransactionRowStep = GetNextProductTransactionRowPalletStep(Entity.Id);
                if (nextProductTransactionRowStep == null)
                {
                    return false;
                }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var productTransactionRow = dbContext.ProductTransactionRows.Include(x => x.ProductTransaction).Include(x => x.ProductTransaction.TransactionType)
                        .Where(x => x.Id == nextProductTransactionRowStep).AsNoTracking().First();

                    // Transferred means the next step belongs to a transaction whose type posts to
                    // the deposit account type.
                    return productTransactionRow.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.DepositAccountTypeId;
                }
            }
        }

        public DynaInboundProductTransactionRowPalletReturnModel(int inboundProductTransactionRowPalletId, ErpDatabaseContainer dbContext)
            : base(inboundProductTransactionRowPalletId, dbContext)
        {
        }

        public DynaInboundProductTransactionRowPalletReturnModel(int inboundProductTransactionRowPalletId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(inboundProductTransactionRowPalletId, dbContext, includes)
        {
        }

        /// <summary>
        /// A null entity is replaced by a new empty link, so Entity is never null after this
        /// constructor.
        /// </summary>
        public DynaInboundProductTransactionRowPalletReturnModel(ProductTransactionRowPallet entity = null) : base(entity ?? new ProductTransactionRowPallet())
        {
        }

        public override ProductTransactionRowPallet GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // String include paths are applied one by one before filtering; the result is
                // untracked and null when the Id is not found.
                IQueryable<ProductTransactionRowPallet> productTransactionRowPallets = dbContext.ProductTransactionRowPallets;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        productTransactionRowPallets = productTransactionRowPallets.Include(include);
                    }
                }

                return productTransactionRowPallets.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<ProductTransactionRowPallet> GetEntities(Expression<Func<ProductTransactionRowPallet, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProductTransactionRowPallet> productTransactionRowPallets = dbContext.ProductTransactionRowPallets;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        productTransactionRowPallets = productTransactionRowPallets.Include(include);
                    }
                }

                // ToList runs the query while the context is still open; a deferred query would
                // fail once the using block disposes it.
                return productTransactionRowPallets.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Puts the pallet back in stock on the given return row: clears its outbound row and
        /// downloaded flag and moves it to a location of the return's deposit. Expects
        /// Entity.Pallet and productTransactionRow.ProductTransaction to be loaded, and changes
        /// only tracked state in the caller's context.
        /// </summary>
        public void RowPalletReturnLoad(ErpDatabaseContainer dbContext, ProductTransactionRow productTransactionRow)
        {
            Entity.Pallet.OutboundProductTransactionRowId = null;
            Entity.Pallet.HasBeenDownloaded = false;

            var deposit = dbContext.Deposits.Where(x => x.Id == productTransactionRow.ProductTransaction.DepositId).AsNoTracking().FirstOrDefault();

            // The deposit's default inbound location is used when set; otherwise the first
            // non-deleted location of that deposit is used, and First throws if there is none.
            if (!deposit.DefaultInboundLocationId.IsNullOrZero())
            {
                Entity.Pallet.DepositLocationId = deposit.DefaultInboundLocationId.GetValueOrDefault();
            }
            else
            {
                Entity.Pallet.DepositLocationId = dbContext.DepositLocations.Where(x => x.DepositId == deposit.Id && !x.IsDeleted).First().Id;
            }

            // A saved link already marked Deleted in this context, for example after an earlier
            // unload, is restored to its original values and left Unchanged, so SaveChanges
            // neither deletes nor updates it.
            if (!((int?)Entity.Id).IsNullOrZero() && dbContext.Entry(Entity).State == EntityState.Deleted)
            {
                dbContext.Entry(Entity).State = EntityState.Modified;
                dbContext.Entry(Entity).CurrentValues.SetValues(dbContext.Entry(Entity).OriginalValues);
                dbContext.Entry(Entity).State = EntityState.Unchanged;
            }

            // The Contains check keeps a repeated load from adding the same link twice.
            if (!productTransactionRow.ProductTransactionRowPallets.Contains(Entity))
            {
                productTransactionRow.ProductTransactionRowPallets.Add(Entity);
            }
        }

        /// <summary>
        /// Undoes a load: the pallet is marked downloaded again against the row of its previous
        /// movement and moved to that row's deposit, and this link is detached from the return row.
        /// Returns a new row-pallet carrying the pallet and quantity when the link was tracked,
        /// else null.
        /// </summary>
        public ProductTransactionRowPallet RowPalletReturnUnload(ErpDatabaseContainer dbContext, ProductTransactionRow productTransactionRow)
        {
            // Despite its name this holds a ProductTransactionRowPallet Id, or 0 when the row is
            // new or holds no link for this pallet.
            var productTransactionRowId = 0;
            if (!productTransactionRow.IsNew)
            {
                productTransactionRowId = dbContext.ProductTransactionRowPallets
                    .Where(x => !x.IsDeleted && x.PalletId == Entity.Pallet.Id && x.ProductTransactionRowId == productTransactionRow.Id).Select(x => x.Id)
                    .DefaultIfEmpty().FirstOrDefault();
            }

            // Example: the pallet has non-deleted links 10, 14 and 21. Unloading the row whose
            // link is 21 gives 14; for a new row the value 0 makes the lookup return the latest
            // saved link, 21.
            var productTransactionRowPalletId = GetPreviousProductTransactionRowPalletStep(Entity.Pallet.Id, productTransactionRowId, dbContext).GetValueOrDefault();

            // First throws when no earlier link exists, since the lookup then yields 0.
            var previuosProductTransactionRowPallet = dbContext.ProductTransactionRowPallets.Include(x => x.ProductTransactionRow).Include(x => x.ProductTransactionRow.ProductTransaction).Where(x => x.Id == productTransactionRowPalletId).First();

            // The previous movement's row becomes the pallet's outbound row again, undoing what
            // RowPalletReturnLoad cleared.
            Entity.Pallet.OutboundProductTransactionRowId = previuosProductTransactionRowPallet.ProductTransactionRowId;
            Entity.Pallet.HasBeenDownloaded = true;

            var deposit = dbContext.Deposits.Where(x => x.Id == previuosProductTransactionRowPallet.ProductTransactionRow.ProductTransaction.DepositId).AsNoTracking().FirstOrDefault();

            if (!deposit.DefaultInboundLocationId.IsNullOrZero())
            {
                Entity.Pallet.DepositLocationId = deposit.DefaultInboundLocationId.GetValueOrDefault();
            }
            else
            {
                Entity.Pallet.DepositLocationId = dbContext.DepositLocations.Where(x => x.DepositId == deposit.Id && !x.IsDeleted).First().Id;
            }

            productTransactionRow.ProductTransactionRowPallets.Remove(Entity);

            // Only a link known to the context is marked for deletion; a detached one is just
            // dropped from the row's collection.
            if (dbContext.Entry(Entity).State != EntityState.Detached)
            {
                dbContext.ProductTransactionRowPallets.Remove(Entity);

                // The returned link is not added to any collection; it only carries the tracked
                // pallet and the removed quantity.
                return new ProductTransactionRowPallet
                {
                    Pallet = dbContext.Pallets.First(x => x.Id == Entity.PalletId),
                    Quantity = Entity.Quantity
                };
            }

            return null;
        }

        /// <summary>
        /// Returns the Id of the latest non-deleted link of the pallet with an Id below the given
        /// one, or the latest overall when 0 is passed. FirstOrDefault on int Ids yields 0, not
        /// null, when nothing matches.
        /// </summary>
        public static int? GetPreviousProductTransactionRowPalletStep(int palletId, int productTransactionRowPalletId, ErpDatabaseContainer dbContext)
        {
            var nextPallet = new int?(value: 0);
            if (productTransactionRowPalletId != 0)
            {
                nextPallet = dbContext.ProductTransactionRowPallets.Where(x => !x.IsDeleted && x.PalletId == palletId && x.Id < productTransactionRowPalletId)
                    .OrderByDescending(x => x.Id).Select(x => x.Id).FirstOrDefault();
            }
            else
            {
                nextPallet = dbContext.ProductTransactionRowPallets.Where(x => !x.IsDeleted && x.PalletId == palletId).OrderByDescending(x => x.Id).Select(x => x.Id)
                    .FirstOrDefault();
            }

            return nextPallet;
        }

        /// <summary>
        /// Finds the smallest transaction row Id, higher than this link's own row Id, among the
        /// pallet's non-deleted links and its inbound and outbound rows; higher row Ids are read as
        /// later. An Id rejected by IsNullOrZero returns null without querying.
        /// </summary>
        public static int? GetNextProductTransactionRowPalletStep(int productTransactionRowPalletId)
        {
            if (((int?)productTransactionRowPalletId).IsNullOrZero())
            {
                return null;
            }

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var productTransactionRowPallet = dbContext.ProductTransactionRowPallets.Include(x => x.Pallet).Where(x => x.Id == productTransactionRowPalletId && !x.IsDeleted)
                    .AsNoTracking().FirstOrDefault();

                var nextPallet = dbContext.ProductTransactionRowPallets.Where(x => !x.IsDeleted && x.PalletId == productTransactionRowPallet.PalletId).AsNoTracking().Select(x => x.ProductTransactionRowId).ToList();

                if (!productTransactionRowPallet.Pallet.InboundProductTransactionRowId.IsNullOrZero())
                {
                    nextPallet.Add(productTransactionRowPallet.Pallet.InboundProductTransactionRowId.GetValueOrDefault());
                }

                if (!productTransactionRowPallet.Pallet.OutboundProductTransactionRowId.IsNullOrZero())
                {
                    nextPallet.Add(productTransactionRowPallet.Pallet.OutboundProductTransactionRowId.GetValueOrDefault());
                }

                // Example: the link sits on row 50, the pallet's links are on rows 42, 50 and 73
                // and its outbound row is 68; the candidates above 50 are 68 and 73, so 68 is
                // returned.
                nextPallet = nextPallet.Distinct().Where(x => x > productTransactionRowPallet.ProductTransactionRowId).OrderBy(x => x).ToList();

                if (nextPallet.Any())
                {
                    return nextPallet.First();
                }
            }

            return null;
        }

        /// <summary>
        /// Builds, without running it, the query of pallets that can be returned on the given
        /// return row; the caller must enumerate it while dbContext is still alive.
        /// </summary>
        public static IQueryable<Pallet> GetAvailableReturnPallets(DynaInboundProductTransactionRowReturnModel model, ErpDatabaseContainer dbContext)
        {
            // Base rule: same product, downloaded, not deleted, with both inbound and outbound
            // rows dated on or before the return's document date, and no non-deleted movement
            // dated after it.
            var availablePallets = dbContext.Pallets.Where(x => x.ProductId == model.Entity.ProductId && x.HasBeenDownloaded && !x.IsDeleted
                                                                                                                               && x.OutboundProductTransactionRowId != null && x.InboundProductTransactionRow != null
                                                                                                                               && x.InboundProductTransactionRow.ProductTransaction.DocumentDate <= model.Entity.ProductTransaction.DocumentDate
                                                                                                                               && x.OutboundProductTransactionRow
                                                                                                                                   .ProductTransaction.DocumentDate <= model.Entity.ProductTransaction.DocumentDate
                                                                                                                               && !x.ProductTransactionRowPallets.Any(xx => !xx.IsDeleted
                                                                                                                                                                            && xx.ProductTransactionRow.ProductTransaction.DocumentDate > model.Entity.ProductTransaction.DocumentDate));
            // A linked row narrows the choice to pallets whose outbound row is that row.
            if (!model.Entity.LinkedProductTransactionRowId.IsNullOrZero())
            {
                availablePallets = availablePallets.Where(x => x.OutboundProductTransactionRowId == model.Entity.LinkedProductTransactionRowId);
            }

            // Only the first matching account type applies; the pallet must have gone out to the
            // same supplier, customer or holder deposit as this return.
            if (model.InboundProductTransactionModel.TransactionTypeModel.IsAccountTypeIdSupplier)
            {
                availablePallets = availablePallets.Where(x => x.OutboundProductTransactionRow.ProductTransaction.SupplierId == model.InboundProductTransactionModel.Entity.SupplierId);
            }
            else if (model.InboundProductTransactionModel.TransactionTypeModel.IsAccountTypeIdCustomer)
            {
                availablePallets = availablePallets.Where(x => x.OutboundProductTransactionRow.ProductTransaction.CustomerId == model.InboundProductTransactionModel.Entity.CustomerId);
            }
            else if (model.InboundProductTransactionModel.TransactionTypeModel.IsAccountTypeIdDeposit)
            {
                availablePallets = availablePallets.Where(x => x.OutboundProductTransactionRow.ProductTransaction.HolderDepositId == model.InboundProductTransactionModel.Entity.HolderDepositId);
            }

            // Pallets already saved on any row of this inbound transaction are excluded; the Id
            // list is read now and sent back as an IN filter.
            var palletIds = dbContext.ProductTransactionRowPallets.Where(x => x.ProductTransactionRow.ProductTransactionId == model.InboundProductTransactionModel.Entity.Id && !x.IsDeleted)
                .Select(x => x.PalletId).ToList();
            availablePallets = availablePallets.Where(x => !palletIds.Contains(x.Id));
            if (!model.Entity.ProductionOrderRowId.IsNullOrZero())
            {
                var productId = dbContext.ProductionOrderRows.Where(x => x.Id == model.Entity.ProductionOrderRowId.Value).Select(x => x.ProductId).First();
                // The production order filter applies only when the order row's product matches
                // the return row's product.
                if (model.Entity.ProductId == productId)
                {
                    availablePallets = availablePallets.Where(x => x.ProductionOrderRowId == model.Entity.ProductionOrderRowId);
                }
            }

            if (!model.Entity.DeliveryId.IsNullOrZero())
            {
                availablePallets = availablePallets.Where(x => x.OutboundProductTransactionRow.DeliveryId == model.Entity.DeliveryId);
            }

            // Sorting by Sscc gives a stable order for the list shown to the user.
            availablePallets = availablePallets.OrderBy(x => x.Sscc);

            return availablePallets;
        }
    }
}
