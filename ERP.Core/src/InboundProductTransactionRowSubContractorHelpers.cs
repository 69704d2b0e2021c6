/*
 * Creates the subcontractor stock movements that follow an inbound product transaction row: a load
 * row carrying the returned quantity, unload rows that draw down the subcontractor's available
 * stock, and waste rows picked in a dialog. The load and unload entries first soft-delete earlier
 * linked rows of their kind, or stop when such rows exist and the main quantity did not change.
 * They then require a subcontractor treatment, a production order row, a purchase order row and a
 * supplier that is not a tray assembly before building rows. New rows go onto a header found or
 * created per transaction type, supplier, deposit and date, are linked back to the source row
 * through ProductTransactionRowLink, and are saved on the caller's context. Transaction type ids
 * come from app settings, read once and cached in static fields.
 */
using ERP.Core.UserControls.DynaProductTransactionRows.DynaInboundProductTransactionRows;
using ERP.Domain.Components.NotificationAlert;
using MahApps.Metro.Controls;
using Notification.Wpf;
using ERP.Core.ViewModels;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Core.Models;
using ERP.Domain.Utilities.MathExtensions;
using static ERP.Domain.DatabaseContextManager;
using static ERP.Core.ViewModels.SubContractorPurchaseOrderRowWasteViewModel;
using System.Threading.Tasks;
using ERP.Domain.Components;
using ERP.Domain.Helpers;

namespace ERP.Core
{
    public static class InboundProductTransactionRowSubContractorHelpers
    {
        /// <summary>
        /// Cache for the subcontractor transaction type id; null only until the property below
        /// first reads the setting.
        /// </summary>
        private static int? _subContractorsTransactionTypeId = null;
        private static int SubContractorsTransactionTypeId
        {
            get
            {
                // After the first read the field always has a value, so the setting is read at
                // most once per process and later changes to it are not seen.
                if (!_subContractorsTransactionTypeId.HasValue)
                {
                    var subContractorsTransactionTypeId = AppSettings.GetValue<string>("SubContractors.TransactionTypeId");
                    // The result of TryParse is ignored; a value it cannot parse leaves 0, which
                    // is cached like any real id, and callers treat 0 as "missing" through
                    // IsNullOrZero.
                    int.TryParse(subContractorsTransactionTypeId, out int subContractorsTransactionTypeIdIntValue);
                    _subContractorsTransactionTypeId = subContractorsTransactionTypeIdIntValue;
                }

                // Because the field was just assigned, the ?? 0 fallback is never reached.
                return _subContractorsTransactionTypeId ?? 0;
            }
        }

        /// <summary>
        /// Same read-once cache as above, for the type used when the product's category is third
        /// party.
        /// </summary>
        private static int? _subContractorsThirdPartyTransactionTypeId = null;
        private static int SubContractorsThirdPartyTransactionTypeId
        {
            get
            {
                if (!_subContractorsThirdPartyTransactionTypeId.HasValue)
                {
                    var subContractorsThirdPartyTransactionTypeId = AppSettings.GetValue<string>("SubContractors.ThirdPartyTransactionTypeId");
                    int.TryParse(subContractorsThirdPartyTransactionTypeId, out int subContractorsThirdPartyTransactionTypeIdIntValue);
                    _subContractorsThirdPartyTransactionTypeId = subContractorsThirdPartyTransactionTypeIdIntValue;
                }

                return _subContractorsThirdPartyTransactionTypeId ?? 0;
            }
        }

        /// <summary>
        /// Same read-once cache, for the waste type used by CreateSubContractorWastes on products
        /// that are not third party; 0 here makes _getSubContractorTransactionTypeId fall back to
        /// the ordinary type.
        /// </summary>
        private static int? _subContractorsWasteTransactionTypeId = null;
        private static int SubContractorsWasteTransactionTypeId
        {
            get
            {
                if (!_subContractorsWasteTransactionTypeId.HasValue)
                {
                    var subContractorsWasteTransactionTypeId = AppSettings.GetValue<string>("SubContractors.WasteTransactionTypeId");
                    int.TryParse(subContractorsWasteTransactionTypeId, out int subContractorsWasteTransactionTypeIdIntValue);
                    _subContractorsWasteTransactionTypeId = subContractorsWasteTransactionTypeIdIntValue;
                }

                return _subContractorsWasteTransactionTypeId ?? 0;
            }
        }

