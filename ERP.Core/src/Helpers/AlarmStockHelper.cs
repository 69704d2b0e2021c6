/*
 * Runs alarm stock checks for saved or deleted stock movement rows and trip rows. The Create and
 * Notify entry points reduce their input to product ids in a deposit. _getProductsUnderAlarmStock
 * then keeps only the products whose available stock is below their alarm level. Creation adds a
 * requirement for each such product that is not already covered, and notification raises one
 * warning listing their codes. The Delete entry points collect each row's product and deposit and
 * soft-delete the requirements that _linkedRequirements finds, asking the user first when any of
 * them is accepted or on a purchase order. Creation and deletion save on the context they are
 * given, which also commits any other change pending on it.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers;
using ERP.Domain.Windows;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.Helpers
{
    /// <summary>
    /// Alarm stock checks run after a movement or a trip is saved or deleted: a product whose stock
    /// in a deposit (with what is still to come from purchase orders) falls under its alarm stock
    /// gets a purchase requirement for its reorder quantity, or a notification. The alarm stock of
    /// a product in a deposit is its ProductDepositAlarmStock, else the product's AlarmStock.
    /// Requirements "linked" to a movement row or trip row are the live requirements of its
    /// product in its deposit that belong to no production order row.
    /// </summary>
    public static class AlarmStockHelper
    {
        public static bool ShouldSendAlarmStockNotification => _getFlag("DepositInformations.ShouldSendAlarmStockNotification");

        public static bool ShouldReorderWhenUnderAlarmStockAfterTripOrTransactionSave => _getFlag("DepositInformations.ShouldReorderWhenUnderAlarmStockAfterTripOrTransactionSave");

        /// <summary>
        /// Returns false unless the setting parses as a boolean true. bool.TryParse ignores case,
        /// so "True" and "true" both enable the flag, while a missing value or "yes" leaves it off.
        /// The setting is read again on every access to the two flags above.
        /// </summary>
        private static bool _getFlag(string path) => bool.TryParse(AppSettings.GetValue(path), out bool value) && value;

        #region Create

        /// <summary>
        /// Checks all rows in the one given deposit, and repeated products are collapsed later by
        /// Distinct. The save runs on the caller's context, so its other pending changes are
        /// committed together with the requirements.
        /// </summary>
        public static async Task CheckAndCreateProductionRequirement(List<ProductTransactionRow> rows, ErpDatabaseContainer dbContext, int depositId)
        {
            await _createRequirements(rows.Select(x => x.ProductId).ToList(), depositId, dbContext);
        }

        /// <summary>
        /// By the saved entity: a "Trip" (each row in its own deposit, unless depositId is given)
        /// or a ProductTransactionRow (in its document's deposit, unless depositId is given).
        /// </summary>
        public static async Task CheckAndCreateProductionRequirement(int id, string entityName, int depositId = 0)
        {
            // Opens its own context, which is disposed once every deposit group is done. Each
            // group is saved by _createRequirements before the next group starts.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                foreach (var productsInDeposit in _getProductsPerDeposit(id, entityName, depositId, dbContext))
                {
                    await _createRequirements(productsInDeposit.Value, productsInDeposit.Key, dbContext);
                }
            }
        }

        private static async Task _createRequirements(List<int> productIds, int depositId, ErpDatabaseContainer dbContext)
        {
            // The status id given to new requirements comes from settings and is read once per
            // call.
            var requestMadeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade");
            foreach (var product in await _getProductsUnderAlarmStock(productIds, depositId, dbContext))
            {
                // A product that already has a live requirement in this deposit is not asked for twice.
                if (_linkedRequirements(dbContext, product.Id, depositId).Any())
                    continue;

                // Example: with SupplingDays 3 and ReOrderQuantity 50, delivery is due three days
                // from today, and the requested, main and invoice quantities are all 50 in the
                // main unit. A null SupplingDays makes delivery due today, and a null
                // ReOrderQuantity gives 0. The supplier is the one on the first non-deleted
                // supplier reference, or none if there is no such reference.
                var requirement = new Requirement
                {
                    ProductId = product.Id,
                    DepositId = depositId,
                    DeliveryDate = DateTime.Today.AddDays(decimal.ToDouble(product.SupplingDays ?? 0)),
                    StatusId = requestMadeId,
                    RequestedQuantity = product.ReOrderQuantity ?? 0,
                    MainQuantity = product.ReOrderQuantity ?? 0,
                    MainMeasureUnitId = product.MainMeasureUnitId,
                    AlternativeMeasureUnitId = product.AlternativeMeasureUnitId,
                    InvoiceMeasureUnitId = product.MainMeasureUnitId,
                    InvoiceQuantity = product.ReOrderQuantity ?? 0,
                    ApplicantUserId = SessionHandler.CurrentSession.UserId,
                    SupplierId = product.ProductSupplierReferences.FirstOrDefault(x => !x.IsDeleted)?.SupplierId,
                };
                // AlternativeQuantity is set only when the conversion from the main unit to the
                // alternative unit succeeds; otherwise it keeps its default.
                if (MeasureUnitsHelpers.TryConvert(product.Id, product.MainMeasureUnitId, product.AlternativeMeasureUnitId, product.Dimension1 ?? 0, product.Dimension2 ?? 0, product.Grammage ?? 0, requirement.MainQuantity, out decimal alternativeQuantity))
                    requirement.AlternativeQuantity = alternativeQuantity;
                dbContext.Requirements.Add(requirement);
            }
            // Called even when no requirement was added, in which case only changes already
            // pending on the context are saved.
            dbContext.SaveChanges();
        }

        #endregion

        #region Notify

        /// <summary>
        /// Checks every non-deleted row of the movement. The warning is titled with the transaction
        /// type's description, and a null type gives an empty title.
        /// </summary>
        public static async Task CheckAndSendAlarmStockNotification(int productTransactionId, TransactionType transactionType, ErpDatabaseContainer dbContext, int depositId)
        {
            var productIds = dbContext.ProductTransactionRows.Where(x => x.ProductTransactionId == productTransactionId && !x.IsDeleted).Select(x => x.ProductId).ToList();
            await _notify(productIds, depositId, dbContext, transactionType?.Description);
        }

        /// <summary>
        /// Looks up the single row without filtering out deleted rows, and sends the warning with
        /// no title.
        /// </summary>
        public static async Task CheckAndSendAlarmStockNotification(int productTransactionRowId, ErpDatabaseContainer dbContext, int depositId)
        {
            var productIds = dbContext.ProductTransactionRows.Where(x => x.Id == productTransactionRowId).Select(x => x.ProductId).ToList();
            await _notify(productIds, depositId, dbContext, string.Empty);
        }

        private static async Task _notify(List<int> productIds, int depositId, ErpDatabaseContainer dbContext, string title)
        {
            // An empty result sends nothing.
            var products = await _getProductsUnderAlarmStock(productIds, depositId, dbContext);
            if (!products.Any())
                return;
            // Example: products with codes A1 and B2 under their alarm stock give the resource
            // text, followed by A1 and B2, each on its own line.
            var message = Properties.Resources.AlarmStockHelper_ProductsAreBelowStockLimits_Text + Environment.NewLine + string.Join(Environment.NewLine, products.Select(x => x.Code));
            NotificationAlertManager.Send(title ?? string.Empty, message, NotificationType.Warning);
        }

        #endregion

        #region Delete

        public static Task<bool> CheckAndDeleteRequirements(ErpDatabaseContainer dbContext, ProductTransactionRow row, Window window)
        {
            // The deposit is the deposit of the row's movement. When ProductTransaction is not
            // loaded, deposit id 0 is used.
            return _checkAndDelete(dbContext, new[] { (row.ProductId, row.ProductTransaction?.DepositId ?? 0) }, window);
        }

        public static Task<bool> CheckAndDeleteRequirements(ErpDatabaseContainer dbContext, TripRow row, Window window)
        {
            // A row without a product is checked as product id 0.
            return _checkAndDelete(dbContext, new[] { (row.ProductId ?? 0, row.DepositId) }, window);
        }

        public static Task<bool> CheckAndDeleteMultipleRequirements(ErpDatabaseContainer dbContext, List<ProductTransactionRow> rows, Window window)
        {
            return _checkAndDelete(dbContext, rows.Select(x => (x.ProductId, x.ProductTransaction?.DepositId ?? 0)).ToList(), window);
        }

        public static Task<bool> CheckAndDeleteMultipleRequirements(ErpDatabaseContainer dbContext, List<TripRow> rows, Window window)
        {
            return _checkAndDelete(dbContext, rows.Select(x => (x.ProductId ?? 0, x.DepositId)).ToList(), window);
        }

        /// <summary>
        /// Deletes the requirements linked to the rows. When some are already approved or in a
        /// purchase order, the user is asked first; false means the deletion was refused and the
        /// caller keeps its rows.
        /// </summary>
        private static async Task<bool> _checkAndDelete(ErpDatabaseContainer dbContext, IEnumerable<(int ProductId, int DepositId)> rows, Window window)
        {
            // Distinct drops repeated product and deposit pairs, so a requirement is not collected
            // twice; each query is run at once. Example: three rows for product 5 in deposit 1
            // lead to a single query.
            var requirements = rows.Distinct().SelectMany(x => _linkedRequirements(dbContext, x.ProductId, x.DepositId).ToList()).ToList();
            if (!requirements.Any())
                return true;

            var acceptedId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:AcceptedRequest");
            // The user is asked only when at least one requirement is accepted or already tied to
            // a purchase order row. Otherwise every requirement is deleted without a prompt.
            if (requirements.Any(x => x.StatusId == acceptedId || x.PurchaseOrderRowId != null))
            {
                var settings = new MetroDialogSettings
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                };
                // The dialog opens on the given window when it is a MetroWindow, and otherwise on
                // BaseWindow.CurrentWindow.
                var answer = await DialogManager.ShowMessageAsync(window as MetroWindow ?? BaseWindow.CurrentWindow, string.Empty,
                    Properties.Resources.AlarmStockHelper_LinkedApprovedRequirementsFoundShouldContinueDelete_Text, MessageDialogStyle.AffirmativeAndNegative, settings);
                // Any answer other than Affirmative keeps every requirement, saves nothing and
                // returns false.
                if (answer != MessageDialogResult.Affirmative)
                    return false;
            }

            // Requirements are soft-deleted by flag, then saved on the caller's context together
            // with its other pending changes.
            requirements.ForEach(x => x.IsDeleted = true);
            dbContext.SaveChanges();
            return true;
        }

        #endregion

        /// <summary>
        /// A requirement counts as live when it is not deleted, is tied to no production order row,
        /// and has neither the closed-by-order nor the rejected status; both status ids come from
        /// settings. The query is not run here, so callers can apply Any or ToList to it.
        /// </summary>
        private static IQueryable<Requirement> _linkedRequirements(ErpDatabaseContainer dbContext, int productId, int depositId)
        {
            var closedByOrderId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:ClosedByOrder");
            var rejectedId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RejectedRequest");
            return dbContext.Requirements.Where(x => !x.IsDeleted && x.ProductId == productId && x.DepositId == depositId
                && x.ProductionOrderRowId == null && x.StatusId != closedByOrderId && x.StatusId != rejectedId);
        }

        /// <summary>
        /// Deleted rows and rows without a product are left out. Example: a trip whose rows hold
        /// product 5 in deposit 1 twice and product 7 in deposit 2 gives {1: [5], 2: [7]} when
        /// depositId is 0, and {3: [5, 7]} when depositId is 3.
        /// </summary>
        private static Dictionary<int, List<int>> _getProductsPerDeposit(int id, string entityName, int depositId, ErpDatabaseContainer dbContext)
        {
            if (entityName == "Trip")
            {
                return dbContext.TripRows.Where(x => x.TripId == id && !x.IsDeleted && x.ProductId != null).ToList()
                    .GroupBy(x => depositId != 0 ? depositId : x.DepositId)
                    .ToDictionary(x => x.Key, x => x.Select(r => r.ProductId.Value).Distinct().ToList());
            }

            // Any entity name other than "Trip" is treated as a ProductTransactionRow id. First
            // throws when no row has that id.
            var row = dbContext.ProductTransactionRows.Include(x => x.ProductTransaction).First(x => x.Id == id);
            return new Dictionary<int, List<int>> { { depositId != 0 ? depositId : row.ProductTransaction.DepositId, new List<int> { row.ProductId } } };
        }

        /// <summary>
        /// The products whose stock in the deposit today, with what purchase orders still bring,
        /// is under their alarm stock.
        /// </summary>
        private static async Task<List<Product>> _getProductsUnderAlarmStock(List<int> productIds, int depositId, ErpDatabaseContainer dbContext)
        {
            var result = new List<Product>();
            foreach (var productId in productIds.Distinct())
            {
                // A product that is not found gives a null alarm stock and is skipped.
                var product = dbContext.Products.Include(x => x.ProductSupplierReferences).Include(x => x.ProductDepositAlarmStocks).FirstOrDefault(x => x.Id == productId);
                // The deposit's own non-deleted alarm stock takes precedence. When there is none,
                // or its value is null, the product's AlarmStock applies.
                var alarmStock = product?.ProductDepositAlarmStocks.FirstOrDefault(x => !x.IsDeleted && x.DepositId == depositId)?.AlarmStock ?? product?.AlarmStock;
                // A zero, negative or missing alarm stock means the product is never reported.
                if (alarmStock == null || alarmStock <= 0)
                    continue;

                var stocks = await dbContext.GetAdvancedStockPerDepositAsync(null, productId, null, null, null, DateTime.Today, new List<int> { depositId }, null, true, true, false, true, true, null);
                // Example: stock 10 plus 5 still expected on purchase orders gives 15. That is
                // under an alarm stock of 20 but not under an alarm stock of 15, since the test
                // below is strict.
                var availableStock = stocks.Sum(x => x.Stock + (x.PurchaseOrderRowsUnevadedQuantity ?? 0));
                if (availableStock < alarmStock)
                    result.Add(product);
            }
            return result;
        }
    }
}
