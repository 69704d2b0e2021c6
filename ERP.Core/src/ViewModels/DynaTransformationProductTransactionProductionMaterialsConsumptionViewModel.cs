/*
 * Builds and saves the raw-material consumption rows for a transformation transaction. Reading
 * ProductTransactionCollectionItemViewModel the first time runs InitializeChildren. For each
 * qualifying output row, it picks candidate input products and sizes each against a BOM-derived
 * scaled quantity. It gives each product one checked item with its own database context, grouped
 * by production order row and material. A validation tick re-evaluates the save command, which
 * requires every checked row to be new, in stock, with valid waste data and a document number.
 * InnerDialogsSave then allocates pallets, closes reservations, saves each row with its waste
 * quantities and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.ComboBoxItems;
using System.Windows;
using System.Data.Entity;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.Models;
using ERP.Domain;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    internal class DynaTransformationProductTransactionProductionMaterialsConsumptionViewModel : BaseViewModel
    {
        #region Commands

        #region Non-async
        private DelegateCommand _innerDialogsSaveCommand;
        public DelegateCommand InnerDialogsSaveCommand
        {
            get
            {
                // Created on first access and cached; its CanExecute is only re-evaluated when
                // RaiseCanExecuteChanged is called, which OnValidationTickElapsed does on every
                // tick.
                return _innerDialogsSaveCommand ?? (_innerDialogsSaveCommand = new DelegateCommand(obj => InnerDialogsSave(obj),
                    obj => CanInnerDialogsSave(obj)));
            }
        }
        #endregion
        #endregion

        #region Proporties
        /// <summary>
        /// Parent transformation transaction; its Id, DocumentNumber, DocumentDate, MachineId and
        /// TransactionTypeId seed the consumption transactions and their numbering.
        /// </summary>
        public DynaTransformationProductTransactionModel Model { get; set; }
        /// <summary>
        /// When set, only this row gets consumption items and its previously generated linked rows
        /// are removed first; when null, every row with a production order row and positive
        /// MainQuantity is processed.
        /// </summary>
        public DynaTransformationProductTransactionRowModel RowModel { get; set; }
        /// <summary>
        /// Set only after the children exist, so CanInnerDialogsSave can refuse without forcing the
        /// expensive build from a validation tick.
        /// </summary>
        public bool IsInitialized { get; set; }
      
        /// <summary>
        /// Backing field stays null until first read; the getter is the only place it is assigned.
        /// </summary>
        private ObservableCollection<ProductionMaterialConsumptionCollectionItemViewModel> _productTransactionCollectionItemViewModel;

        public ObservableCollection<ProductionMaterialConsumptionCollectionItemViewModel> ProductTransactionCollectionItemViewModel
        {
            get 
            {
                if (_productTransactionCollectionItemViewModel== null)
                {
                    // Dispatcher.Invoke is synchronous, so the field holds the built collection
                    // before IsInitialized becomes true and before the getter returns it.
                    Application.Current.Dispatcher.Invoke(() => { _productTransactionCollectionItemViewModel = InitializeChildren(); });
                    IsInitialized = true;
                }
                return _productTransactionCollectionItemViewModel;
            }
        }
        #endregion

        /// <inheritdoc cref="BaseViewModel" />
        public DynaTransformationProductTransactionProductionMaterialsConsumptionViewModel(DynaTransformationProductTransactionModel transformationProductTransactionModel, DynaTransformationProductTransactionRowModel transformationProductTransactionRowModel = null):base(true)
        {
            // The constructor does no database work; all loading is deferred to the first read of
            // ProductTransactionCollectionItemViewModel.
            Model = transformationProductTransactionModel;
            RowModel = transformationProductTransactionRowModel;
        }

        #region CommandCanExecuteMethos
        public override System.Threading.Tasks.Task OnValidationTickElapsed()
        {
            // Raising CanExecuteChanged on each tick makes the save button follow edits in any
            // child item without wiring each property, then the base tick handling still runs.
            InnerDialogsSaveCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        #region Non-Async
        private bool CanInnerDialogsSave(object param)
        {
            // Returning false here keeps the getter below from building the children just because
            // a tick fired.
            if (!IsInitialized)
                return false;

            foreach (var item in ProductTransactionCollectionItemViewModel)
            {
                // Computed flags are re-announced so bound views re-read them; the inner loop
                // walks the child items of every group, not only the current one.
                item.NotifyPropertyChanged(nameof(item.IsQuantityLessThanScaledQuantity));
                foreach (var secondItem in ProductTransactionCollectionItemViewModel.SelectMany(x => x.CollectionItems))
                {
                    secondItem.NotifyPropertyChanged(nameof(secondItem.IsQuantityBiggerThanStock));
                    secondItem.NotifyPropertyChanged(nameof(secondItem.AreWasteResonsCompiled));
                    secondItem.NotifyPropertyChanged(nameof(secondItem.AreWasteQuantitesValid));
                }
            }

            // Only checked rows decide the result; with none checked the method falls through to
            // false, so an empty selection can never be saved.
            var productTransactionRows = ProductTransactionCollectionItemViewModel.SelectMany(x => x.CollectionItems).Where(x => x.IsChecked).ToList();
            if (productTransactionRows.Any())
            {
                // Every checked row must pass: still unsaved, quantity within stock, waste reasons
                // filled in, waste quantities valid, and a document number already on its
                // transaction (set during InitializeChildren through GetDocumentNumber or
                // inherited from the parent).
                return productTransactionRows.All(x => x.Model.Entity.IsNew
                                                       && !x.IsQuantityBiggerThanStock
                                                       && x.AreWasteResonsCompiled
                                                       && x.AreWasteQuantitesValid
                                                       && !string.IsNullOrEmpty(x.Model.Entity.ProductTransaction.DocumentNumber));
            }

            return false;
        }
        #endregion

        #endregion

        #region CommandMethods

        #region Non-Async
        /// <summary>
        /// Processes checked, unsaved rows with a non-zero quantity one at a time, each in its own
        /// item context and committed at the end of its iteration. Returning false on a failed row
        /// save leaves the window open while rows from earlier iterations stay committed.
        /// </summary>
        private bool InnerDialogsSave(object param)
        {
            // Read once so every row in the loop follows the same numbering branch.
            var isPelvinex = CustomizedCode.IsPelvinex();
            foreach (var item in ProductTransactionCollectionItemViewModel.SelectMany(x => x.CollectionItems).Where(x => x.IsChecked && x.Model.Entity.IsNew && x.AbsoluteMainQuantity != 0))
            {
                // First throws if the row's product no longer exists; ProductGroup is included
                // because IsUdcHandled decides whether pallets are allocated.
                var product = item.DbContext.Products.Include(x => x.ProductGroup).First(x => x.Id == item.Model.Entity.ProductId);
                if (product.ProductGroup.IsUdcHandled)
                {
                    // Candidate pallets: same product, not downloaded, not deleted, no outbound
                    // row yet, received through an inbound row, located in the consumption
                    // transaction's deposit, received on or before its document date, and with no
                    // live pallet movement dated after it.
                    var pallets = item.DbContext.Pallets
                                                .Where(x => x.ProductId == item.Model.Entity.ProductId && x.HasBeenDownloaded == false && x.IsDeleted == false
                                                && x.OutboundProductTransactionRowId == null
                                                && x.InboundProductTransactionRow != null
                                                && x.DepositLocation.DepositId == item.Model.Entity.ProductTransaction.DepositId
                                                && x.InboundProductTransactionRow.ProductTransaction.DocumentDate <= item.Model.Entity.ProductTransaction.DocumentDate
                                                && !x.ProductTransactionRowPallets.Any(xx => !xx.IsDeleted && xx.ProductTransactionRow.ProductTransaction.DocumentDate > item.Model.Entity.ProductTransaction.DocumentDate));
                    // When the row belongs to a production order row, only pallets produced for
                    // that same production order row are taken.
                    if (!item.Model.Entity.ProductionOrderRowId.IsNullOrZero())
                    {
                        pallets = pallets.Where(x => x.ProductionOrderRowId == item.Model.Entity.ProductionOrderRowId);
                    }

                    // No ordering is applied, so pallets are consumed in the order the query
                    // returns; AsNoTracking means these copies are not tracked by item.DbContext.
                    var palletList = pallets.AsNoTracking().ToList();
                    var quantity = item.Model.AbsoluteMainQuantity;

                    // UdcNumber is recounted from zero and ends as the number of pallets touched
                    // by this row.
                    item.Model.Entity.UdcNumber = 0;
                    foreach (var pallet in palletList)
                    {
                        // Stops once the requested quantity is fully covered, leaving remaining
                        // pallets untouched.
                        if (quantity == 0)
                            break;
                        item.Model.Entity.UdcNumber++;
                        // The whole pallet fits in what is still needed. Example: need 250 with
                        // pallets of 100 each gives two whole pallets (250 to 150 to 50), then the
                        // third goes to the partial branch.
                        if (quantity - pallet.Quantity >= 0)
                        {
                            var productTransactionRowPallet = new ProductTransactionRowPallet
                            {
                                PalletId = pallet.Id,
                                Quantity = pallet.Quantity
                            };

                            var model = new DynaTransformationProductTransactionRowPalletModel(productTransactionRowPallet);
                            // The whole pallet becomes a row-pallet link handed to RowPalletLoad
                            // with the row's context and entity.
                            model.RowPalletLoad(item.DbContext, item.Model.Entity);

                            quantity -= pallet.Quantity;
                        }
                        else if (quantity != 0)
                        {
                            // The pallet holds more than what is left, so it is split instead of
                            // consumed whole.
                            var productTransactionRowPallet = new ProductTransactionRowPallet
                            {
                                PalletId = pallet.Id,
                                Quantity = pallet.Quantity
                            };
                            // The tracked entity is fetched again because the listed copy is not
                            // tracked; marking it downloaded and binding it to this row is what
                            // item.DbContext.SaveChanges commits.
                            var palletEntity = item.DbContext.Pallets.First(x => x.Id == pallet.Id);
                            palletEntity.OutboundProductTransactionRow = item.Model.Entity;
                            palletEntity.HasBeenDownloaded = true;

                            // Split receives the used part and the remainder in that order.
                            // Example: 50 still needed from a pallet of 100 gives pieces of 50 and
                            // 50, and only the first piece is loaded onto the row.
                            var productTransactionRowPallets = DynaTransformationProductTransactionRowPalletModel.Split(productTransactionRowPallet, item.Model.Entity, new List<decimal> {quantity, pallet.Quantity - quantity}, item.DbContext);
                            var model = new DynaTransformationProductTransactionRowPalletModel(productTransactionRowPallets.First());
                            model.RowPalletLoad(item.DbContext, item.Model.Entity);
                            // Zeroing and breaking ends allocation, so a row never spans more
                            // pallets than needed.
                            quantity = 0;
                            break;
                        }
                        else
                            break;
                    }
                }

                // DefaultIfEmpty(false) turns a missing linked row into "not closed"; this lookup
                // uses the view model's own DbContext rather than the item's.
                var isLinkedRowClosed = DbContext.ProductTransactionRows
                                                 .Where(x => x.Id == item.Model.Entity.LinkedProductTransactionRowId)
                                                 .Select(x => x.IsClosed)
                                                 .DefaultIfEmpty(false)
                                                 .FirstOrDefault();

                if (!item.ReservationRowId.IsNullOrZero())
                {
                    // Reservations are closed once consumption reaches the expected maximum or the
                    // linked row is closed. Example: MaxExpectedQuantity 80 and quantity 80 closes
                    // them; quantity 60 with an open linked row leaves them open.
                    if (item.MaxExpectedQuantity <= item.Model.AbsoluteMainQuantity || isLinkedRowClosed)
                    {
                        // First throws if the referenced reservation row is gone; its production
                        // order row and product select the sibling rows to close.
                        var itemReservationRow = item.DbContext.ReservationRows.First(x => x.Id == item.ReservationRowId);
                        var reservationRows = item.DbContext.ReservationRows.Where(x => x.ProductionOrderRowId == itemReservationRow.ProductionOrderRowId
                                                                                      && x.ProductId == itemReservationRow.ProductId
                                                                                      && !x.IsDeleted).ToList();
                        foreach (var reservationRow in reservationRows)
                        {
                            // Every non-deleted reservation row for that production order row and
                            // product is closed, not only the one linked to the item.
                            reservationRow.IsClosed = true;
                        }
                    }
                }

                if(isPelvinex)
                    item.Model.Entity.RowNumber = _getNextRowNumber(item.DbContext);
                // Under IsPelvinex the row gets the next row number of the current transaction
                // before saving.
                var productTransactionRow = item.Model.Save(item.DbContext);

                // A null result means the row save did not succeed; processing stops before waste
                // quantities or the final SaveChanges for this item.
                if (productTransactionRow == null)
                    return false;

                // Outside IsPelvinex each consumption row has its own transaction, which is saved
                // again with its number and date after the row exists.
                if (!isPelvinex)
                {
                    var documentDate = productTransactionRow.ProductTransaction.DocumentDate;
                    var model = new DynaTransformationProductTransactionModel(item.Model.Entity.ProductTransaction);
                    // The date is copied from the saved row's transaction before SetDocumentNumber
                    // runs on a fresh model over the same entity.
                    model.Entity.DocumentDate = documentDate;
                    model.SetDocumentNumber();
                    model.Save(item.DbContext);
                }

                // Zero-quantity waste lines are dropped; only non-zero ones are added to the
                // item's context.
                foreach (var waste in item.WasteQuantities.Where(x => x.Model.Entity.Quantity != 0))
                {
                    item.DbContext.WasteQuantities.Add(waste.Model.Entity);
                }
                // One SaveChanges per item commits its pallet changes, reservation closes and
                // waste quantities together.
                item.DbContext.SaveChanges();
            }
            // The window is closed only after every processed row has been saved.
            Window.Close();
            return true;
        }
        #endregion

        #endregion

        #region Methods
        /// <summary>
        /// Deletes previously generated consumption rows linked to the processed row, works out
        /// numbering, then for each source row gathers candidate input products with stock and
        /// sizes them against the BOM. The flat items are then grouped by production order row and
        /// material into the returned collection.
        /// </summary>
        public ObservableCollection<ProductionMaterialConsumptionCollectionItemViewModel> InitializeChildren()
        {
            // Flat list of every accepted item across all source rows, grouped only at the end.
            var productionMaterialCollection = new ObservableCollection<DynaProductTransactionRowProductionMaterialConsumptionCollectionItemViewModel>();
            var rows = new List<DynaTransformationProductTransactionRowModel>();
            var stockTreatmentId= AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupTreatments:Stock");
            var manualMovementTreatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineMaterialsMovementTreatments:Manual");
            // Ratio threshold used when choosing between the exact remaining need and the whole
            // stock as the default quantity.
            var consumeGap = AppSettings.GetValue<decimal>("ManufacturingInformations.TransformationRawMaterialConsumptionDefaultConsumeAllGap");

            // Suffix counter for new transaction numbers: 0 gives "S" plus the parent number, n
            // gives that with a two-digit ".n" suffix.
            int documentNumberToSkip = 0;
            // When it has a value, every new row is added to that existing transaction instead of
            // creating one per item.
            int? productTransactionId= null;
            var isPelvinex = CustomizedCode.IsPelvinex();
            if (isPelvinex)
            {
                // Under IsPelvinex the consumption rows live in the parent transaction itself.
                productTransactionId = Model.Entity.Id;
                if (RowModel != null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Rows already generated in the parent for RowModel are found so they can
                        // be removed before new ones are built.
                        var productTransactionRows = dbContext.ProductTransactionRows.Where(x => !x.IsDeleted
                                                                                                 && x.ProductTransactionId == Model.Entity.Id
                                                                                                 && x.LinkedProductTransactionRowId != null
                                                                                                 && x.LinkedProductTransactionRowId == RowModel.Entity.Id)
                                                                                                 .ToList();

                        if (productTransactionRows.Any())
                        {
                            // RemoveRange deletes these rows from the database on SaveChanges
                            // rather than flagging them IsDeleted.
                            dbContext.ProductTransactionRows.RemoveRange(productTransactionRows);

                            dbContext.SaveChanges();
                        }
                    }
                }
            }
            else
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (RowModel != null)
                    {
                        // Outside IsPelvinex, earlier consumption rows for RowModel sit in other
                        // transformation transactions of the same year whose number contains "S"
                        // plus the parent number.
                        var productTransactionRows = dbContext.ProductTransactionRows.Include("ProductTransaction").Where(x => !x.IsDeleted
                                                                                        && !x.ProductTransaction.IsDeleted
                                                                                        && x.ProductTransaction.DocumentNumber.Contains("S" + Model.Entity.DocumentNumber)
                                                                                        && x.ProductTransaction.DocumentDate.Year == Model.Entity.DocumentDate.Year
                                                                                        && x.ProductTransaction.Id!= Model.Entity.Id
                                                                                        && x.LinkedProductTransactionRowId != null
                                                                                        && x.LinkedProductTransactionRowId == RowModel.Entity.Id
                                                                                        && x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.TransformationTreatmentId)
                                                                                        .ToList();

                        if (productTransactionRows.Any())
                        {
                            foreach (var row in productTransactionRows.ToList())
                            {
                                // After the loop, productTransactionId is the transaction of the
                                // last removed row, so regenerated rows go back into that
                                // transaction rather than a new one.
                                productTransactionId = row.ProductTransactionId;
                                dbContext.ProductTransactionRows.Remove(row);
                                dbContext.SaveChanges();
                            }
                        }
                    }

                    // All non-deleted "S" transactions of the same year are loaded to find the
                    // first unused suffix.
                    var productTransactions = dbContext.ProductTransactions.Where(x =>
                                                               !x.IsDeleted
                                                               && x.DocumentNumber.Contains("S" + Model.Entity.DocumentNumber)
                                                               && x.DocumentDate.Year == Model.Entity.DocumentDate.Year
                                                               && x.Id!= Model.Entity.Id
                                                               && x.TransactionType.TreatmentId == DynaTransactionTypeModel.TransformationTreatmentId
                                                               )
                                                               .ToList();

                    if (productTransactions.Any())
                    {
                        // Example: parent number 12 with S12 and S12.01 existing: the counter
                        // starts at 1, S12.01 exists so it moves to 2, and the first new
                        // transaction becomes S12.02. With no S transaction the counter stays 0
                        // and the first gets S12.
                        documentNumberToSkip++;
                        while (productTransactions.Any(x => x.DocumentNumber == "S" + Model.Entity.DocumentNumber + "." + documentNumberToSkip.ToString("00")))
                        {
                            documentNumberToSkip++;
                        }
                    }
                }
            }

            rows = new List<DynaTransformationProductTransactionRowModel>();
            if (RowModel == null)
            {
                // Only rows tied to a production order row with a positive quantity can generate
                // consumption.
                rows = Model.DynaTransformationProductTransactionRowModels.Where(x => x.ProductionOrderRowId!=null && x.MainQuantity>0).ToList();
            }
            else
            {
                rows.Add(RowModel);
            }
            
            foreach (var productTransactionRowModel in rows)
            {
                // A separate context per source row; it is disposed after the row's items are
                // built, while each item keeps its own context.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var machine = dbContext.Machines.Include("MachineMaterials").FirstOrDefault(x => x.Id == productTransactionRowModel.TransformationProductTransactionModel.MachineId);
                    var rowProduct = dbContext.Products.Include("ProductGroup").First(x => x.Id == productTransactionRowModel.Entity.ProductId);
                    // Consumption is built only when the transaction's machine has a non-input
                    // material matching the row product's material with the manual movement
                    // treatment; a missing machine skips the row.
                    if (machine != null && machine.MachineMaterials.Any(x => !x.IsInputMaterial && x.MaterialId == rowProduct.ProductGroup.MaterialId && x.MovementTreatmentId == manualMovementTreatmentId))
                    {
                        var corrugatedSheet = ProductGroupProductTypes.CorrugatedSheet;
                        var semifinishedPieces = ProductGroupProductTypes.SemifinishedPieces;
                        var semifinishedPrintedSheets = ProductGroupProductTypes.SemifinishedPrintedSheets;
                        var semifinishedSheets = ProductGroupProductTypes.SemifinishedSheets;
                        var pairedSemifinished = ProductGroupProductTypes.PairedSemifinished;
                        // Prefers the original production order row when it is set and non-zero;
                        // the cast needs one of the two ids to have a value.
                        var productionOrderRowId = (int)(!productTransactionRowModel.Entity.OriginalProductionOrderRowId.IsNullOrZero() ? productTransactionRowModel.Entity.OriginalProductionOrderRowId : productTransactionRowModel.Entity.ProductionOrderRowId);
                        // Other products moved in the same production order row with positive
                        // quantity whose material type is one of the five sheet or semifinished
                        // types; the query runs when its ids are read below.
                        var rowList = dbContext.ProductTransactionRows.Where(x => !x.IsDeleted
                                                                                  && x.ProductionOrderRowId == productionOrderRowId
                                                                                  && x.ProductId != rowProduct.Id
                                                                                  && x.MainQuantity > 0
                                                                                  && (x.Product.ProductGroup.Material.ProductTypeId == corrugatedSheet || x.Product.ProductGroup.Material.ProductTypeId == semifinishedPieces
                                                                                  || x.Product.ProductGroup.Material.ProductTypeId == semifinishedPrintedSheets || x.Product.ProductGroup.Material.ProductTypeId == semifinishedSheets
                                                                                  || x.Product.ProductGroup.Material.ProductTypeId == pairedSemifinished));
                        var productsId = rowList.Select(x => x.ProductId).ToList().Distinct().ToList();

                        var productList = new List<KeyValuePair<Product, bool>>();
                        var productsEntities = dbContext.Products.Include("ProductGroup").Where(x => productsId.Contains(x.Id)).ToList();
                        // The bool marks the source: true for products from production order row
                        // movements, false for products from reservations.
                        productList = productsEntities.Select(x => new KeyValuePair<Product, bool>(x, true)).ToList();
                        // Reservations use the row's own ProductionOrderRowId, not the original
                        // one, and only products whose group has the stock treatment.
                        var reservationRows = dbContext.ReservationRows.Include("Product.ProductGroup.Material").Where(x => x.ProductionOrderRowId == productTransactionRowModel.Entity.ProductionOrderRowId
                                                                                                                            && x.Product.ProductGroup.TreatmentId == stockTreatmentId
                                                                                                                            && !x.IsDeleted).ToList();
                        productList.AddRange(reservationRows.Select(x => x.Product).Distinct().ToList().Select(x => new KeyValuePair<Product, bool>(x, false)).ToList());
                        // Running total across this source row's products, so each later product
                        // only covers what earlier ones left uncovered.
                        var consumedQuantity = 0m;

                        foreach (var productItem in productList)
                        {
                            var product = productItem.Key;
                            var isFromProductionOrderRow = productItem.Value;
                            var stock = 0m;
                            var scaledQuantity = 0m;

                            if (isFromProductionOrderRow)
                            {
                                // Production order row products use the stock tied to that
                                // production order row; reservation products use the
                                // administrative stock.
                                stock = ProductionOrderRowModel.ProductionOrderRowStock(productId: product.Id, productionOrderRowId: productionOrderRowId);
                            }
                            else
                            {
                                using (var productModel = new ProductModel(product))
                                {
                                    stock = productModel.StockAdministrativeStock;
                                }
                            }

                            // Products without positive stock yield no item at all.
                            if (stock > 0)
                            {
                                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                                {
                                    // First throws if the output product has no non-deleted BOM.
                                    var bom = db.Boms.Include("BomComponents.BomRouting.Machine.MachineMaterials").Where(x => !x.IsDeleted && x.ProductId == productTransactionRowModel.Entity.ProductId).First();
                                    BomComponent bomComponent = null;
                                    if (isFromProductionOrderRow)
                                    {
                                        // A component for the product itself is preferred;
                                        // otherwise the lowest-sequence routed component whose
                                        // machine takes this material as input.
                                        bomComponent = bom.BomComponents.FirstOrDefault(x => !x.IsDeleted && x.ProductId == product.Id);
                                        if (bomComponent == null)
                                        {
                                            bomComponent = bom.BomComponents.Where(x => !x.IsDeleted && x.BomRoutingId != null && x.BomRouting.Machine.MachineMaterials.Any(xx => xx.MaterialId == product.ProductGroup.MaterialId && xx.IsInputMaterial && !xx.IsDeleted)).OrderBy(x => x.BomRouting.Sequence).FirstOrDefault();
                                        }
                                    }
                                    else
                                    {
                                        // Reservation products only match through a routed
                                        // component whose machine takes their material as input.
                                        bomComponent = bom.BomComponents.FirstOrDefault(x => !x.IsDeleted && x.BomRoutingId != null && x.BomRouting.Machine.MachineMaterials.Any(xx => xx.MaterialId == product.ProductGroup.MaterialId && xx.IsInputMaterial && !xx.IsDeleted));
                                    }

                                    if (bomComponent != null)
                                    {
                                        // Walks routed components from the highest sequence down,
                                        // multiplying by NumberOut over NumberIn, and stops after
                                        // the chosen component or at the first unrouted one;
                                        // NumberIn must be non-zero.
                                        decimal layout = 1;
                                        foreach (var c in bom.BomComponents.Where(x => !x.IsDeleted).OrderByDescending(x => x.BomRouting?.Sequence ?? 0))
                                        {
                                            if (c.BomRoutingId.IsNullOrZero())
                                                break;
                                            int numberOut = c.BomRouting.NumberOut;
                                            int numberIn = c.BomRouting.NumberIn;
                                            layout = layout / numberIn * numberOut;
                                            if (c == bomComponent)
                                                break;
                                        }
                                        // Example: sequence 2 with in 1 and out 4, chosen
                                        // component at sequence 1 with in 1 and out 2 gives layout
                                        // 8, so 100 output units need Ceiling(100 / 8) = 13 input
                                        // units. With no component found it stays 0.
                                        scaledQuantity = Math.Ceiling(productTransactionRowModel.AbsoluteMainQuantity / layout);
                                    }
                                }

                                // Not disposed here: the item keeps this context and uses it for
                                // pallets, waste and saving at save time.
                                var itemDbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                                ProductTransaction productTransaction = null;
                                if (!productTransactionId.HasValue)
                                {
                                    productTransaction = new ProductTransaction();
                                    productTransaction.TransactionTypeId = Model.Entity.TransactionTypeId;
                                    // The new transaction's deposit is the first deposit where
                                    // this product has positive stock, or 0 when none does.
                                    productTransaction.DepositId = GetDepositId(product, productionOrderRowId, itemDbContext);
                                    productTransaction.MachineId = Model.Entity.MachineId;
                                    itemDbContext.ProductTransactions.Add(productTransaction);
                                }
                                else
                                {
                                    // An existing transaction is loaded into the item's own
                                    // context so the new row can attach to it there.
                                    productTransaction = itemDbContext.ProductTransactions.Where(x => x.Id == productTransactionId.Value).FirstOrDefault();
                                }

                                var productTransactionRow = new ProductTransactionRow();
                                productTransactionRow.ProductTransaction = productTransaction;
                                DynaTransformationProductTransactionRowModel itemModel = new DynaTransformationProductTransactionRowModel(productTransactionRow);
                                if (!isPelvinex)
                                {
                                    // Outside IsPelvinex the transaction gets the parent's date
                                    // and the editing state through the transaction model the row
                                    // model exposes.
                                    itemModel.TransformationProductTransactionModel.Entity.DocumentDate = Model.Entity.DocumentDate;
                                    itemModel.TransformationProductTransactionModel.Entity.StateId = DynaTransformationProductTransactionModel.EditingStateId;
                                }
                                if (productTransaction.IsNew)
                                {
                                    // Only new transactions take a number and advance the suffix.
                                    // Example: counter 2 gives S12.02 and the next new transaction
                                    // gets S12.03.
                                    productTransaction.DocumentNumber = GetDocumentNumber(productTransaction.DocumentNumber, documentNumberToSkip);
                                    documentNumberToSkip++;
                                }
                                itemModel.Entity.LinkedProductTransactionRowId = productTransactionRowModel.Entity.Id;
                                // Starts at 1 within its own transaction; under IsPelvinex the
                                // save replaces it with _getNextRowNumber.
                                itemModel.Entity.RowNumber = 1;
                                itemModel.IsModeLoad = false;
                                itemModel.ProductionOrderRowId = productionOrderRowId;
                                itemModel.ProductId = product.Id;
                                itemModel.Entity.UdcNumber = 0;
                                // Uses the exact remaining need when it is below stock and its
                                // share of stock is below consumeGap, otherwise the whole stock.
                                // Example with gap 0.9 and stock 100: remaining 50 gives 50,
                                // remaining 95 gives 100.
                                itemModel.AbsoluteMainQuantity = stock != 0 && scaledQuantity - consumedQuantity < stock && ((scaledQuantity - consumedQuantity) / stock) < consumeGap
                                ? scaledQuantity - consumedQuantity
                                : stock;
                                var item = new DynaProductTransactionRowProductionMaterialConsumptionCollectionItemViewModel(itemModel, Window, itemDbContext);
                                item.IsChecked = true;
                                item.IsFromProductionOrderRow = isFromProductionOrderRow;
                                // Stores the remaining need this product was sized against, before
                                // its own quantity is deducted.
                                item.ScaledQuantity = scaledQuantity - consumedQuantity;

                                if (isFromProductionOrderRow)
                                {
                                    item.MaxExpectedQuantity = stock;
                                }
                                else
                                {
                                    // First throws if no reservation row matches; Reserved is the
                                    // total main quantity over all matching reservation rows.
                                    var itemReservationRow = dbContext.ReservationRows.Where(x => x.ProductionOrderRowId == productTransactionRowModel.Entity.ProductionOrderRowId && x.ProductId == product.Id && !x.IsDeleted).ToList();
                                    item.ReservationRowId = itemReservationRow.First().Id;
                                    item.Reserved = itemReservationRow.Sum(x => x.MainQuantity);
                                    // For reservation products the default from above is replaced
                                    // by the remaining need capped at stock.
                                    item.AbsoluteMainQuantity = scaledQuantity - consumedQuantity > stock
                                                                    ? stock
                                                                    : scaledQuantity - consumedQuantity;

                                    item.MaxExpectedQuantity = stock;
                                    var query = dbContext.ProductTransactionRows.Where(x => x.ProductId == product.Id && x.ProductionOrderRowId == productTransactionRowModel.Entity.ProductionOrderRowId && x.MainQuantity < 0 && !x.IsDeleted);
                                    // Absolute total of negative main quantities for this product
                                    // and production order row; DefaultIfEmpty(0) makes it 0 when
                                    // there are none.
                                    item.Evaded = Math.Abs(query.Select(x => x.MainQuantity).DefaultIfEmpty(0).Sum());
                                }

                                // Semicolon-separated waste reason codes; codes without a
                                // non-deleted waste reason are skipped.
                                var wasteReasonCodes = AppSettings.GetValue<string>("ManufacturingInformations.TransformationRawMaterialConsumptionDefaultWasteReasons");
                                if (!string.IsNullOrEmpty(wasteReasonCodes))
                                {
                                    var wasteReasonList = wasteReasonCodes.Split(';').ToList();
                                    foreach (var wasteReasonCode in wasteReasonList)
                                    {
                                        var existingWasteReason = itemDbContext.WasteReasons.FirstOrDefault(x => x.Code == wasteReasonCode && !x.IsDeleted);
                                        if (existingWasteReason != null)
                                        {
                                            // Each default reason starts with the excess of the
                                            // default quantity over the remaining need. Example:
                                            // quantity 100 against need 95 gives 5 on each reason.
                                            var wasteQuantityModel = new WasteQuantityModel(
                                                new WasteQuantity()
                                                {
                                                    ProductTransactionRow = item.Model.Entity,
                                                    WasteReasonId = existingWasteReason.Id,
                                                    Quantity = itemModel.AbsoluteMainQuantity - (scaledQuantity - consumedQuantity) > 0
                                                                            ? itemModel.AbsoluteMainQuantity - (scaledQuantity - consumedQuantity) : 0
                                                });

                                            wasteQuantityModel.QuantityCallBack = () =>
                                            {
                                                // Re-sizes the item after a waste edit as need plus
                                                // total waste, capped at stock. Example: need 95,
                                                // waste 3 and 4, stock 100 gives Min(100, 102) =
                                                // 100.
                                                item.AbsoluteMainQuantity = Math.Min(stock, scaledQuantity - consumedQuantity + item.WasteQuantities.Sum(x => x.Quantity));
                                            };

                                            item.WasteQuantities.Add(new WasteQuantityCollectionItemViewModel(wasteQuantityModel, item.Window, item.DbContext, item.WasteQuantities, item)
                                            {
                                                DeleteCallBack = () =>
                                                {
                                                    // Same recomputation after a waste line is removed,
                                                    // so deleting waste lowers the quantity back toward
                                                    // the need.
                                                    item.AbsoluteMainQuantity = Math.Min(stock, scaledQuantity - consumedQuantity + item.WasteQuantities.Sum(x => x.Quantity));
                                                }
                                            });

                                            item.NotifyPropertyChanged(nameof(item.AreWasteResonsCompiled));
                                        }
                                    }
                                }

                                // Items are kept only while need remains, and the running total
                                // grows by the item's actual quantity. Example: need 13 with 10
                                // from the first product leaves 3 for the second.
                                if (scaledQuantity > consumedQuantity)
                                {
                                    productionMaterialCollection.Add(item);
                                    consumedQuantity += item.AbsoluteMainQuantity;
                                }
                            }
                        }                    
                    }
                }
            }

            // One group per distinct pair of production order row and material; the product group
            // must be loaded on each item's model.
            var productTransactionCollectionItemViewModelList = productionMaterialCollection.Select(x => new KeyValuePair<int?, int>(x.Model.Entity.ProductionOrderRowId, x.Model.Product.ProductGroup.MaterialId)).Distinct().ToList();
            var result = new ObservableCollection<ProductionMaterialConsumptionCollectionItemViewModel>();
            foreach (var distinct in productTransactionCollectionItemViewModelList)
            {
                var productionMaterialConsumptionCollectionItemViewModel = new ProductionMaterialConsumptionCollectionItemViewModel(distinct.Key.GetValueOrDefault(), distinct.Value);
                var fix = productionMaterialCollection.First(x => x.Model.Entity.ProductionOrderRowId == distinct.Key && x.Model.Product.ProductGroup.MaterialId == distinct.Value).ScaledQuantity.GetValueOrDefault();
                var list = productionMaterialCollection.Where(x => x.Model.Entity.ProductionOrderRowId == distinct.Key && x.Model.Product.ProductGroup.MaterialId == distinct.Value).ToList();
                foreach (var c in list)
                {                                
                    // Any quantity change in a child re-announces the group totals so the header
                    // updates.
                    c.QuantityCallBack = () =>
                    {
                        productionMaterialConsumptionCollectionItemViewModel.NotifyPropertyChanged(nameof(ProductionMaterialConsumptionCollectionItemViewModel.MainQuantityTotal));
                        productionMaterialConsumptionCollectionItemViewModel.NotifyPropertyChanged(nameof(ProductionMaterialConsumptionCollectionItemViewModel.AlternativeQuantityTotal));
                    };

                    // Each item is clamped to its expected maximum (stock); a null maximum clamps
                    // to 0.
                    decimal newQuantity = c.AbsoluteMainQuantity > c.MaxExpectedQuantity.GetValueOrDefault()
                        ? c.MaxExpectedQuantity.GetValueOrDefault()
                        : c.AbsoluteMainQuantity;

                    if (newQuantity != c.AbsoluteMainQuantity)
                    {
                        c.AbsoluteMainQuantity = newQuantity;
                    }

                    fix -= c.AbsoluteMainQuantity;

                    // Waste lines stay only on the last item of each group, and only when its
                    // quantity is non-zero.
                    if (list.Last() != c || c.AbsoluteMainQuantity == 0)
                    {
                        c.WasteQuantities.Clear();
                    }

                    productionMaterialConsumptionCollectionItemViewModel.CollectionItems.Add(c);
                }
                result.Add(productionMaterialConsumptionCollectionItemViewModel);
            }

            return result;
        }

        /// <summary>
        /// Scans non-deleted deposits in query order and returns the first with positive stock, or
        /// 0 when none has any. Stock-treated products use their stock in the deposit; others use
        /// the production order row stock in that deposit.
        /// </summary>
        public int GetDepositId(Product product, int productionOrderRowId, ErpDatabaseContainer dbContext)
        {
            var stockTreatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupTreatments:Stock");
            foreach (var deposit in dbContext.Deposits.Where(x => !x.IsDeleted))
            {
                var stock = 0m;
                if (product.ProductGroup.TreatmentId == stockTreatmentId)
                {
                    stock = ProductModel.ProductStockInDeposit(productId: product.Id, depositId:deposit.Id);
                }
                else
                {
                    stock = ProductionOrderRowModel.ProductionOrderRowStock(productId: product.Id, productionOrderRowId: productionOrderRowId, depositId: deposit.Id);
                }

                if (stock > 0)
                {
                    return deposit.Id;
                }
            }
            return 0;
        }

        private int _getNextRowNumber(ErpDatabaseContainer dbContext)
        {
            // Highest saved row number in the parent transaction; the nullable projection makes an
            // empty set give 0.
            var rowNumber = dbContext.ProductTransactionRows
                             .Where(x => x.ProductTransactionId == Model.Entity.Id && !x.IsDeleted)
                             .Select(x => (int?)x.RowNumber)
                             .Max().GetValueOrDefault();


            // Highest row number among the rows still held in memory by the parent model, 0 when
            // there are none.
            var inCreateMode = Model.DynaTransformationProductTransactionRowModels.Select(x => (int?)x.Entity.RowNumber)
                                                                                   .DefaultIfEmpty(0)
                                                                                   .Max().GetValueOrDefault();

            // Example: saved maximum 3 and in-memory maximum 5 gives 6; both empty gives 1.
            // Earlier items are committed before the next call, so their numbers count.
            return Math.Max(rowNumber, inCreateMode) + 1;
        }


        /// <summary>
        /// Example: parent number 12 gives S12 for skip 0 and S12.03 for skip 3; only the parent's
        /// number is read.
        /// </summary>
        public string GetDocumentNumber(string documentNumber, int numbersToSkip)
        {
            if (numbersToSkip == 0)
            {
                return "S" + Model.Entity.DocumentNumber;
            }
            return "S" + Model.Entity.DocumentNumber + "." + numbersToSkip.ToString("00");
        }

        /// <summary>
        /// Returns true at the first candidate input product with positive stock, using the same
        /// machine and production order row rules as InitializeChildren. Here reservation rows must
        /// also be open, and product type and positive quantity are not checked.
        /// </summary>
        public static bool AreThereAvailableProducts(List<DynaTransformationProductTransactionRowModel> list)
        {
            var stockTreatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupTreatments:Stock");
            var manualMovementTreatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineMaterialsMovementTreatments:Manual");
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                foreach (var productTransactionRowModel in list)
                {
                    var machine = dbContext.Machines.Include("MachineMaterials").FirstOrDefault(x => x.Id == productTransactionRowModel.TransformationProductTransactionModel.MachineId);
                    var rowProduct = dbContext.Products.Include("ProductGroup").First(x => x.Id == productTransactionRowModel.Entity.ProductId);
                    if (machine != null && machine.MachineMaterials.Any(x => !x.IsInputMaterial && x.MaterialId == rowProduct.ProductGroup.MaterialId && x.MovementTreatmentId == manualMovementTreatmentId))
                    {
                        // Same preference as InitializeChildren: the original production order row
                        // when set, otherwise the row's own.
                        var productionOrderRowId = (int)(!productTransactionRowModel.Entity.OriginalProductionOrderRowId.IsNullOrZero() ? productTransactionRowModel.Entity.OriginalProductionOrderRowId : productTransactionRowModel.Entity.ProductionOrderRowId);
                        var productList = dbContext.ProductTransactionRows.Include("Product.productGroup").Where(x => !x.IsDeleted && x.ProductionOrderRowId == productionOrderRowId && x.ProductId != productTransactionRowModel.Entity.ProductId).Select(x => x.Product).ToList().Distinct().ToList();
                        foreach (var product in productList)
                        {
                            decimal stock = ProductionOrderRowModel.ProductionOrderRowStock(productId: product.Id, productionOrderRowId: productionOrderRowId);

                            if (stock > 0)
                            {
                                return true;
                            }
                        }

                        // Reservation candidates use the row's own ProductionOrderRowId and must
                        // be open, not deleted and stock-treated.
                        var reservationRows = dbContext.ReservationRows.Include("Product.ProductGroup.Material").Where(x => x.ProductionOrderRowId == productTransactionRowModel.Entity.ProductionOrderRowId && x.Product.ProductGroup.TreatmentId == stockTreatmentId && !x.IsClosed && !x.IsDeleted).ToList();
                        foreach (var reservationRow in reservationRows)
                        {
                            using (var productModel = new ProductModel(reservationRow.Product))
                            {
                                if (productModel.StockAdministrativeStock > 0)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        #endregion
    }
}