        /// <summary>
        /// Same read-once cache, for the third-party waste type, with the same fallback on 0.
        /// </summary>
        private static int? _subContractorsThirdPartyWasteTransactionTypeId = null;
        private static int SubContractorsThirdPartyWasteTransactionTypeId
        {
            get
            {
                if (!_subContractorsThirdPartyWasteTransactionTypeId.HasValue)
                {
                    var subContractorsThirdPartyWasteTransactionTypeId = AppSettings.GetValue<string>("SubContractors.ThirdPartyWasteTransactionTypeId");
                    int.TryParse(subContractorsThirdPartyWasteTransactionTypeId, out int subContractorsThirdPartyWasteTransactionTypeIdIntValue);
                    _subContractorsThirdPartyWasteTransactionTypeId = subContractorsThirdPartyWasteTransactionTypeIdIntValue;
                }

                return _subContractorsThirdPartyWasteTransactionTypeId ?? 0;
            }
        }

        /// <summary>
        /// Loads the row with its transaction type and supplier, both of which
        /// _shouldCreateSubContractorLoad and _createSubContractorLoad dereference; FirstAsync
        /// throws if the id does not exist.
        /// </summary>
        public static async Task HandleCreateSubContractorLoad(int productTransactionRowId, ErpDatabaseContainer dbContext, bool isMainQuantityChanged = false)
        {
            var productTransactionRow = await dbContext.ProductTransactionRows.Where(x => x.Id == productTransactionRowId).Include("ProductTransaction.TransactionType").Include("ProductTransaction.Supplier").FirstAsync();

            await HandleCreateSubContractorLoad(productTransactionRow, dbContext, isMainQuantityChanged);
        }

        /// <summary>
        /// Order matters: stale outbound links are removed before the check in
        /// _shouldCreateSubContractorLoad, so a quantity change rebuilds the load instead of being
        /// blocked by the old one.
        /// </summary>
        public static async Task HandleCreateSubContractorLoad(ProductTransactionRow returnProductTransactionRow, ErpDatabaseContainer dbContext, bool isMainQuantityChanged = false)
        {
            // False means linked load rows exist and the main quantity is unchanged, so the
            // existing load is left as it is.
            if (!await _deleteExistingSubcontractoLinkedRows(returnProductTransactionRow, dbContext, false, isMainQuantityChanged))
            {
                return;
            }

            if (!await _shouldCreateSubContractorLoad(returnProductTransactionRow, dbContext))
            {
                return;
            }

            await _createSubContractorLoad(returnProductTransactionRow, dbContext);
        }
        /// <summary>
        /// Returns false when any of the four preconditions fails, or when the row already has a
        /// live link of the OutboundSubContractorLoadTransactionRow type.
        /// </summary>
        private static async Task<bool> _shouldCreateSubContractorLoad(ProductTransactionRow productTransactionRow, ErpDatabaseContainer dbContext)
        {
            // Supplier is dereferenced directly, so a header without a loaded supplier throws here
            // rather than returning false.
            if (productTransactionRow.ProductTransaction.TransactionType.SubcontractorTreatmentId.IsNullOrZero() ||
                productTransactionRow.ProductionOrderRowId.IsNullOrZero() ||
                productTransactionRow.PurchaseOrderRowId.IsNullOrZero() ||
                productTransactionRow.ProductTransaction.Supplier.IsTrayAssembly )
            {
                return false;
            }

            if (await dbContext.ProductTransactionRowLinks.AnyAsync(x => x.ProductTransactionRow.Id == productTransactionRow.Id &&
                                                                         x.LinkType == LinkType.OutboundSubContractorLoadTransactionRow &&
                                                                         !x.IsDeleted))
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Builds one load row with the source row's positive main quantity on the subcontractor
        /// header, links it as OutboundSubContractorTransactionRow and saves.
        /// </summary>
        private static async Task _createSubContractorLoad(ProductTransactionRow returnProductTransactionRow, ErpDatabaseContainer dbContext)
        {
            // The type depends on whether the product's category is third party; 0 means the
            // matching setting is absent.
            var transactionTypeId = await _getSubContractorTransactionTypeId(returnProductTransactionRow.ProductId, dbContext);

            if (transactionTypeId.IsNullOrZero())
            {
                // Nothing has been added to the context at this point, so returning leaves the
                // database unchanged apart from any deletion done earlier.
                NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, "Missing SubContractor TransactionType", NotificationType.Error);

                return;
            }

            // SupplierId and the supplier's DepositId are read with .Value, so both must be set or
            // InvalidOperationException is thrown.
            var loadProductTransaction = await _getSubContractorProductTransaction(returnProductTransactionRow.ProductTransaction.SupplierId.Value, returnProductTransactionRow.ProductTransaction.Supplier.DepositId.Value, returnProductTransactionRow.ProductTransaction.DocumentDate, transactionTypeId, dbContext);
            var mainQuantity = returnProductTransactionRow.MainQuantity;
            var loadProductTransactionRow = await _getSubContractorProductTransactionRow(returnProductTransactionRow.ProductionOrderRowId.Value, returnProductTransactionRow.ProductId, mainQuantity, loadProductTransaction, dbContext);

            _linkSubContractorProductTransactionRow(returnProductTransactionRow, loadProductTransactionRow, LinkType.OutboundSubContractorTransactionRow, dbContext);

            // A header created by _getSubContractorProductTransaction carries this document
            // number; it is saved first so it has a database id, then SetDocumentNumber assigns
            // the real number from the transaction type.
            if (loadProductTransaction.DocumentNumber == "#######")
            {
                await dbContext.SaveChangesAsync();

                var tt = await dbContext.TransactionTypes.Where(x => x.Id == transactionTypeId).FirstAsync();
                DynaTransformationProductTransactionModel.SetDocumentNumber(loadProductTransaction, tt);
            }

            // Saves the row and link, and the new document number when one was set.
            await dbContext.SaveChangesAsync();
        }

