/*
 * Builds the list of pallets that a product transaction row can take, resets that list when the
 * product changes, and exposes derived values and warning texts for the row. LoadPallets gathers
 * candidate pallets twice, once from the database and once from the context's local cache. It
 * picks one of the two lists and removes pallets that are already booked, already in the grid or
 * already linked to this row. It then appends one new row-pallet model per remaining pallet to the
 * list view model it is given. UpdateProduct clears the current assignments, undoing split
 * pallets, and then calls LoadPallets. The reservation and sales agent properties open their own
 * short-lived context, so every read queries the database.
 */
namespace ERP.Core.Models
{
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Windows.Controls;
    using ERP.Core.ViewModels;
    using DataGridColumn = System.Windows.Controls.DataGridColumn;
    using MessageBoxImage = System.Windows.MessageBoxImage;
    using MessageBoxButton = System.Windows.MessageBoxButton;
    using MessageBoxResult = System.Windows.MessageBoxResult;
    using global::ERP.Database;
    using global::ERP.Domain;
    using global::ERP.Domain.Components;
    using global::ERP.Domain.Utilities.MathExtensions;

    public partial class ProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        #region Public Methods

        /// <summary>
        /// Candidates must have the row's product, not be downloaded or deleted, have no outbound
        /// row, and have an inbound row. They must also sit in the transaction's deposit and have
        /// an inbound document date not after this transaction's. The list view model defaults to
        /// null but is dereferenced further down, so callers must pass one. palletsQuery is typed
        /// as IEnumerable, so every Where added to it later runs in memory after the database query
        /// executes.
        /// </summary>
        public virtual void LoadPallets(ProductTransactionRowPalletsEditableListViewModel currentProductTransactionRowPalletsEditableListViewModel = null)
        {
            // pallets list
            IEnumerable<Pallet> palletsQuery = App.DatabaseContext.Pallets
                                .Include(x => x.ProductionOrderRow)
                                .Include(x => x.ProductionOrderRow.Order)
                                .Include(x => x.ProductionOrderRow.Order.SalesOrderRows)
                                .Where(x => x.ProductId == Entity.ProductId &&
                                            x.HasBeenDownloaded == false &&
                                            x.IsDeleted == false &&
                                            x.OutboundProductTransactionRowId == null &&
                                            x.InboundProductTransactionRow != null &&
                                            x.DepositLocation.DepositId == Entity.ProductTransaction.DepositId &&
                                            x.InboundProductTransactionRow.ProductTransaction.DocumentDate <= Entity.ProductTransaction.DocumentDate);

            // When the row's production order row has the same product, free pallets stay.
            // Production pallets stay only if their order is unlocked and none of its sales order
            // rows is the sales order row of this row's outbound row.
            if (Entity.ProductionOrderRowId.HasValue)
            {
                // First throws if no production order row has this id.
                var productionOrderRow = App.DatabaseContext.ProductionOrderRows.First(x => x.Id == Entity.ProductionOrderRowId);
                if (Entity.ProductId == productionOrderRow.ProductId)
                {
                    // Note: production pallets in outbound will be used only if they have not been used by current order rows
                    // Note: production pallets in reversal also
                    palletsQuery = palletsQuery.Where(x => x.ProductionOrderRow == null || (x.ProductionOrderRow != null && !x.ProductionOrderRow.Order.IsLocked && !x.ProductionOrderRow.Order.SalesOrderRows.Any(xxx => xxx.Id == Entity.OutboundProductTransactionRow.SalesOrderRowId)));
                }
            }

            // The delivery is kept outside the block so the local-cache pass below can reuse it.
            // It stays null for inbound rows or a missing delivery, and then no delivery filter is
            // applied in either pass.
            Delivery delivery = null;
            if (IsOutbound)
            {
                if (Entity.DeliveryId.HasValue)
                {
                    // SalesOrderRow and its Order are included because both are read in the
                    // condition below.
                    delivery = App.DatabaseContext.Deliveries.Include(x => x.SalesOrderRow).Include(x => x.SalesOrderRow.Order).FirstOrDefault(x => x.Id == Entity.DeliveryId);
                    if (delivery != null)
                    {
                        // If the delivery's sales order is locked, only production pallets whose
                        // order serves that sales order row stay, and free pallets are dropped.
                        if (delivery.SalesOrderRowId.HasValue && delivery.SalesOrderRow.Order.IsLocked)
                        {
                            // If the production order associated to the selected outbound row is not locked, the production pallets can be used
                            palletsQuery = palletsQuery.Where(x => x.ProductionOrderRow != null && x.ProductionOrderRow.Order.SalesOrderRows.Select(xx => xx.Id).Contains(delivery.SalesOrderRowId.Value));
                        }
                        else
                        {
                            // Otherwise free pallets and pallets of unlocked production orders
                            // stay.
                            palletsQuery = palletsQuery.Where(x => x.ProductionOrderRow == null || (x.ProductionOrderRow != null && !x.ProductionOrderRow.Order.IsLocked));
                        }
                    }
                }
            }

            // The database query and the in-memory filters run here, and the result holds Pallet
            // entities.
            var palletsIds = palletsQuery.ToList();

            // The context's Local collection also holds pallets added in this session and not yet
            // saved. The in-memory filter below walks their navigation properties, so any missing
            // ones are fetched here by key.
            foreach (var pallet in App.DatabaseContext.Pallets.Local)
            {
                // Only pallets that have an inbound key but no loaded inbound row are filled. The
                // transaction is then loaded too, because its DocumentDate is compared below.
                if (pallet.InboundProductTransactionRow == null && pallet.InboundProductTransactionRowId != null)
                {
                    pallet.InboundProductTransactionRow = App.DatabaseContext.ProductTransactionRows.First(x => x.Id == pallet.InboundProductTransactionRowId);
                    if (pallet.InboundProductTransactionRow.ProductTransaction == null)
                    {
                        _ = pallet.InboundProductTransactionRow.ProductTransactionId;
                        pallet.InboundProductTransactionRow.ProductTransaction = App.DatabaseContext.ProductTransactions.First(x => x.Id == pallet.InboundProductTransactionRow.ProductTransactionId);
                    }
                }

                // DepositLocation is needed for the DepositId check. First throws if the key
                // matches no location.
                if (pallet.DepositLocation == null)
                {
                    _ = pallet.DepositLocationId;
                    pallet.DepositLocation = App.DatabaseContext.DepositLocations.First(x => x.Id == pallet.DepositLocationId);
                }

                // Needed so the production order checks below can reach the order.
                if (pallet.ProductionOrderRow == null && pallet.ProductionOrderRowId.HasValue)
                {
                    pallet.ProductionOrderRow = App.DatabaseContext.ProductionOrderRows.First(x => x.Id == pallet.ProductionOrderRowId);
                }
            }

            // Note: we have to do another time because of the lazy loading bug
            var palletsActuallyLocalList = App.DatabaseContext.Pallets.Local.Where(x => x.ProductId == Entity.ProductId &&
                x.HasBeenDownloaded == false &&
                x.IsDeleted == false &&
                x.OutboundProductTransactionRowId == null &&
                x.InboundProductTransactionRow != null &&
                x.DepositLocation.DepositId == Entity.ProductTransaction.DepositId &&
                x.InboundProductTransactionRow.ProductTransaction.DocumentDate <= Entity.ProductTransaction.DocumentDate);

            // In the local pass, any set production order row keeps free pallets and pallets of
            // unlocked production orders only.
            if (Entity.ProductionOrderRowId.HasValue)
            {
                palletsActuallyLocalList = palletsActuallyLocalList.Where(x => x.ProductionOrderRow == null || (x.ProductionOrderRow != null && !x.ProductionOrderRow.Order.IsLocked));
            }

            // Reuses the delivery found in the database branch, with the same two cases.
            if (IsOutbound && delivery != null)
            {
                if (delivery.SalesOrderRowId.HasValue && delivery.SalesOrderRow.Order.IsLocked)
                {
                    // If the production order associated to the selected outbound row is not locked, the production pallets can be used
                    palletsActuallyLocalList = palletsActuallyLocalList.Where(x => x.ProductionOrderRow != null && x.ProductionOrderRow.Order.SalesOrderRows.Select(xx => xx.Id).Contains(delivery.SalesOrderRowId.Value));
                }
                else
                {
                    // As in the database branch, only free pallets or pallets of unlocked
                    // production orders are kept.
                    palletsActuallyLocalList = palletsActuallyLocalList.Where(x => x.ProductionOrderRow == null || (x.ProductionOrderRow != null && !x.ProductionOrderRow.Order.IsLocked));
                }
            }

            // Deciding from where the pallets will be loaded

            var localPallets = palletsActuallyLocalList.ToList();

            // The local list wins as soon as it holds a pallet the database result lacks. For
            // example, database {A, B} and local {A, B, C} with C newly split gives {A, B, C}.
            // Local {A} gives the database list {A, B}.
            List<Pallet> loadedPallets = new List<Pallet>();
            if (localPallets.Except(palletsIds).Count() > 0)
            {
                loadedPallets = localPallets;
            }
            else
            {
                loadedPallets = palletsIds;
            }

            // Filtering out pallets that have already been assigned

            var depositSetting = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Deposit");

            // Iterates over a copy, because pallets are removed from loadedPallets inside the
            // loop.
            foreach (var msaPallet in loadedPallets.ToList())
            {
                // Loads every non-deleted link of this pallet on a non-deleted row and
                // transaction, with the transaction type. AsNoTracking keeps these results out of
                // the context.
                var alreadyAssignedMsaInOtherPtrForCurrentPallet = App.DatabaseContext.ProductTransactionRowPallets
                            .AsNoTracking()
                            .Include(x => x.ProductTransactionRow)
                            .Include(x => x.ProductTransactionRow.ProductTransaction)
                            .Include(x => x.ProductTransactionRow.ProductTransaction.TransactionType)
                            .Where(x => x.PalletId == msaPallet.Id &&
                x.ProductTransactionRow.IsDeleted == false && x.ProductTransactionRow.ProductTransaction.IsDeleted == false).OrderBy(xx => xx.Id).ToList();

                // A link on an in-use transaction type whose account type equals the deposit
                // setting removes the pallet in every case.
                if (!alreadyAssignedMsaInOtherPtrForCurrentPallet.Any(x => x.ProductTransactionRow.ProductTransaction.TransactionType.InUse == true && x.ProductTransactionRow.ProductTransaction.TransactionType.AccountType == depositSetting))
                {
                    // Without such a link, a new row keeps the pallet.
                    if (Entity.IsNew)
                    {
                        continue;
                    }

                    // A saved row keeps the pallet unless one of its links belongs to this row.
                    // For example, a pallet linked only to row 7 is dropped when this row's Id is
                    // 7 and kept otherwise.
                    if (!alreadyAssignedMsaInOtherPtrForCurrentPallet.Any(x => x.ProductTransactionRowId == Entity.Id))
                    {
                        continue;
                    }
                }
                // Removes the pallet when a deposit link exists or when a saved row already links
                // it.
                loadedPallets.Remove(msaPallet);
            }

            // Filtering out pallets that are already set in grid

            foreach (var pallet in currentProductTransactionRowPalletsEditableListViewModel
                .ModelsList.Select(x => x.Entity.Pallet))
            {
                // Pallets already shown in the grid are dropped so that a pallet is not listed
                // twice.
                if (loadedPallets.Contains(pallet))
                {
                    loadedPallets.Remove(pallet);
                }
            }

            if (loadedPallets.Count() != 0)
            {
                // Pallets already attached to this row entity are dropped as well.
                foreach (var m in Entity.ProductTransactionRowPallets.Select(x => x.Pallet))
                {
                    loadedPallets.Remove(m);
                }
            }

            foreach (var pallet in loadedPallets)
            {
                // Each remaining pallet gets a new link model that points at this row and at the
                // pallet by both key and navigation property.
                var productTransactionRowPalletModel = new ProductTransactionRowPalletModel(new ProductTransactionRowPallet());

                productTransactionRowPalletModel.Entity.ProductTransactionRowId = Entity.Id;

                productTransactionRowPalletModel.Entity.ProductTransactionRow = Entity;
                productTransactionRowPalletModel.Entity.Pallet = pallet;
                productTransactionRowPalletModel.Entity.PalletId = pallet.Id;

                // The link starts with the pallet's full quantity.
                productTransactionRowPalletModel.Entity.Quantity = pallet.Quantity;

                // A pallet whose Id is still zero has not been saved, and the flag tells
                // UpdateProduct to undo it onto its father pallet.
                if (pallet.Id == 0)
                {
                    productTransactionRowPalletModel.HasJustBeenSplitted = true;
                }

                currentProductTransactionRowPalletsEditableListViewModel.ModelsList.Add(productTransactionRowPalletModel);
            }

            // Items were added to the existing collection rather than replacing it, so the change
            // is announced explicitly.
            currentProductTransactionRowPalletsEditableListViewModel.NotifyPropertyChanged("ModelsList");

            // The row's pallet list may have changed, so bindings on
            // AnyProductTransactionRowPallet are refreshed.
            NotifyPropertyChanged("AnyProductTransactionRowPallet");
        }

