namespace ERP.Core.ViewModels.TrayAssemblyManager
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using ERP.Core.Models;
    using ERP.Core.UserControls.ApplicationFunctionalities;
    using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
    using ERP.Core.UserControls.TrayAssemblyManager;
    using ERP.Core.ViewModels.Base;
    using ERP.Database;
    using ERP.Database.Helpers;
    using ERP.Domain.Components;
    using ERP.Domain.Utilities.MathExtensions;

    /// <summary>
    /// Provides utility methods for selecting and processing outbound product transaction rows related
    /// to sales orders and order assembly operations.
    /// </summary>
    /// <remarks>This class is typically used in scenarios that require the retrieval and handling of outbound
    /// product transactions based on sales order rows.
    /// All methods are static and designed for use in workflows that
    /// involve order selection and processing.</remarks>
    public class TrayAssemblyOrderSelectorHelper
    {
        /// <summary>
        /// Selects and opens the tray assembly order selector window for the specified
        /// configuration.
        /// </summary>
        /// <remarks>This method opens the tray assembly order selector dialog as a modal child window
        /// and waits for the user to close it before returning the selected order data.
        /// This method is asynchronous and does not block the calling
        /// thread.</remarks>
        /// <param name="productTransactionRow">  The data used to configure the order selector.</param>
        /// <param name="dynaWindow"> The parent window that owns the order selector dialog.</param>
        /// <returns>A task that represents the asynchronous operation.
        /// The task result contains the selected outbound product transaction rows.</returns>
        public static async Task<List<DynaOutboundProductTransactionRowModel>> Select(
            ProductTransactionRow productTransactionRow,
            DynaWindow dynaWindow)
        {
            // Starts at zero with a maximum of one, so WaitAsync below stays suspended until the
            // Closed handler releases it exactly once.
            var signal = new SemaphoreSlim(0, 1);
            List<DynaOutboundProductTransactionRowModel> productTransactionRows = new();
            // The window and its view model must be created on the UI thread, so this work is
            // marshalled through the dispatcher even when Select is called from a background
            // thread.
            await App.Current.Dispatcher.InvokeAsync(() =>
            {
                var window = new Child(new TrayAssemblyOrderSelector(productTransactionRow));

                (window.DataContext as BaseViewModel).Window = window;

                // The handler is attached before the dialog opens so the result is captured
                // however the window gets closed.
                window.Closed += (o, e) =>
                {
                    // The generated rows are copied into the outer list before the view model is
                    // disposed. Reading them after Dispose could see released state.
                    productTransactionRows.AddRange((window.DataContext as TrayAssemblyOrderSelectorViewModel).GeneratedProductTransactionRows);
                    (window.DataContext as TrayAssemblyOrderSelectorViewModel).Dispose();
                    // This is the only Release, so the awaiting caller resumes only after the
                    // window has closed.
                    signal.Release();
                };

                WindowsManager.OpenWindowDialog(window, dynaWindow, "Entities.CorrugatedSheetOrderTransfers.Properties.SuitableOrders.Label");
            });
            // Resumes after the dialog closes. If the user produced nothing, the returned list is
            // empty, never null.
            await signal.WaitAsync();
            return productTransactionRows;
        }

        /// <summary>
        /// Determines whether an unlocked sales order row can be retrieved based on the specified
        /// delivery or sales order row identifier.
        /// </summary>
        /// <param name="deliveryId">The identifier of the delivery used to locate the related sales order row. If null or zero, it is not used.</param>
        /// <param name="salesOrderRowId">The identifier of the sales order row to search for. If set, it takes precedence over the delivery identifier.</param>
        /// <param name="dbContext">The database context used to query sales order data. Cannot be null.</param>
        /// <returns>A task that represents the asynchronous operation. The task result is <see langword="true"/> if an unlocked
        /// sales order row matching the specified identifier exists; otherwise, <see langword="false"/>.</returns>
        public static async Task<bool> CanGetUnlockedSalesOrderRowDescriptiveRow(
            int? deliveryId,
            int? salesOrderRowId,
            ErpDatabaseContainer dbContext)
        {
            // With neither identifier supplied, there is nothing to look up, so this counts as not
            // unlocked.
            if (!deliveryId.HasValue && !salesOrderRowId.HasValue)
            {
                return false;
            }

            // Holds the order's IsLocked value. It starts as true so that identifiers that are
            // zero on both sides also end in false.
            Boolean canTransferNotifyUserWhenSourceOrderIsLockedMessageShouldBeShown = true;
            if (!deliveryId.IsNullOrZero())
            {
                // DefaultIfEmpty(false) treats a missing delivery, or one with no sales order row,
                // as unlocked rather than throwing.
                canTransferNotifyUserWhenSourceOrderIsLockedMessageShouldBeShown = await dbContext.Deliveries
                                   .Where(x => x.Id == deliveryId.Value && x.SalesOrderRowId != null)
                                   .Select(x => x.SalesOrderRow.Order.IsLocked)
                                   .DefaultIfEmpty(false)
                                   .FirstAsync();
            }

            // Runs after the delivery lookup, so when both identifiers are set, the sales order
            // row's lock state overrides the delivery's.
            if (!salesOrderRowId.IsNullOrZero())
            {
                // FirstAsync throws if no sales order row has this id, because there is no empty
                // default here.
                canTransferNotifyUserWhenSourceOrderIsLockedMessageShouldBeShown = await dbContext.SalesOrderRows
                                    .Where(x => x.Id == salesOrderRowId.Value)
                                    .Select(x => x.Order.IsLocked)
                                    .FirstAsync();
            }

            // Inverted: the result is true only when the resolved order is not locked.
            return !canTransferNotifyUserWhenSourceOrderIsLockedMessageShouldBeShown;
        }

        /// <summary>
        /// Asynchronously retrieves a descriptive outbound product transaction row for an unlocked sales order
        /// row based on the specified model and selected quantity.
        /// </summary>
        /// <remarks>If the model references a sales order row, the method determines whether the sales
        /// order row should be marked as closed based on the current product transaction rows and the selected
        /// quantity. If the model references a delivery, the method always retrieves the related sales order row, but
        /// does not update its status. The returned model is always associated with the default descriptive product. All
        /// lists and properties are initialized according to the requirements of an unlocked sales order row
        /// description.</remarks>
        /// <param name="model">The model containing information about the sales order row or delivery to retrieve. Must include either a sales
        /// order row identifier or a delivery identifier, and the associated entity must be populated.</param>
        /// <param name="selectedQuantity">The quantity to be considered when determining whether the sales order row should be marked as closed. If the
        /// model references a sales order row, this value is used to evaluate order closure.</param>
        /// <param name="dbContext">The database context used to query and update sales order, delivery, and product data.</param>
        /// <returns>A task that represents the asynchronous operation. The task result is a
        /// <see cref="DynaOutboundProductTransactionRowModel"/> representing a descriptive row for the related sales order row,
        /// with product and property values set to represent an unlocked sales order row.</returns>
        public static async Task<DynaOutboundProductTransactionRowModel> GetUnlockedSalesOrderRowDescriptiveRow(
            DynaOutboundProductTransactionRowModel model,
            decimal selectedQuantity,
            ErpDatabaseContainer dbContext)
        {
            SalesOrderRow salesOrderRow;
            // When no sales order row id is set, the else branch relies on model.Entity.DeliveryId
            // having a value. Reading .Value on a null DeliveryId throws.
            if (!model.SalesOrderRowId.IsNullOrZero())
            {
                salesOrderRow = await dbContext.SalesOrderRows
                                .Where(x => x.Id == model.SalesOrderRowId.Value)
                                .Include(nameof(SalesOrderRow.Order))
                                .FirstAsync();

                // An entity already marked closed closes the sales order row regardless of
                // quantities.
                if (model.Entity.IsClosed)
                {
                    salesOrderRow.IsClosed = true;
                }
                else
                {
                    var salesOrderRowQuantity = salesOrderRow.Quantity;
                    // Sums outbound, non-deleted quantities already shipped through deliveries of
                    // this sales order row. DefaultIfEmpty(0) makes the sum 0 when none exist.
                    var currentTransactedQuantity = await dbContext.ProductTransactionRows
                                                    .Where(x =>
                                                        x.DeliveryId != null
                                                        && x.Delivery.SalesOrderRowId == model.SalesOrderRowId.Value
                                                        && x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId
                                                        && !x.IsDeleted)
                                                    .Select(x => x.MainQuantity)
                                                    .DefaultIfEmpty(0)
                                                    .SumAsync();
                    // Remaining quantity after this selection. For example, 100 ordered minus 60
                    // transacted minus 40 selected gives 0, so the row is closed. Over-shipping
                    // gives a negative value and also closes it.
                    var checkRowNeedsToBeClosed = salesOrderRowQuantity - currentTransactedQuantity - selectedQuantity;
                    if (checkRowNeedsToBeClosed <= 0)
                    {
                        salesOrderRow.IsClosed = true;
                    }
                }
            }
            else
            {
                salesOrderRow = await dbContext.Deliveries
                                    .Where(x => x.Id == model.Entity.DeliveryId.Value)
                                    .Select(x => x.SalesOrderRow)
                                    .Include(nameof(SalesOrderRow.Order))
                                    .FirstAsync();
            }

            // From here on, the model is rewritten in place as a descriptive line, and the same
            // instance is returned.
            model.Entity.RowNumber = 0;
            // The real product must be saved before ProductId is overwritten below, so this line
            // has to stay ahead of that assignment.
            model.Entity.LinkedProductId = model.Entity.ProductId;
            var dynaDescriptiveProductId = AppSettings.GetValue<int>("DepositInformations.DefaultDescriptiveProductId");
            // A configured id of zero falls back to the first non-deleted product of the
            // descriptive product type. FirstAsync throws if none exists.
            if (dynaDescriptiveProductId.IsNullOrZero())
            {
                var paletProductType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Descriptive");
                dynaDescriptiveProductId = await dbContext.Products
                                    .Where(x => x.ProductGroup.Material.ProductTypeId == paletProductType &&
                                           !x.IsDeleted)
                                               .Select(x => x.Id)
                                               .FirstAsync();
            }

            model.Entity.ProductId = dynaDescriptiveProductId;
            // Builds the two resource labels followed by the document number and a one-based,
            // two-digit row number. For example, document 1234 with RowNumber 4 yields "1234.05".
            model.Entity.Description1 = App.Resources.GetByKey("Entities.TransactionType.Properties.Reference.Label") + " " + App.Resources.GetByKey("ComboBoxes.PalletsInvetoryAddFilterParameters.Order.Box") + ": " + salesOrderRow.Order.DocumentNumber + "." + (salesOrderRow.RowNumber + 1).ToString("00");
            model.Entity.Description2 = null;
            model.Entity.Description3 = null;
            // All quantities and the packing lists are cleared so the descriptive line carries no
            // stock movement.
            model.Entity.MainQuantity = 0;
            model.Entity.AlternativeQuantity = 0;
            model.Entity.InvoiceQuantity = 0;
            model.Entity.UdcNumber = 0;
            model.Entity.ProductTransactionRowPackingLists.Clear();

            return model;
        }
    }
}