        /// <summary>
        /// Creates and disposes its own context on the selected connection string, and always
        /// passes isMainQuantityChanged as false.
        /// </summary>
        public static async Task HandleCreateSubContractorUnload(int productTransactionRowId)
        {
            using var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
            await HandleCreateSubContractorUnload(productTransactionRowId, dbContext);
        }

        /// <summary>
        /// Includes the transaction type and supplier that _shouldCreateSubContractorUnload and the
        /// unload builders dereference.
        /// </summary>
        public static async Task HandleCreateSubContractorUnload(int productTransactionRowId, ErpDatabaseContainer dbContext, bool isMainQuantityChanged = false)
        {
            var productTransactionRow = await dbContext.ProductTransactionRows.Where(x => x.Id == productTransactionRowId).Include("ProductTransaction.TransactionType").Include("ProductTransaction.Supplier").FirstAsync();

            await HandleCreateSubContractorUnload(productTransactionRow, dbContext, isMainQuantityChanged);
        }

        public static async Task HandleCreateSubContractorUnload(ProductTransactionRow returnProductTransactionRow, ErpDatabaseContainer dbContext, bool isMainQuantityChanged = false)
        {
            // Removes earlier unload and waste rows only when the main quantity changed; with
            // unchanged quantity and existing links nothing is recreated.
            if (!await _deleteExistingSubcontractoLinkedRows(returnProductTransactionRow, dbContext, true, isMainQuantityChanged))
            {
                return;
            }
            
            if (!_shouldCreateSubContractorUnload(returnProductTransactionRow))
            {
                return;
            }

            // Available stock for the purchase order row, keeping only lines with a non-zero
            // output ratio because this call passes true.
            var items = await _getSubContractorStock(returnProductTransactionRow, dbContext, true);

            if (!items.Any())
            {
                return;
            }

            // Rows are created only when at least one stock line passed the filters.
            await _createSubContractorUnload(returnProductTransactionRow, dbContext, items);
        }

        /// <summary>
        /// Opens the waste dialog when waste after an inbound row is enabled in settings, the
        /// quantity changed (the default is true), the row meets the subcontractor preconditions
        /// and positive stock exists.
        /// </summary>
        public static async Task HandleSubContractorWaste(ProductTransactionRow returnProductTransactionRow, ErpDatabaseContainer dbContext, DynaWindow window, bool isMainQuantityChanged = true)
        {
            var canCreateWasteAfterInboundProductTransactionRow = AppSettings.GetValue<bool>("SubContractors.CanCreateWasteAfterInboundProductTransactionRow");

            if (!canCreateWasteAfterInboundProductTransactionRow)
            {
                return;
            }

            if (!isMainQuantityChanged)
            {
                return;
            }

            if (!_shouldCreateSubContractorUnload(returnProductTransactionRow))
            {
                return;
            }

            // False skips the output ratio filter, so lines with a zero or null ratio are still
            // offered for waste.
            var items = await _getSubContractorStock(returnProductTransactionRow, dbContext, false);

            if (!items.Any())
            {
                return;
            }

            // The first stock line becomes the dialog's header item, and its Items holds every
            // line, including itself.
            var item = items.First();

            // Null names and codes sort as empty strings, so they come first within each level:
            // production order, then product group, then product code.
            item.Items = items.OrderBy(x => x.QuantityProductionOrderFullName ?? "")
                              .ThenBy(x => x.QuantityProductGroupCode ?? "")
                              .ThenBy(x => x.QuantityProductCode ?? "")
                              .ToList();

            // Nullable Stock compared with 0 is false for null, so lines with no stock value are
            // dropped too.
            item.Items = item.Items.Where(x => x.Stock > 0)
                                    .ToList();

            OpenSubContractorWaste(returnProductTransactionRow, item, window, dbContext);
        }