        /// <summary>
        /// Must be called with the grid's list view model. Inbound callers pass loadsPallets false
        /// to get only the clearing step.
        /// </summary>
        public void UpdateProduct(ProductTransactionRowPalletsEditableListViewModel currentProductTransactionRowPalletsEditableListViewModel, bool loadsPallets = true)
        {
            foreach (var currentProductTransactionRowPalletModel in currentProductTransactionRowPalletsEditableListViewModel.ModelsList)
            {
                // Every pallet shown in the grid is marked as not downloaded again before the list
                // is dropped.
                currentProductTransactionRowPalletModel.Entity.Pallet.HasBeenDownloaded = false;

                // For a split pallet, the father is freed from its outbound row and made available
                // again. The child is removed from the local cache so the next local pass no
                // longer finds it.
                if (currentProductTransactionRowPalletModel.HasJustBeenSplitted)
                {
                    currentProductTransactionRowPalletModel.Entity.Pallet.FatherPallet.HasBeenDownloaded = false;

                    currentProductTransactionRowPalletModel.Entity.Pallet.FatherPallet.OutboundProductTransactionRow = null;
                    currentProductTransactionRowPalletModel.Entity.Pallet.FatherPallet.OutboundProductTransactionRowId = null;
                    App.DatabaseContext.Pallets.Local.Remove(currentProductTransactionRowPalletModel.Entity.Pallet);
                }
            }

            // The row links and grid are emptied first so the filters in LoadPallets start from
            // nothing.
            Entity.ProductTransactionRowPallets.Clear();
            currentProductTransactionRowPalletsEditableListViewModel.ModelsList.Clear();

            // Note: for inbound, loadsPallets = false
            // A list of pallets need not to be loaded.

            if (loadsPallets)
            {
                LoadPallets(currentProductTransactionRowPalletsEditableListViewModel);
            }
        }

