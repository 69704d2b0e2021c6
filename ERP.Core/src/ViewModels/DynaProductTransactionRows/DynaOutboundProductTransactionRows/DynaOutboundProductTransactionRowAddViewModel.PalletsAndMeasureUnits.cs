/*
 * Supports adding an outbound product transaction row. It copies notes from a chosen delivery onto
 * the row model and refreshes the measure-unit combo lists. It also rebuilds the pallet list for
 * UDC-handled rows and looks for a single outbound row to link to. The shared view-model DbContext
 * and the pallets inner list view model are used across these steps. Disposal at the end releases
 * the child search and list view models and the cached combo lists.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.DynaProductTransactionRows.DynaOutboundProductTransactionRows
{
    using Interfaces;
    using Database;
    using Models;
    using Domain.Utilities.MathExtensions;
    using Domain;

    public partial class DynaOutboundProductTransactionRowAddViewModel : BaseAddViewModel<DynaOutboundProductTransactionRowModel, ProductTransactionRow>
    {
        /// <summary>
        /// For each distinct note usage found on the delivery, this looks up that usage's name. It
        /// then finds a non-deleted usage with the same name for this row's entity and, if one
        /// exists, adds a note with that usage. For example, delivery notes with usages 3, 3 and 5
        /// loop only over 3 and 5.
        /// </summary>
        public void GetNotesFromDelivery(int? deliveryId)
        {
            // Nothing happens when the delivery id is null or zero.
            if (!deliveryId.IsNullOrZero())
            {
                // A separate, short-lived context on the selected connection string is used for
                // reading, and it is disposed at the end of the block. The note itself is added
                // through the view model's DbContext.
                using var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // First throws if no delivery has this id. The DeliveryModel wrapper is disposed
                // with the block.
                using var delivery = new DeliveryModel(dbContext.Deliveries.AsNoTracking().First(x => x.Id == deliveryId));
                foreach (var noteUsageId in delivery.Notes.Select(x => x.UsageId).Distinct())
                {
                    // First throws if the usage id has no NoteUsages record.
                    var noteUsageName = dbContext.NoteUsages.Where(x => x.Id == noteUsageId).Select(x => x.Name).First();

                    // Usages are matched by name, so a delivery-side usage is mapped to the usage
                    // of the same name on the row's own table entity. A null result means the row
                    // entity has no such usage, and that note group is skipped.
                    var noteUsage = dbContext.NoteUsages.FirstOrDefault(
                        x => x.EntityName == Model.Table.EntityName &&
                        x.Name == noteUsageName &&
                        !x.IsDeleted
                    );
                    if (noteUsage is not null)
                    {
                        // Only the first note text for each usage is copied. Other delivery notes
                        // sharing that usage are not added.
                        Model.AddNote(DbContext, NoteModel.Build(delivery.Notes.Where(x => x.UsageId == noteUsageId).First().Text, noteUsage.Id));
                    }
                }
            }
        }
        /// <summary>
        /// Clearing the cache makes the combo items be rebuilt on the next read. Raising the unit
        /// id notifications lets bindings re-resolve their selections against the new list. Invoice
        /// units are refreshed the same way.
        /// </summary>
        public void UpdateMeasureUnits()
        {
            _measureUnitComboItems = null;
            NotifyPropertyChanged(nameof(MeasureUnitComboItems));
            NotifyPropertyChanged(nameof(MainMeasureUnitId));
            NotifyPropertyChanged(nameof(AlternativeMeasureUnitId));
            UpdateInvoiceMeasureUnits();
        }
        public void UpdateInvoiceMeasureUnits()
        {
            _invoiceMeasureUnitComboItems = null;
            NotifyPropertyChanged(nameof(InvoiceMeasureUnitComboItems));
            // The notification is raised on Model because InvoiceMeasureUnitId is read from the
            // model, not the view model.
            Model.NotifyPropertyChanged(nameof(Model.InvoiceMeasureUnitId));
        }

        public void LoadPallets()
        {
            // Existing items are set unchecked before the collection is cleared, so they leave in
            // an unchecked state.
            foreach (var item in OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels)
            {
                item.IsChecked = false;
            }
            OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels.Clear();
            // Rows not handled by UDC keep an empty pallet list. The select-all command is still
            // re-evaluated so its enabled state matches that empty list.
            if (!Model.IsUdcHandled)
            {
                OutboundProductTransactionRowPalletsInnerEditableListViewModel.SelectAllPalletsCommand.RaiseCanExecuteChanged();
                return;
            }

            var availablePallets = DynaOutboundProductTransactionRowPalletModel.GetAvailablePallets(Model, DbContext, Model.SalesOrderRowId);

            // Include eagerly loads GhostChildrenPallets for each available pallet in the same
            // query.
            foreach (var pallet in availablePallets.Include(x => x.GhostChildrenPallets))
            {
                // Each new link entity starts with the pallet's full quantity.
                var productTransactionRowPallet = new ProductTransactionRowPallet
                {
                    PalletId = pallet.Id,
                    Pallet = pallet,
                    Quantity = pallet.Quantity
                };
                var model = new DynaOutboundProductTransactionRowPalletModel(productTransactionRowPallet);

                var outboundProductTransactionRowPalletCollectionItemViewModel =
                    new DynaOutboundProductTransactionRowPalletCollectionItemViewModel(
                        model,
                        Window,
                        DbContext,
                        OutboundProductTransactionRowPalletsInnerEditableListViewModel
                    );

                OutboundProductTransactionRowPalletsInnerEditableListViewModel.OutboundProductTransactionRowPalletCollectionItemViewModels.Add(outboundProductTransactionRowPalletCollectionItemViewModel);
            }

            // The recap is loaded only after the list is fully populated.
            OutboundProductTransactionRowPalletsInnerEditableListViewModel.LoadPalletRecap();

            OutboundProductTransactionRowPalletsInnerEditableListViewModel.SelectAllPalletsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Returns the id of the single outbound-treatment row among the candidates, or null when
        /// there are none or more than one. For example, two outbound rows give null, one gives its
        /// id, and none gives null via FirstOrDefault.
        /// </summary>
        private int? _getLinkedRowId()
        {
            List<ProductTransactionRow> availableOutboundRows = new();
            // Candidates belong to the same customer as the production order. They either
            // reference this production order row or have a delivery whose sales order row has the
            // same row number and a SalesOrderId equal to the production order's
            // ProductionOrderId. If no such sales order row exists, the subquery yields 0.
            if (!ProductionOrderRowId.IsNullOrZero())
            {
                availableOutboundRows = DbContext.ProductTransactionRows
                    .Include($"{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransaction.TransactionType)}")
                    .Where(x =>
                        !x.IsDeleted &&
                        x.ProductTransaction.CustomerId == Model.ProductionOrderRow.Order.CustomerId &&
                        (x.ProductionOrderRowId == ProductionOrderRowId
                            ||
                        x.Delivery.SalesOrderRowId == (DbContext.SalesOrderRows
                            .Where(row =>
                                row.RowNumber == Model.ProductionOrderRow.RowNumber &&
                                row.SalesOrderId == Model.ProductionOrderRow.ProductionOrderId &&
                                !row.IsDeleted)
                            .Select(x => x.Id)
                            .FirstOrDefault()))
                        )
                    .ToList();
            }
            // When a delivery is also set, this query replaces the production-order candidates
            // entirely. It keeps the delivery's rows for the same customer and product.
            if (!DeliveryId.IsNullOrZero())
            {
                availableOutboundRows = DbContext.ProductTransactionRows
                    .Include($"{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransaction.TransactionType)}")
                    .Where(x =>
                        !x.IsDeleted &&
                        x.ProductTransaction.CustomerId == Model.Delivery.SalesOrderRow.Order.CustomerId &&
                        x.DeliveryId == DeliveryId && x.ProductId == Model.Delivery.SalesOrderRow.ProductId
                    )
                    .ToList();
            }

            // More than one outbound candidate is ambiguous, so no link is chosen.
            if
            (
                availableOutboundRows
                .Where(x => x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId)
                .Count() > 1
            )
            {
                return null;
            }
            else
            {
                return availableOutboundRows
                    .Where(x => x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId)
                    .Select(x => (int?)x.Id)
                    .FirstOrDefault();
            }
        }

        #region Dispose
        /// <summary>
        /// The base class is disposed first, then local members. Each child view model is disposed
        /// only if its backing field was set, and the field is then nulled.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // This guard makes repeated Dispose calls no-ops.
            if (!disposedValue)
            {
                if (disposing)
                {
                    _productionOrderRowRelatedProductsCommand = null;
                    _priceSelectionCommand = null;
                    _generateGhostPalletsCommand = null;

                    if (_purchaseOrderRowsSearchListViewModel is not null)
                    {
                        PurchaseOrderRowsSearchListViewModel.Dispose();
                        _purchaseOrderRowsSearchListViewModel = null;
                    }
                    if (_productionOrderRowsSearchListViewModel is not null)
                    {
                        ProductionOrderRowsSearchListViewModel.Dispose();
                        _productionOrderRowsSearchListViewModel = null;
                    }
                    if (_linkedProductTransactionRowsSearchListViewModel is not null)
                    {
                        LinkedProductTransactionRowsSearchListViewModel.Dispose();
                        _linkedProductTransactionRowsSearchListViewModel = null;
                    }
                    if (_deliveriesSearchListViewModel is not null)
                    {
                        DeliveriesSearchListViewModel.Dispose();
                        _deliveriesSearchListViewModel = null;
                    }
                    if (_productionOrderRowDeliveriesSearchListViewModel is not null)
                    {
                        ProductionOrderRowDeliveriesSearchListViewModel.Dispose();
                        _productionOrderRowDeliveriesSearchListViewModel = null;
                    }
                    if (_salesOrderRowsSearchListViewModel is not null)
                    {
                        SalesOrderRowsSearchListViewModel.Dispose();
                        _salesOrderRowsSearchListViewModel = null;
                    }
                    if (_quoteRowsSearchListViewModel is not null)
                    {
                        QuoteRowsSearchListViewModel.Dispose();
                        _quoteRowsSearchListViewModel = null;
                    }
                    if (_outboundProductTransactionRowPalletsInnerEditableListViewModel is not null)
                    {
                        OutboundProductTransactionRowPalletsInnerEditableListViewModel.Dispose();
                        _outboundProductTransactionRowPalletsInnerEditableListViewModel = null;
                    }
                    if (_productGroupsProductCategoriesViewModel is not null)
                    {
                        ProductGroupsProductCategoriesViewModel.Dispose();
                        _productGroupsProductCategoriesViewModel = null;
                    }
                    if (_linkedProductGroupsProductCategoriesViewModel is not null)
                    {
                        LinkedProductGroupsProductCategoriesViewModel.Dispose();
                        _linkedProductGroupsProductCategoriesViewModel = null;
                    }

                    // Cached combo lists and images are dropped so they can be collected. Any
                    // later access would have to rebuild them.
                    _certificationComboItems = null;
                    _declarationComboItems = null;
                    _measureUnitComboItems = null;
                    _invoiceMeasureUnitComboItems = null;
                    _vatComboItems = null;
                    _conaiCodificationComboItems = null;
                    _systemStatusComboItems = null;

                    _loadedPalletImage = null;
                    _unloadedPalletImage = null;
                }

                // The flag is set even when disposing is false, so managed cleanup is skipped
                // permanently after a finalizer-path call.
                disposedValue = true;
            }
        }
        #endregion
    }
}