        /// <summary>
        /// Hosts InboundProductTransactionRowSubContractorWaste in a non-maximisable centred child
        /// window shown as a dialog.
        /// </summary>
        public static void OpenSubContractorWaste(ProductTransactionRow returnProductTransactionRow, GetSubContractorPurchaseOrderRowStatusResult item, DynaWindow window, ErpDatabaseContainer dbContext)
        {
            var subContractorWaste = new InboundProductTransactionRowSubContractorWaste(item, returnProductTransactionRow);

            var subContractorWasteWindow = new Child(subContractorWaste)
            {
                ShowMaxRestoreButton = false,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
                WindowState = System.Windows.WindowState.Normal,
            };
            
            
            // Uses the given window as owner, or the application main window when none is passed;
            // the title joins waste and subcontractor labels with the purchase order name, its
            // date as dd/MM/yyyy, and the production order name.
            WindowsManager.OpenWindowDialog(subContractorWasteWindow, window ?? System.Windows.Application.Current.MainWindow as MetroWindow, 
                                            $@"{App.Resources.GetByKey(@"Entities.ProductTransactions.ProductTransactionWastes.Label", null)} - {App.Resources.GetByKey(@"ComboBoxes.DepositTypes.Items.SubcontractorWork", null)} : {item.PurchaseOrderFullName} ({item.PurchaseOrderDocumentDate.ToString("dd/MM/yyyy")}) - {App.Resources.GetByKey(@"ComboBoxes.ProductGroupTreatments.Items.ProductionOrder")} {item.ProductionOrderFullName}");
        }

        #region Helpers

        /// <summary>
        /// Returns true when there is nothing to delete or after deleting; returns false only when
        /// live links exist and isMainQuantityChanged is false, which callers read as "stop".
        /// </summary>
        private static async Task<bool> _deleteExistingSubcontractoLinkedRows(ProductTransactionRow productTransactionRow, ErpDatabaseContainer dbContext, bool isUnload, bool isMainQuantityChanged = false)
        {
            var types = new List<LinkType>();
            // Unload clears both inbound unload and inbound waste links, so a quantity change also
            // drops waste booked against the row; load clears only outbound links.
            if (isUnload)
            {
                types.Add(LinkType.InboundSubContractorTransactionRow);
                types.Add(LinkType.InboundSubContractorTransactionWasteRow);
            }
            else
            {
                types.Add(LinkType.OutboundSubContractorTransactionRow);
            }

            // Includes the linked row because it is soft-deleted below along with the link.
            var linkedUnserts = await dbContext.ProductTransactionRowLinks.Where(x => x.ProductTransactionRow.Id == productTransactionRow.Id && 
                                                                                      types.Contains(x.LinkType) && 
                                                                                      !x.IsDeleted)
                                                                           .Include("LinkedProductTransactionRow")
                                                                           .ToListAsync();

            if (linkedUnserts.Any())
            {
                if (!isMainQuantityChanged)
                {
                    return false;
                }

                foreach (var link in linkedUnserts)
                {
                    // Waste quantities hang off the linked row, not the link, so they are found by
                    // LinkedProductTransactionRowId and soft-deleted first.
                    var wasteQuantities = await dbContext.WasteQuantities.Where(x => x.ProductTransactionRowId == link.LinkedProductTransactionRowId &&
                                                                                     !x.IsDeleted)
                                                                         .ToListAsync();

                    foreach(var wasteQuantity in wasteQuantities)
                    {
                        wasteQuantity.IsDeleted = true;
                    }
                    
                    link.LinkedProductTransactionRow.IsDeleted = true;
                    link.IsDeleted = true;
                }

                // A single save covers all soft deletes; nothing is written when no links exist.
                await dbContext.SaveChangesAsync();
            }

            return true;
        }