        /// <summary>
        /// Only null discounts become zero, and existing values are left unchanged.
        /// </summary>
        public void SetDiscountsToZeroIfNull()
        {
            if (!Entity.Discount1.HasValue)
            {
                Entity.Discount1 = decimal.Zero;
            }
            if (!Entity.Discount2.HasValue)
            {
                Entity.Discount2 = decimal.Zero;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Each read opens a separate context on the selected connection string with lazy loading
        /// off. It returns the MainQuantity of the first non-deleted reservation row for this
        /// production order row and product, or zero if there is none.
        /// </summary>
        public decimal ReservationQuantity
        {
            get
            {
                using (var n = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    n.Configuration.LazyLoadingEnabled = false;

                    IEnumerable<ReservationRow> reservationRows = n.ReservationRows.Where(x => x.ProductionOrderRowId == Entity.ProductionOrderRowId && x.IsDeleted == false).AsNoTracking();

                    // Any and First each run their own query against the database.
                    return reservationRows.Any(x => x.ProductId == Entity.ProductId) ? reservationRows.First(x => x.ProductId == Entity.ProductId).MainQuantity : decimal.Zero;
                }
            }
        }

        /// <summary>
        /// Returns the agent's description, or an empty string when the transaction is not found or
        /// has no agent. With lazy loading off, only the Include loads SalesAgent.
        /// </summary>
        public string SalesAgentDescription
        {
            get
            {
                using (var n = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    n.Configuration.LazyLoadingEnabled = false;

                    var productTransaction = n.ProductTransactions.Include("SalesAgent").Where(x => x.Id == Entity.ProductTransactionId).FirstOrDefault();

                    if (productTransaction != null)
                    {
                        if (productTransaction.SalesAgentId != null)
                        {
                            return productTransaction.SalesAgent.Description;
                        }
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gives zero unless the transaction exists and both agent and customer ids are neither
        /// null nor zero. Otherwise the adjustment is computed from the agent, category, customer,
        /// product, series and the sales order row amount.
        /// </summary>
        public decimal SalesAgentCommissionPercentage
        {
            get
            {
                using (var n = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {

                    var productTransaction = n.ProductTransactions.Include("SalesAgent").Where(x => x.Id == Entity.ProductTransactionId).FirstOrDefault();

                    if (productTransaction != null && !productTransaction.SalesAgentId.IsNullOrZero() && !productTransaction.CustomerId.IsNullOrZero())
                    {
                        // The sales order row comes from the row's non-deleted delivery and is
                        // null when no such delivery exists. It is passed to GetAmount as it
                        // stands.
                        var salesOrderRow = n.Deliveries
                            .Where(d => d.Id == Entity.DeliveryId && !d.IsDeleted)
                            .Select(d => d.SalesOrderRow)
                            .Include(x => x.Product)
                            .FirstOrDefault();
                        // A null amount is turned into zero before it is passed on.
                        var amount = SalesOrderRowModel.GetAmount(salesOrderRow, n, true).GetValueOrDefault();
                        return SalesAgentCommissionAdjustmentModel.GetSalesAgentCommissionAdjustment(productTransaction.SalesAgentId.Value, Entity.ProductCategoryId, productTransaction.CustomerId.Value, Entity.ProductId, productTransaction.SeriesId, amount);
                    }
                    else
                    {
                        return decimal.Zero;
                    }

                }
            }
        }

        /// <summary>
        /// Returns the localized warning only while the value per unit needs one. A missing
        /// resource falls back to an empty string.
        /// </summary>
        public string ValuePerUnitWarningMessage
        {
            get
            {
                if (ShouldWarnValuePerUnit)
                {
                    return App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.ValuePerUnitWarning.Label") ?? "";
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Warns when ValuePerUnit is null or zero.
        /// </summary>
        public bool ShouldWarnValuePerUnit
        {
            get
            {
                return Entity.ValuePerUnit.IsNullOrZero();
            }
        }

        public string QuantityWarningMessage
        {
            get
            {
                if (ShouldWarnQuantity)
                {
                    return App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.QuantityWarning.Label") ?? "";
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public bool ShouldWarnQuantity
        {
            get
            {
                // The cast to decimal? lets the nullable IsNullOrZero helper apply to
                // MainQuantity.
                return ((decimal?)Entity.MainQuantity).IsNullOrZero();
            }
        }

        #endregion
    }
}
