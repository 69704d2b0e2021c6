/*
 * Handles open and read-only checks, plain entity loading, document-number allocation,
 * later-movement warnings, deletion of a paired document, DDT copy generation and trip cost
 * updates for outbound product transactions. Most methods open their own ErpDatabaseContainer on
 * the selected connection string, while the document-number helpers share the caller's context and
 * the CounterModel passed in. They also share the instance's Entity, whose DocumentNumber and
 * DocumentNumberCounterId they read and set. A DocumentNumber of "#######" is what the
 * later-movement warning looks for and what the previous-number walk leaves behind.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using ERP.Core.Components.ProductsValues;
using ERP.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.EntityClient;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Threading;
using System.Windows;
using MongoDB.Driver;
using MongoDB.Bson;

namespace ERP.Core.Models
{
    public partial class DynaOutboundProductTransactionModel : BaseModel<ProductTransaction, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Returns false only when the current user already holds the lock. Every other lock state
        /// returns true, with isView and Reasons filled by IsViewOnly.
        /// </summary>
        public static bool CanOpen(int id, out bool isView, out List<string> Reasons)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                isView = false;
                Reasons = new List<string>();

                // The open is refused only when the current user already holds the lock, with the
                // "blocked by me" reason; every other lock state goes on to the read-only checks.
                if (ProductTransactionHelpers.IsLocked(id, dbContext, out string currentUser) == Domain.Helpers.LockHelpers.LockStates.LockedByCurrentUser)
                {
                    Reasons.Add(App.Resources.GetByKey($"AlertNotification.ViewReasons.{ProductTransactionHelpers.ViewReasons.DocumentBlockedByMe}").ToString());
                    return false;
                }

                // IsViewOnly replaces Reasons with its own list, so the list created above is
                // never returned on this path.
                isView = IsViewOnly(id, dbContext, out Reasons);

                return true;
            }
        }

        /// <summary>
        /// Returns true when at least one read-only reason applies. Each reason is a localized
        /// message added to Reasons. The result is false with no reasons when the transaction is
        /// missing or soft-deleted.
        /// </summary>
        public static bool IsViewOnly(int id, ErpDatabaseContainer dbContext, out List<string> Reasons)
        {
            ProductTransaction productTransaction = dbContext.ProductTransactions.Where(x => !x.IsDeleted && x.Id == id).FirstOrDefault();
            Reasons = new List<string>();

            if (productTransaction != null)
            {
                int viewReasonId = dbContext.Tables.Where(x => x.EntityName == typeof(ProductTransaction).Name).First().Id;

                bool viewIfStateIdSentForAccounting = false;
                // The setting decides whether the SentForAccounting state also blocks editing.
                // WaitingForAccounting and Accounted block editing under either setting. For
                // example, a transaction in the Accounted state always gets the StateBlocked
                // reason.
                if (AppSettings.GetValue<bool>("ManufacturingInformations.IsStateIdSentForAccountingViewOnly"))
                {
                    viewIfStateIdSentForAccounting = productTransaction.StateId == SentForAccountingStateId || productTransaction.StateId == WaitingForAccountingStateId || productTransaction.StateId == AccountedStateId;
                }
                else
                {
                    viewIfStateIdSentForAccounting = productTransaction.StateId == WaitingForAccountingStateId || productTransaction.StateId == AccountedStateId;
                }

                if (viewIfStateIdSentForAccounting)
                {
                    // The message is formatted with the localized name of the state's
                    // ComboBoxItem, found by its NameResourceKey.
                    Reasons.Add(string.Format(App.Resources.GetByKey($"AlertNotification.ViewReasons.{ProductTransactionHelpers.ViewReasons.StateBlocked}").ToString(),
                        App.Resources.GetByKey(dbContext.ComboBoxItems.Where(x => x.Id == productTransaction.StateId && !x.IsDeleted).Select(x => x.NameResourceKey).FirstOrDefault())));
                }

                if (ProductsValues.IsDateBlocked(productTransaction.DocumentDate))
                {
                    Reasons.Add(App.Resources.GetByKey($"AlertNotification.ViewReasons.{ProductTransactionHelpers.ViewReasons.DateBlocked}").ToString());
                }

                // Only the Locked state (held by another user) adds a reason here, and that user's
                // name is placed into the message. LockedByCurrentUser is dealt with earlier, in
                // CanOpen.
                if (ProductTransactionHelpers.IsLocked(id, dbContext, out string currentUser) == Domain.Helpers.LockHelpers.LockStates.Locked)
                {
                    Reasons.Add(string.Format(App.Resources.GetByKey($"AlertNotification.ViewReasons.{ProductTransactionHelpers.ViewReasons.DocumentBlocked}"), currentUser));
                }

                return Reasons.Any();
            }

            return false;
        }

        /// <summary>
        /// Convenience overload that opens its own context and discards the reasons.
        /// </summary>
        public static bool IsViewOnly(int id)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return IsViewOnly(id, dbContext, out List<string> Reasons);
            }
        }

        public override IEnumerable<ProductTransaction> GetEntities(Expression<Func<ProductTransaction, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProductTransaction> query = dbContext.ProductTransactions;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList runs the query before the context is disposed. AsNoTracking returns
                // detached entities that later edits won't track in this context.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override ProductTransaction GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProductTransaction> query = dbContext.ProductTransactions;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // Returns null when no row has this id.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Runs only when the previous-document-number setting is on. It looks for other
        /// non-deleted outbound transactions in the same year that use this user's counter. Only if
        /// there is at least one does it start the backward walk at index 0, and the walk's result
        /// is ignored.
        /// </summary>
        private void _isPreviousDocumentNumberAvailable()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                if (AppSettings.GetValue<bool>("ManufacturingInformations.ShouldUsePreviousDocumentNumbers"))
                {
                    // The counter copy and the counter model are both disposed when this block
                    // ends, so nothing may keep them afterwards.
                    using (var counterCopy = CountersViewModel.GetCounter(Table.Id, SessionHandler.GetUser(), dbContext))
                    using (var counterModel = GetCounterModel(counterCopy, dbContext))
                    {
                        int? counterId = counterModel?.Entity?.Id;

                        var productTransactions = dbContext.ProductTransactions.Where(x => x.Id != Entity.Id && x.DocumentNumberCounterId == counterId
                           && !x.IsDeleted
                           && x.DocumentDate.Year == Entity.DocumentDate.Year
                           && x.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId);

                        if (productTransactions.Any())
                        {
                            _isPreviousDocumentNumberAvailable(counterModel, dbContext, 0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks the counter for its next code and checks it against other non-deleted outbound
        /// transactions in the same document year. A free code is stored on Entity together with
        /// the counter id. A taken code makes the method call itself, which requests another code
        /// from the counter. The search goes on until a free code is found.
        /// </summary>
        private void _isDocumentNumberAlreadyUsed(CounterModel counterModel, ErpDatabaseContainer dbContext)
        {
            string documentNumber = counterModel.GetNextAvailableCodeAndId(out int counterId, baseEntity: Entity);

            bool alreadyUsed = dbContext.ProductTransactions.Any(x => x.Id != Entity.Id && !x.IsDeleted
                                && x.DocumentNumber == documentNumber
                                && x.DocumentDate.Year == Entity.DocumentDate.Year
                                && x.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId);

            if (!alreadyUsed)
            {
                Entity.DocumentNumber = documentNumber;
                Entity.DocumentNumberCounterId = counterId;
            }
            else
            {
                _isDocumentNumberAlreadyUsed(counterModel, dbContext);
            }
        }

        /// <summary>
        /// Walks back through previous counter codes, at most 11 levels deep (index 0 through 10).
        /// At each level the previous code is tried on Entity and Validate() is called. When it
        /// validates, the counter's NextAvailableNumber is lowered by one and the next level is
        /// tried.
        /// </summary>
        private bool _isPreviousDocumentNumberAvailable(CounterModel counterModel, ErpDatabaseContainer dbContext, int index)
        {
            if (index > 10)
            {
                return false;
            }

            Entity.DocumentNumber = counterModel.GetPreviousCode(baseEntity: Entity);
            if (Validate())
            {
                Entity.DocumentNumber = "#######";
                counterModel.Entity.NextAvailableNumber -= 1;

                // SaveChanges runs on the shared context only at the level whose deeper call
                // returned false. The result is true only if exactly one row was written. For
                // example, if validation passes at index 0 and fails at index 1, level 1 returns
                // false, and level 0 saves with the counter lowered once.
                if (!_isPreviousDocumentNumberAvailable(counterModel, dbContext, index + 1))
                {
                    var res = dbContext.SaveChanges();
                    if (res == 1)
                    {
                        return true;
                    }
                    return false;
                }
            }
            // Every path that gets here leaves DocumentNumber as "#######".
            Entity.DocumentNumber = "#######";
            return false;
        }

        /// <summary>
        /// Retorna verdadeiro se encontrou outros documentos com data maior e que o número do
        /// documento é de uma série automática.
        /// </summary>
        /// <returns></returns>
        public async Task<bool> FoundLaterMovementsWithSameNumberCounterWarning()
        {
            bool? result = false;

            // The check runs only when the warning setting is on and the number is still
            // "#######". Otherwise the result is false.
            if (AppSettings.GetValue<bool>("DepositInformations.OutboundWarningIfLaterMovementsWithSameNumberCounter")
                && Entity.DocumentNumber == "#######")
            {
                bool? res = await _foundLaterMovementsWithSameNumberCounter();

                result = res;
            }

            return result ?? false;
        }

        /// <summary>
        /// Looks for non-deleted outbound transactions in the same year that have a strictly later
        /// DocumentDate and the same non-null counter as the current user's counter for Table.Id.
        /// </summary>
        private async Task<bool> _foundLaterMovementsWithSameNumberCounter()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                int counterId = Table.Id;
                var userId = SessionHandler.GetUser();
                CounterModel counterCopy = CountersViewModel.GetCounter(counterId, userId, dbContext);
                CounterModel counterModel = GetCounterModel(counterCopy, dbContext);

                IQueryable<ProductTransaction> query = dbContext.ProductTransactions.Where(x => !x.IsDeleted
                    && x.Id != Entity.Id
                    && x.DocumentDate.Year == Entity.DocumentDate.Year
                    && x.DocumentDate > Entity.DocumentDate
                    && x.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId
                    && x.DocumentNumberCounterId != null
                    && x.DocumentNumberCounterId == counterModel.Entity.Id);

                return await query.AnyAsync();
            }
        }

        /// <summary>
        /// Physically deletes the paired document. Its number is this one's with the first
        /// character replaced by "*", so "A123" pairs with "*123". Before deleting, the pair's
        /// pallet quantities are added back onto this document's pallets.
        /// </summary>
        private void DeleteDecker(ProductTransaction productTransaction, ErpDatabaseContainer dbContext)
        {
            int divisionValue = 100;
            // Soft delete is turned off so that the Remove calls below delete rows. It is turned
            // back on only after the final SaveChanges.
            dbContext.ShouldSoftDelete = false;

            ProductTransaction decker = dbContext.ProductTransactions.Include("ProductTransactionRows.Delivery.SalesOrderRow")
                .Include("ProductTransactionRows.ProductTransactionRowPallets.Pallet")
                .Where(x => x.DocumentNumber == "*" + productTransaction.DocumentNumber.Remove(0, 1)).FirstOrDefault();

            var productTransactionRowPallets = decker.ProductTransactionRows.SelectMany(x => x.ProductTransactionRowPallets).ToList();

            foreach (var row in productTransaction.ProductTransactionRows.ToList())
            {
                foreach (var productTransactionRowPallet in row.ProductTransactionRowPallets.ToList())
                {
                    // The paired pallet's SSCC follows the same first-character rule. When no
                    // paired pallet matches, FirstOrDefault adds 0.
                    string lorvoTecscc = "*" + productTransactionRowPallet.Pallet.Sscc.Remove(0, 1);

                    productTransactionRowPallet.Pallet.Quantity += productTransactionRowPallets.Where(x => x.Pallet.Sscc == lorvoTecscc).Select(x => x.Pallet.Quantity).FirstOrDefault();
                    productTransactionRowPallet.Quantity = productTransactionRowPallet.Pallet.Quantity;
                    // Another non-deleted link row for the same pallet is set to the pallet's new
                    // total.
                    var productTransactionRowPalletFromCommerce = dbContext.ProductTransactionRowPallets.Include("Pallet")
                        .Where(x => x.PalletId == productTransactionRowPallet.PalletId && !x.IsDeleted).FirstOrDefault();

                    productTransactionRowPalletFromCommerce.Quantity = productTransactionRowPalletFromCommerce.Pallet.Quantity;
                }
            }

            foreach (var row in decker.ProductTransactionRows.ToList())
            {
                foreach (var productTransactionRowPallet in row.ProductTransactionRowPallets.ToList())
                {
                    // For a sales-order row whose Division equals divisionValue, only the link is
                    // removed and the pallet is detached from the outbound row. In every other
                    // case, the pallet, its link and its inbound link row (matched through
                    // InboundProductTransactionRowId) are all deleted.
                    if (row.Delivery?.SalesOrderRow?.Division == divisionValue)
                    {
                        productTransactionRowPallet.Pallet.OutboundProductTransactionRowId = null;
                        dbContext.ProductTransactionRowPallets.Remove(productTransactionRowPallet);
                        dbContext.SaveChanges();
                    }
                    else
                    {
                        var productTransactionRowPalletFromCommerce = dbContext.ProductTransactionRowPallets.Include("Pallet")
                            .Where(x => x.PalletId == productTransactionRowPallet.PalletId && x.ProductTransactionRowId == productTransactionRowPallet.Pallet.InboundProductTransactionRowId && !x.IsDeleted).FirstOrDefault();

                        dbContext.Pallets.Remove(productTransactionRowPallet.Pallet);
                        dbContext.ProductTransactionRowPallets.Remove(productTransactionRowPallet);
                        dbContext.ProductTransactionRowPallets.Remove(productTransactionRowPalletFromCommerce);

                        dbContext.SaveChanges();
                    }
                }
                // Rows are removed after their pallet links, and the document itself is removed
                // last.
                dbContext.ProductTransactionRows.Remove(row);
            }

            dbContext.ProductTransactions.Remove(decker);
            dbContext.SaveChanges();
            dbContext.ShouldSoftDelete = true;
        }

        /// <summary>
        /// Gera um documento ddt tipo cópia de outro.
        /// </summary>
        /// <param name="copyFor">Array de string com as mensagem a escrever em cada cópia.</param>
        /// <param name="copiesNumber">Número de ddts possíveis de emitir para este artigo.</param>
        /// <param name="dbContext">Base de dados atual.</param>
        public IEnumerable<DynaOutboundProductTransactionModel> MakeDdtCopiesFor(List<string> copyFor, int copiesNumber, ErpDatabaseContainer dbContext)
        {
            // A copy count of zero shows a snackbar notice and is then treated as one copy.
            if (copiesNumber == 0)
            {
                MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey($"OutboundProductTransactions.OutboundProductTransactionAdd.NoPrintableCopies.Label"));
                copiesNumber = 1;
            }

            // Pads copyFor with empty labels until there is one label per copy. For example, ["a"]
            // with 3 copies becomes ["a", "", ""]. This padding changes the caller's list, while
            // the truncation below builds a new list.
            while (copiesNumber > copyFor.Count)
            {
                copyFor.Add(string.Empty);
            }

            if (copyFor.Count > copiesNumber)
            {
                copyFor = copyFor.Take(copiesNumber).ToList();
            }

            // The models are built lazily. Each enumeration of the result loads a new model per
            // label from Entity.Id, with the label in upper case.
            return copyFor.Select(copy => new DynaOutboundProductTransactionModel(Entity.Id, dbContext, DefaultIncludes)
            {
                DdtCopy = copy.ToUpperInvariant()
            });
        }

        /// <summary>
        /// Does nothing when the entity has no trip (TripId null or zero). First throws if the trip
        /// is missing or soft-deleted.
        /// </summary>
        private void UpdateTripTransportCost()
        {
            if (!Entity.TripId.IsNullOrZero())
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    Trip trip = dbContext.Trips.Where(x => x.Id == Entity.TripId && !x.IsDeleted).First();
                    bool canSetTripCostFromOutbound = AppSettings.GetValue<bool>("ManufacturingInformations.CanSetTripCostFromOutbound");
                    // The outbound's transport cost is copied to the trip only when the setting
                    // allows it and the cost is non-null and non-zero. SaveChanges is called in
                    // either case.
                    if (canSetTripCostFromOutbound && !TransportCost.IsNullOrZero())
                    {
                        trip.TransportCost = TransportCost.Value;
                    }
                    dbContext.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Works the same way as UpdateTripTransportCost, but copies TransportExtraCost into the
        /// trip's ExtraCost.
        /// </summary>
        private void UpdateTripExtraCost()
        {
            if (!Entity.TripId.IsNullOrZero())
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    Trip trip = dbContext.Trips.Where(x => x.Id == Entity.TripId && !x.IsDeleted).First();
                    bool canSetTripCostFromOutbound = AppSettings.GetValue<bool>("ManufacturingInformations.CanSetTripCostFromOutbound");
                    if (canSetTripCostFromOutbound && !TransportExtraCost.IsNullOrZero())
                    {
                        trip.ExtraCost = TransportExtraCost.Value;
                    }
                    dbContext.SaveChanges();
                }
            }
        }
    }
}