        /// <summary>
        /// Same four preconditions as _shouldCreateSubContractorLoad, without the existing-link
        /// check; Supplier must be loaded or this throws.
        /// </summary>
        private static bool _shouldCreateSubContractorUnload(ProductTransactionRow productTransactionRow)
        {
            if (productTransactionRow.ProductTransaction.TransactionType.SubcontractorTreatmentId.IsNullOrZero() ||
                productTransactionRow.ProductionOrderRowId.IsNullOrZero() ||
                productTransactionRow.PurchaseOrderRowId.IsNullOrZero() ||
                productTransactionRow.ProductTransaction.Supplier.IsTrayAssembly)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Concatenates available stock and reserved stock into one list for the unload and waste
        /// paths.
        /// </summary>
        private static async Task<List<GetSubContractorPurchaseOrderRowStatusResult>> _getSubContractorStock(ProductTransactionRow returnProductTransactionRow, ErpDatabaseContainer dbContext, bool shouldCheckOutputRatio)
        {
            var items = new List<GetSubContractorPurchaseOrderRowStatusResult>();

            items.AddRange(await GetAvailableProductStock(returnProductTransactionRow, dbContext, shouldCheckOutputRatio));
            items.AddRange(await GetReservedProductStock(returnProductTransactionRow, dbContext));

            return items;
        }

        /// <summary>
        /// Splits stock lines by ToSendSource: lines with 1 or 2 each unload independently from the
        /// full returned quantity, while lines with 0 share it cumulatively; lines with any other
        /// value get no row.
        /// </summary>
        private static async Task _createSubContractorUnload(ProductTransactionRow returnProductTransactionRow, ErpDatabaseContainer dbContext, List<GetSubContractorPurchaseOrderRowStatusResult> items)
        {
            await _createSubContractorUnloadRow_MultipleParts(returnProductTransactionRow, dbContext, items.Where(x => x.ToSendSource == 1 || x.ToSendSource == 2).ToList());
            await _createSubContractorUnloadRow_CumulativeParts(returnProductTransactionRow, dbContext, items.Where(x => x.ToSendSource == 0).ToList());
        }

        /// <summary>
        /// Each line gets a negative row of item.GetUnloadQuantity(returned main quantity) on the
        /// header for its product's transaction type, linked as InboundSubContractorTransactionRow.
        /// </summary>
        private static async Task _createSubContractorUnloadRow_MultipleParts(ProductTransactionRow returnProductTransactionRow, ErpDatabaseContainer dbContext, List<GetSubContractorPurchaseOrderRowStatusResult> items)
        {
            foreach (var item in items)
            {
                var transactionTypeId = await _getSubContractorTransactionTypeId((int)item.QuantityProductId, dbContext);

                // Returns at once; rows added for earlier lines stay tracked in the context and
                // are written only by a later SaveChangesAsync.
                if (transactionTypeId.IsNullOrZero())
                {
                    NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, "Missing SubContractor TransactionType", NotificationType.Error);

                    return;
                }

                var unloadProductTransaction = await _getSubContractorProductTransaction(returnProductTransactionRow.ProductTransaction.SupplierId.Value, returnProductTransactionRow.ProductTransaction.Supplier.DepositId.Value, returnProductTransactionRow.ProductTransaction.DocumentDate, transactionTypeId, dbContext);

                var mainQuantity = item.GetUnloadQuantity(returnProductTransactionRow.MainQuantity);

                // The quantity is negated so the row takes stock out of the subcontractor deposit.
                var unloadProductTransactionRow = await _getSubContractorProductTransactionRow(item, -mainQuantity, unloadProductTransaction, dbContext);

                _linkSubContractorProductTransactionRow(returnProductTransactionRow, unloadProductTransactionRow, LinkType.InboundSubContractorTransactionRow, dbContext);

                // Saving inside the loop also makes a new header visible to the database query in
                // _getSubContractorProductTransaction, so a later line with the same type,
                // supplier, deposit and date reuses it instead of creating a second one.
                if (unloadProductTransaction.DocumentNumber == "#######")
                {
                    await dbContext.SaveChangesAsync();

                    var tt = await dbContext.TransactionTypes.Where(x => x.Id == transactionTypeId).FirstAsync();
                    DynaTransformationProductTransactionModel.SetDocumentNumber(unloadProductTransaction, tt);
                    await dbContext.SaveChangesAsync();
                }
            }

            await dbContext.SaveChangesAsync();
        }

        /// <summary>
        /// Spreads the returned quantity over the lines in list order: each line unloads what the
        /// remaining produced quantity needs, and the remainder drops by the produced equivalent of
        /// that unload.
        /// </summary>
        private static async Task _createSubContractorUnloadRow_CumulativeParts(ProductTransactionRow returnProductTransactionRow, ErpDatabaseContainer dbContext, List<GetSubContractorPurchaseOrderRowStatusResult> items)
        {
            var produced = returnProductTransactionRow.MainQuantity;

            foreach (var item in items)
            {
                // Once the remainder is 0 or less the rest of the lines get no row; pending
                // changes are saved before returning.
                if (produced <= 0)
                {
                    await dbContext.SaveChangesAsync();
                    return;
                }

                var transactionTypeId = await _getSubContractorTransactionTypeId((int)item.QuantityProductId, dbContext);

                if (transactionTypeId.IsNullOrZero())
                {
                    NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, "Missing SubContractor TransactionType", NotificationType.Error);
                    
                    return;
                }

                var unloadProductTransaction = await _getSubContractorProductTransaction(returnProductTransactionRow.ProductTransaction.SupplierId.Value, returnProductTransactionRow.ProductTransaction.Supplier.DepositId.Value, returnProductTransactionRow.ProductTransaction.DocumentDate, transactionTypeId, dbContext);

                var mainQuantity = item.GetUnloadQuantity(produced);

                // For example, with 100 returned, if the first line's unload converts back to 60
                // produced, the second line is asked for GetUnloadQuantity(40); if it converts
                // back to 40, the loop stops before a third line.
                produced = produced - item.GetProducedQuantity(mainQuantity);

                var unloadProductTransactionRow = await _getSubContractorProductTransactionRow(item, -mainQuantity, unloadProductTransaction, dbContext);

                _linkSubContractorProductTransactionRow(returnProductTransactionRow, unloadProductTransactionRow, LinkType.InboundSubContractorTransactionRow, dbContext);

                if (unloadProductTransaction.DocumentNumber == "#######")
                {
                    await dbContext.SaveChangesAsync();

                    var tt = await dbContext.TransactionTypes.Where(x => x.Id == transactionTypeId).FirstAsync();
                    DynaTransformationProductTransactionModel.SetDocumentNumber(unloadProductTransaction, tt);
                    await dbContext.SaveChangesAsync();
                }
            }

            await dbContext.SaveChangesAsync();
        }

        /// <summary>
        /// Books the waste chosen in the dialog: one negative row per wrapper, its waste quantities
        /// attached to that row, and a waste link to the return row when one is given.
        /// </summary>
        public static async Task CreateSubContractorWastes(ProductTransactionRow returnProductTransactionRow, ErpDatabaseContainer dbContext, List<SubContractorPurchaseOrderRowWasteItemWrapper> items)
        {
            // The supplier comes from the first wrapper and is used for every row, so an empty
            // list throws here; the supplier must have a deposit, read with .Value.
            var supplierId = items.First().Item.SupplierId;
            var supplierDepositCode = await dbContext.Suppliers.Where(x => x.Id == supplierId).Select(x => x.DepositId.Value).FirstAsync();

            foreach (var itemWrapper in items)
            {
                // Passing true selects the waste type, falling back to the ordinary subcontractor
                // type when the waste setting is 0.
                var transactionTypeId = await _getSubContractorTransactionTypeId((int)itemWrapper.Item.QuantityProductId, dbContext, true);

                if (transactionTypeId.IsNullOrZero())
                {
                    NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, "Missing SubContractor TransactionType", NotificationType.Error);

                    return;
                }

                // With no return row the header is dated today, so waste entered on its own lands
                // on that day's header.
                var unloadProductTransaction = await _getSubContractorProductTransaction(supplierId, supplierDepositCode, returnProductTransactionRow?.ProductTransaction?.DocumentDate ?? DateTime.Today, transactionTypeId, dbContext);

                var unloadProductTransactionRow = await _getSubContractorProductTransactionRow(itemWrapper.Item, -itemWrapper.Waste, unloadProductTransaction, dbContext);

                // Without a return row the waste row is created but not linked, so
                // _deleteExistingSubcontractoLinkedRows will never remove it.
                if (returnProductTransactionRow != null)
                {
                    _linkSubContractorProductTransactionRow(returnProductTransactionRow, unloadProductTransactionRow, LinkType.InboundSubContractorTransactionWasteRow, dbContext);
                }


                foreach (var wasteQuantity in itemWrapper.WasteQuantities)
                {
                    // Setting the navigation lets EF fill in the foreign key when the new row is
                    // saved.
                    wasteQuantity.ProductTransactionRow = unloadProductTransactionRow;
                    dbContext.WasteQuantities.Add(wasteQuantity);
                }

                if (unloadProductTransaction.DocumentNumber == "#######")
                {
                    await dbContext.SaveChangesAsync();

                    var tt = await dbContext.TransactionTypes.Where(x => x.Id == transactionTypeId).FirstAsync();
                    DynaTransformationProductTransactionModel.SetDocumentNumber(unloadProductTransaction, tt);
                }

                // Saving per wrapper makes a newly created header findable by the next wrapper
                // with the same type.
                await dbContext.SaveChangesAsync();
            }
        }

        public static async Task<List<GetSubContractorPurchaseOrderRowStatusResult>> GetAvailableProductStock(ProductTransactionRow returnProductTransactionRow, ErpDatabaseContainer dbContext, bool shouldCheckOutputRatio)
        {
            return await GetAvailableProductStock(returnProductTransactionRow.PurchaseOrderRowId.Value, dbContext, shouldCheckOutputRatio);
        }

        /// <summary>
        /// Calls the status query filtered only by purchase order row, then keeps lines with stock
        /// above 0 (null counts as 0) and, when asked, a non-zero output ratio (null counts as 0).
        /// </summary>
        public static async Task<List<GetSubContractorPurchaseOrderRowStatusResult>> GetAvailableProductStock(int purchaseOrderRowId, ErpDatabaseContainer dbContext, bool shouldCheckOutputRatio)
        {
            var results = await dbContext.GetSubContractorPurchaseOrderRowsStatusAsync(default, default, default, default, default, purchaseOrderRowId);

            return results.Where(x => (shouldCheckOutputRatio ? x.ToSendOutputRatio.GetValueOrDefault() != 0 : true) && x.Stock.GetValueOrDefault() > 0).ToList();
        }

        public static async Task<List<GetSubContractorPurchaseOrderRowStatusResult>> GetReservedProductStock(ProductTransactionRow returnProductTransactionRow, ErpDatabaseContainer dbContext)
        {
            return await GetReservedProductStock(returnProductTransactionRow.ProductTransaction.SupplierId.Value, returnProductTransactionRow.ProductionOrderRowId.Value, returnProductTransactionRow.ProductId, dbContext);
        }

        public static async Task<List<GetSubContractorPurchaseOrderRowStatusResult>> GetReservedProductStock(int supplierId, int productionOrderRowId, int returnProductId, ErpDatabaseContainer dbContext)
        {
            return new List<GetSubContractorPurchaseOrderRowStatusResult>();
        }
        #endregion

        #region DB

        /// <summary>
        /// Picks the type from the product's category: third party or not, waste or not; a product
        /// or category that is missing counts as not third party.
        /// </summary>
        private static async Task<int> _getSubContractorTransactionTypeId(int productId, ErpDatabaseContainer dbContext, bool isWaste = false)
        {
            var productCategory = await dbContext.Products.Where(x => x.Id == productId).Select(x => x.ProductCategory).FirstOrDefaultAsync();
            var isThirdParty = productCategory?.IsThirdParty ?? false;

            if (isWaste)
            {
                var value = isThirdParty ? SubContractorsThirdPartyWasteTransactionTypeId : SubContractorsWasteTransactionTypeId;

                if (!value.IsNullOrZero())
                {
                    return value;
                }
            }

            // Returns 0 when the matching setting is absent or unparsable; every caller checks for
            // that and reports an error.
            return isThirdParty ? SubContractorsThirdPartyTransactionTypeId : SubContractorsTransactionTypeId;
        }

        /// <summary>
        /// Reuses a non-deleted header with the same type, supplier, deposit, exact document date
        /// and the PrintedStateId state; otherwise adds a new one to the context without saving it.
        /// </summary>
        private static async Task<ProductTransaction> _getSubContractorProductTransaction(int supplierId, int depositId, DateTime documentDate, int transactionTypeId, ErpDatabaseContainer dbContext)
        {
            var pendingStatusId = DynaOutboundProductTransactionModel.PrintedStateId;
            // The query runs against the database, so a header only added to the context is not
            // found until a save has written it.
            var productTransaction = await dbContext.ProductTransactions.Where(x => x.TransactionTypeId == transactionTypeId &&
                                                                                    x.SupplierId == supplierId &&
                                                                                    x.DepositId == depositId &&
                                                                                    x.DocumentDate == documentDate &&
                                                                                    x.StateId == pendingStatusId &&
                                                                                    !x.IsDeleted)
                                                                        .FirstOrDefaultAsync();

            if (productTransaction != null)
            {
                return productTransaction;
            }

            productTransaction = new ProductTransaction
            {
                TransactionTypeId = transactionTypeId,
                DocumentNumber = "#######",
                DocumentDate = documentDate,
                StateId = pendingStatusId,
                DepositId = depositId,
                SupplierId = supplierId
            };

            dbContext.ProductTransactions.Add(productTransaction);

            return productTransaction;
        }

        private static async Task<ProductTransactionRow> _getSubContractorProductTransactionRow(GetSubContractorPurchaseOrderRowStatusResult item, decimal mainQuantity, ProductTransaction productTransaction, ErpDatabaseContainer dbContext)
        {
            var productTransactionRow = await _getSubContractorProductTransactionRow(item.QuantityProductionOrderRowId.Value, item.QuantityProductId.Value, mainQuantity, productTransaction, dbContext);

            return productTransactionRow;
        }

        /// <summary>
        /// Adds a new row copying the product's descriptions, dimensions, units, grammage and
        /// category, with the given signed main quantity.
        /// </summary>
        private static async Task<ProductTransactionRow> _getSubContractorProductTransactionRow(int productionOrderRowId, int productId, decimal mainQuantity, ProductTransaction productTransaction, ErpDatabaseContainer dbContext)
        {
            // ProductGroup is included because its DecimalsNumber sets the rounding of the
            // alternative quantity.
            var product = await dbContext.Products.Where(x => x.Id == productId).Include("ProductGroup").FirstAsync();

            var productTransactionRow = new ProductTransactionRow();

            productTransactionRow.ProductTransaction = productTransaction;
            // Next row number among the header's non-deleted rows: with rows 1, 2 and 3 where 2 is
            // deleted, the maximum is 3 and the new row gets 4; a header with no rows gives 0 + 1
            // = 1.
            productTransactionRow.RowNumber = productTransaction.ProductTransactionRows.Where(x => !x.IsDeleted).Select(x => x.RowNumber).DefaultIfEmpty(0).Max() + 1;
            productTransactionRow.ProductionOrderRowId = productionOrderRowId;
            productTransactionRow.ProductId = productId;
            productTransactionRow.Description1 = product.Description1;
            productTransactionRow.Description2 = product.Description2;
            productTransactionRow.Description3 = product.Description3;
            productTransactionRow.Dimension1 = product.Dimension1 ?? 0;
            productTransactionRow.Dimension2 = product.Dimension2 ?? 0;
            productTransactionRow.Dimension3 = product.Dimension3 ?? 0;
            productTransactionRow.MainQuantity = mainQuantity;
            productTransactionRow.MainMeasureUnitId = product.MainMeasureUnitId;

            // The converted quantity keeps the sign of mainQuantity, so unload and waste rows get
            // negative alternative quantities as well.
            MeasureUnitsHelpers.TryConvert(productId, product.MainMeasureUnitId, product.AlternativeMeasureUnitId, product.Dimension1 ?? 0M, product.Dimension2 ?? 0M, product.Grammage ?? 0, mainQuantity, out decimal alternativeQuantity);

            // For example, 12.3456 with a group set to 2 decimals is stored as 12.35.
            productTransactionRow.AlternativeQuantity = Math.Round(alternativeQuantity, product.ProductGroup.DecimalsNumber);
            productTransactionRow.AlternativeMeasureUnitId = product.AlternativeMeasureUnitId;
            productTransactionRow.Grammage = product.Grammage;
            productTransactionRow.ProductCategoryId = product.ProductCategoryId;

            dbContext.ProductTransactionRows.Add(productTransactionRow);

            return productTransactionRow;
        }

        /// <summary>
        /// Links through navigation properties rather than ids, so it works while both rows are
        /// still unsaved; the link is written with the next SaveChangesAsync.
        /// </summary>
        private static void _linkSubContractorProductTransactionRow(ProductTransactionRow productTransactionRow, ProductTransactionRow linekdProductTransactionRow, LinkType linkType, ErpDatabaseContainer dbContext)
        {
            var productTransactionRowLink = new ProductTransactionRowLink
            {
                ProductTransactionRow = productTransactionRow,
                LinkedProductTransactionRow = linekdProductTransactionRow,
                LinkType = linkType
            };

            dbContext.ProductTransactionRowLinks.Add(productTransactionRowLink);
        }


        #endregion
    }
}
