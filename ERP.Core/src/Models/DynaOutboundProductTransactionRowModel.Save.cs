/*
 * Saves an outbound product transaction row and brings the linked sales order, delivery and charge
 * data into line with it. The row is attached and numbered first. If it points at a delivery,
 * AppSettings switches decide whether helper calls feed more deliveries, advance charges from the
 * sales order row are copied in as rows, and the sales order row's closed flag follows the row's
 * own. If the model carries a sales order row id, a new delivery is created and linked instead.
 * Optional reference rows and tool status updates come next, then two save passes let new pallets
 * get SSCC codes from their generated ids, before the multi-BOM, advance invoice and ghost pallet
 * steps run.
 */
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities.String;
using LinqKit;
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public partial class DynaOutboundProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Returns the saved Entity, or null as soon as a SaveChanges pass or a follow-up step
        /// reports -1.
        /// </summary>
        public override ProductTransactionRow Save(ErpDatabaseContainer dbContext)
        {
            // Fixed invoice quantity for every pallet charge row built below; their main and
            // alternative quantities are also set to 1.
            var erpQuantity = 1;


            // A detached entity is not yet tracked by this context, so it is added here and the
            // SaveChanges passes below insert it.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.ProductTransactionRows.Add(Entity);
            }

            // A row number of zero marks an unnumbered row; rows that already have a number keep
            // it.
            if (Entity.RowNumber == 0)
            {
                Entity.RowNumber = GetNextRowNumber(dbContext);
            }

            // Pallet movements skip all delivery handling; only rows tied to an existing delivery
            // go through it.
            if (!Entity.DeliveryId.IsNullOrZero() && !Entity.IsPalletMovement)
            {
                // Loads the delivery with its production row and its sales order row. The sales
                // order row comes with its charges down to the material (read by the pallet type
                // filters), its sibling deliveries with their transaction rows, and its order.
                // First throws if no delivery has that id.
                var currentDelivery = dbContext.Deliveries.Include(d => d.ProductionOrderRow).Include(d => d.SalesOrderRow.Charges.Select(c => c.Product.ProductGroup.Material))
                    .Include(d => d.SalesOrderRow.Deliveries.Select(dl => dl.ProductTransactionRows))
                    .Include(d => d.SalesOrderRow.Order)
                    .Where(x => x.Id == Entity.DeliveryId).First();

                //Bom multi
                var bom = AppSettings.GetValue<bool>("MultiBoms.ManageInvoiceModeOnProductTransactions") && Entity.ProductId == AppSettings.GetValue<int>("MultiBoms.AssembledInvoiceProductId") && Entity.LinkedProductId != null;
                // bom holds when multi-BOM invoice mode is on, this row is the configured
                // assembled-invoice product and it has a linked product. The row then counts as
                // matching the sales order row even when the product ids differ. The delivery
                // qualifies when it has a sales order row and either the products match or bom is
                // set.
                var deliveryIdOrSalesOrderRowProductIdEqualsToProductId = !currentDelivery.SalesOrderRowId.IsNullOrZero() && (currentDelivery.SalesOrderRow.ProductId == Entity.ProductId || bom);

                // A delivery that comes from a production order row qualifies without the product
                // check.
                if (deliveryIdOrSalesOrderRowProductIdEqualsToProductId || !currentDelivery.ProductionOrderRowId.IsNullOrZero())
                {

                    // All steps below also need the multi-BOM check to allow delivery changes for
                    // this row.
                    if (_multiBomInvoiceCaseCanCreateDelivery(dbContext))
                    {

                        // Extra deliveries are fed only while the row is still open.
                        if (!Entity.IsClosed)
                        {
                            // forceFeed turns true once a helper reports that it handled the
                            // quantity. Each later option runs only while it is still false, so
                            // the first helper that returns true stops the rest.
                            var forceFeed = false;
                            if (AppSettings.GetValue<bool>("Outbounds.DeliveriesCreation.UnevadedDeliveryQuantity"))
                            {
                                forceFeed = OutboundProductTransactionRowDeliveryHelpers.UnevadedDeliveryQuantity(currentDelivery, MainQuantity, dbContext);
                            }

                            // The deposit stock options apply only to deliveries of a locked sales
                            // order. This check reads the model's Delivery rather than
                            // currentDelivery.
                            if (!forceFeed && !Delivery.SalesOrderRowId.IsNullOrZero() && Delivery.SalesOrderRow.Order.IsLocked)
                            {
                                //Ottengo il Production Order Row relativo a quello del Sales Order Row collegato alla delivery
                                var ProductionRowId = dbContext.ProductionOrderRows
                                 .Where(x => !x.IsDeleted &&
                                     x.RowNumber == currentDelivery.SalesOrderRow.RowNumber &&
                                     x.ProductionOrderId == currentDelivery.SalesOrderRow.SalesOrderId).Select(x => x.Id).FirstOrDefault();

                                // ProductionRowId is the live production order row whose order id
                                // and row number match the sales order row's; it is 0 when none
                                // exists. Deposit sources are tried in a fixed order: trip
                                // departure deposits, then internal and external ones, then any
                                // deposit.
                                if (AppSettings.GetValue<bool>("Outbounds.DeliveriesCreation.NoDeliveriesButHasStockInTripDepartureDeposits"))
                                {
                                    forceFeed = OutboundProductTransactionRowDeliveryHelpers.CreateDeliveryFromDepositsStock(currentDelivery, ProductionRowId, MainQuantity, dbContext, OutboundProductTransactionRowDeliveryHelpers.CreateDeliveryFromDepositsTypeEnum.TripDeparture); //gestione trip
                                }
                                if (!forceFeed && AppSettings.GetValue<bool>("Outbounds.DeliveriesCreation.NoDeliveriesButHasStockInInternalAndExternalDeposits"))
                                {
                                    forceFeed = OutboundProductTransactionRowDeliveryHelpers.CreateDeliveryFromDepositsStock(currentDelivery, ProductionRowId, MainQuantity, dbContext, OutboundProductTransactionRowDeliveryHelpers.CreateDeliveryFromDepositsTypeEnum.InternalExternal); // gestione depositi interni/esterni
                                }
                                if (!forceFeed && AppSettings.GetValue<bool>("Outbounds.DeliveriesCreation.NoDeliveriesButHasStock"))
                                {
                                    forceFeed = OutboundProductTransactionRowDeliveryHelpers.CreateDeliveryFromDepositsStock(currentDelivery, ProductionRowId, MainQuantity, dbContext, OutboundProductTransactionRowDeliveryHelpers.CreateDeliveryFromDepositsTypeEnum.None); //gestione depositi generica, con controllo sui depositi speciali
                                }
                            }
                            // Falls back to a delivery for the remaining sales order quantity. It
                            // does so only when no other live delivery of the same sales order row
                            // is still without live transaction rows, so open deliveries are not
                            // multiplied.
                            if (!forceFeed && AppSettings.GetValue<bool>("Outbounds.DeliveriesCreation.NoDeliveriesButHasUnevadedSalesOrderRow")
                                && !Delivery.SalesOrderRowId.IsNullOrZero()
                                && !dbContext.Deliveries.Any(x => !x.IsDeleted && x.SalesOrderRowId == Delivery.SalesOrderRowId && x.Id != this.Delivery.Id && !x.ProductTransactionRows.Any(r => !r.IsDeleted)))
                            {
                                OutboundProductTransactionRowDeliveryHelpers.CreateDeliveryFromUnevadedSalesOrderRow(currentDelivery, MainQuantity, dbContext);
                            }
                        }

                        // Advance charges are copied only when the row is first created, so saving
                        // an existing row again does not copy them twice.
                        if (Entity.IsNew && !currentDelivery.SalesOrderRowId.IsNullOrZero())
                        {

                            // Each open pallet advance charge for this transaction type becomes
                            // one row with quantity 1, and the charge itself stays open. For
                            // example, two such charges add two rows, each numbered right after it
                            // is added.
                            foreach (var salesOrderRowCharge in currentDelivery.SalesOrderRow.Charges.Where(x => !x.IsDeleted && x.IsAdvance && !x.IsClosed && x.TransactionTypeId == Entity.ProductTransaction.TransactionTypeId && x.Product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.Pallet))
                            {
                                var productTransactionRow = new ProductTransactionRowModel(ChargeModel.BuildRow(Entity.ProductTransaction, salesOrderRowCharge, dbContext));
                                productTransactionRow.Entity.MainQuantity = 1;
                                productTransactionRow.Entity.AlternativeQuantity = 1;
                                productTransactionRow.Entity.InvoiceQuantity = erpQuantity;

                                dbContext.ProductTransactionRows.Add(productTransactionRow.Entity);
                                productTransactionRow.Entity.RowNumber = GetNextRowNumber(dbContext);
                            }

                            // With inheritance on, non-pallet advance charges are copied with the
                            // quantities BuildRow gives them and are closed at once, so later
                            // saves skip them. Pallet charges instead close together with the
                            // sales order row.
                            if (AppSettings.GetValue<bool>("ManufacturingInformations.InheritAdvancedChargesInOutbound"))
                            {
                                foreach (var salesOrderRowCharge in currentDelivery.SalesOrderRow.Charges.Where(x => !x.IsDeleted && x.IsAdvance && !x.IsClosed && x.TransactionTypeId == Entity.ProductTransaction.TransactionTypeId && x.Product.ProductGroup.Material.ProductTypeId != ProductGroupProductTypes.Pallet))
                                {
                                    var productTransactionRow = new ProductTransactionRowModel(ChargeModel.BuildRow(Entity.ProductTransaction, salesOrderRowCharge, dbContext));
                                    salesOrderRowCharge.IsClosed = true;

                                    dbContext.ProductTransactionRows.Add(productTransactionRow.Entity);
                                    productTransactionRow.Entity.RowNumber = GetNextRowNumber(dbContext);
                                }
                            }
                        }

                        if (!currentDelivery.SalesOrderRowId.IsNullOrZero())
                        {

                            // Closing this row closes its sales order row and that row's open
                            // pallet advance charges for this transaction type.
                            if (Entity.IsClosed && !currentDelivery.SalesOrderRow.IsClosed)
                            {
                                currentDelivery.SalesOrderRow.IsClosed = true;

                                foreach (var c in currentDelivery.SalesOrderRow.Charges.Where(x => !x.IsDeleted && x.IsAdvance && !x.IsClosed && x.TransactionTypeId == Entity.ProductTransaction.TransactionTypeId && x.Product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.Pallet))
                                {
                                    c.IsClosed = true;
                                }
                            }

                            // On reopening, the sales order row and its closed pallet advance
                            // charges open again only if no other live, closed transaction row
                            // remains on any delivery of that sales order row.
                            if (!Entity.IsClosed && currentDelivery.SalesOrderRow.IsClosed)
                            {
                                var hasOtherClosedTransactionRows = dbContext.ProductTransactionRows.Any(x => x.Delivery.SalesOrderRowId == currentDelivery.SalesOrderRowId && x.Id != Entity.Id && x.IsClosed && !x.IsDeleted);

                                if (!hasOtherClosedTransactionRows)
                                {
                                    currentDelivery.SalesOrderRow.IsClosed = false;

                                    foreach (var c in currentDelivery.SalesOrderRow.Charges.Where(x => !x.IsDeleted && x.IsAdvance && x.IsClosed && x.TransactionTypeId == Entity.ProductTransaction.TransactionTypeId && x.Product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.Pallet))
                                    {
                                        c.IsClosed = false;
                                    }
                                }
                            }
                        }

                        // A destination on the transaction header overrides the delivery's
                        // destination; an empty header destination leaves it unchanged.
                        if (!OutboundProductTransactionModel.Entity.DestinationId.IsNullOrZero())
                        {
                            if (currentDelivery.DestinationId != OutboundProductTransactionModel.Entity.DestinationId)
                            {
                                currentDelivery.DestinationId = OutboundProductTransactionModel.Entity.DestinationId;
                            }
                        }
                    }
                }
            }


            // This branch works from the model's SalesOrderRowId rather than from a delivery, and
            // it always creates a new delivery for the row.
            if (!SalesOrderRowId.IsNullOrZero())
            {
                if (Entity.IsClosed)
                {
                    // First throws if the sales order row id matches no row.
                    dbContext.SalesOrderRows.Where(x => x.Id == SalesOrderRowId).First().IsClosed = true;
                }

                // The destination comes from the header; failing that, from the first live
                // delivery of the sales order row that has one; failing that, from the first live
                // destination of the order's customer. It can still end up null or zero.
                int? destinationId = OutboundProductTransactionModel.Entity.DestinationId;

                if (destinationId.IsNullOrZero())
                {
                    destinationId = dbContext.SalesOrderRows.Where(x => x.Id == SalesOrderRowId).SelectMany(sor => sor.Deliveries.Where(d => d.DestinationId != null && !d.IsDeleted).Select(x => x.DestinationId)).FirstOrDefault();

                }

                if (destinationId.IsNullOrZero())
                {
                    destinationId = dbContext.SalesOrderRows.Where(x => x.Id == SalesOrderRowId).SelectMany(sor => sor.Order.Customer.CustomerDestinations.Where(cd => !cd.IsDeleted).Select(x => x.DestinationId)).FirstOrDefault();
                }

                // If the main quantity is fractional, Convert.ToInt32 rounds it to the nearest
                // integer with halves going to the even number, so 2.5 ships as 2 and 3.5 as 4.
                // Sequence continues after the highest live delivery of the same sales order row:
                // existing sequences 1, 2 and 3 give 4.
                var delivery = new Delivery
                {
                    SalesOrderRowId = SalesOrderRowId,
                    ShippingQuantity = Convert.ToInt32(Entity.MainQuantity),
                    ShippingDate = OutboundProductTransactionModel.Entity.DocumentDate,
                    DestinationId = destinationId,
                    TransactionTypeId = OutboundProductTransactionModel.Entity.TransactionTypeId,
                    DeliveryModeId = DeliveryModeModel.GetDefault(),
                    Sequence = dbContext.Deliveries.Where(x => x.SalesOrderRowId == SalesOrderRowId && !x.IsDeleted).Select(x => x.Sequence).DefaultIfEmpty().Max() + 1,
                    Price = Entity.InvoiceValuePerUnit,
                    OriginalDate = OutboundProductTransactionModel.Entity.DocumentDate
                };

                // Linking through the navigation property lets SaveChanges fill DeliveryId from
                // the new delivery's generated key.
                Entity.Delivery = delivery;
                dbContext.Deliveries.Add(delivery);


                // Loads the sales order row with its charges down to the material, which the
                // pallet type filters below read through delivery.SalesOrderRow.
                var salesOrderRow = dbContext.SalesOrderRows.Include("Charges.Product.ProductGroup.Material").Where(x => x.Id == SalesOrderRowId).First();

                // Charges are copied only when the sales order row's product is this row's product
                // or its linked product. The copying follows the same rules as the delivery branch
                // above: pallet charges become quantity-1 rows, and other charges are copied and
                // closed only if inheritance is on.
                if (salesOrderRow.ProductId == Entity.ProductId || salesOrderRow.ProductId == Entity.LinkedProductId)
                {
                    if (Entity.IsNew && !delivery.SalesOrderRowId.IsNullOrZero())
                    {
                        foreach (var salesOrderRowCharge in delivery.SalesOrderRow.Charges.Where(x => !x.IsDeleted && x.IsAdvance && !x.IsClosed
                                        && x.TransactionTypeId == Entity.ProductTransaction.TransactionTypeId && x.Product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.Pallet))
                        {
                            var productTransactionRow = new ProductTransactionRowModel(ChargeModel.BuildRow(Entity.ProductTransaction, salesOrderRowCharge, dbContext));
                            productTransactionRow.Entity.MainQuantity = 1;
                            productTransactionRow.Entity.AlternativeQuantity = 1;
                            productTransactionRow.Entity.InvoiceQuantity = erpQuantity;

                            dbContext.ProductTransactionRows.Add(productTransactionRow.Entity);
                            productTransactionRow.Entity.RowNumber = GetNextRowNumber(dbContext);
                        }


                        if (AppSettings.GetValue<bool>("ManufacturingInformations.InheritAdvancedChargesInOutbound"))
                        {
                            foreach (var salesOrderRowCharge in delivery.SalesOrderRow.Charges.Where(x => !x.IsDeleted && x.IsAdvance && !x.IsClosed
                                            && x.TransactionTypeId == Entity.ProductTransaction.TransactionTypeId && x.Product.ProductGroup.Material.ProductTypeId != ProductGroupProductTypes.Pallet))
                            {
                                var productTransactionRow = new ProductTransactionRowModel(ChargeModel.BuildRow(Entity.ProductTransaction, salesOrderRowCharge, dbContext));
                                salesOrderRowCharge.IsClosed = true;

                                dbContext.ProductTransactionRows.Add(productTransactionRow.Entity);
                                productTransactionRow.Entity.RowNumber = GetNextRowNumber(dbContext);
                            }
                        }
                    }
                }


            }

            // Reference rows are built only for new rows, outside one customized-code variant, and
            // only when the document's transaction type allows linked rows.
            if (Entity.IsNew && !CustomizedCode.IsCalrafen() && OutboundProductTransactionModel.TransactionTypeModel.Entity.IsLinkedProductTransactionRowAvailable)
            {
                if (Entity.LinkedProductId != null && !Entity.LinkedProductTransactionRowId.IsNullOrZero())
                {
                    // Loads the linked live row with its document and its delivery's order, to
                    // build the reference text.
                    var linkedProductTransactionRow = dbContext.ProductTransactionRows.Include(x => x.ProductTransaction).Include("Delivery.SalesOrderRow.Order")
                        .Where(x => x.Id == Entity.LinkedProductTransactionRowId && !x.IsDeleted).FirstOrDefault();
                    // Description 1 reads "RIF. DDT", then the document number and the dd/MM/yyyy
                    // date, cut to 50 characters.
                    var description1 = "RIF. DDT " + linkedProductTransactionRow.ProductTransaction.DocumentNumber + " - " + linkedProductTransactionRow.ProductTransaction.DocumentDate.ToString("dd/MM/yyyy");
                    description1 = description1.Truncate(50);
                    // In this customized variant the text uses "RIF. ALBARAN", appends the order
                    // number and the row number plus one (so row 0 shows as .1), and is cut to 49
                    // characters.
                    if (CustomizedCode.IsMilalor())
                    {
                        string displayedDeliveryNumber = string.Empty;
                        // Any exception while building the order reference is swallowed and leaves
                        // it empty, so the description is still written.
                        try
                        {
                            displayedDeliveryNumber = linkedProductTransactionRow.Delivery?.SalesOrderRow?.Order?.DocumentNumber + "." + ((int?)(linkedProductTransactionRow.Delivery?.SalesOrderRow.RowNumber + 1)).ToString();
                        }
                        catch
                        {
                        }

                        description1 = "RIF. ALBARAN " + linkedProductTransactionRow.ProductTransaction.DocumentNumber + " - " + linkedProductTransactionRow.ProductTransaction.DocumentDate.ToString("dd/MM/yyyy") + " - " + displayedDeliveryNumber;
                        description1 = description1.Truncate(49);

                    }

                    var description2 = string.Empty;
                    // Description 2 gets the invoice number and date when each is set; with only a
                    // date it starts with " - ".
                    if (linkedProductTransactionRow.ProductTransaction.InvoiceNumber != null)
                    {
                        description2 = description2 + "RIF. FATT. " + linkedProductTransactionRow.ProductTransaction.InvoiceNumber;
                    }
                    if (linkedProductTransactionRow.ProductTransaction.InvoiceDate != null)
                    {
                        description2 = description2 + " - " + linkedProductTransactionRow.ProductTransaction.InvoiceDate.Value.ToString("dd/MM/yyyy");
                    }
                    // Description 3 repeats this row's product description.
                    var description3 = this.Product.Description1;

                    // The reference row shares this row's document and product, gets no quantities
                    // here, and takes its main unit as its invoice unit.
                    var newLinkedProductTransactionRowModel = new DynaOutboundProductTransactionRowModel(new ProductTransactionRow());
                    newLinkedProductTransactionRowModel.Entity.ProductTransaction = Entity.ProductTransaction;
                    newLinkedProductTransactionRowModel.ProductId = Entity.ProductId;
                    newLinkedProductTransactionRowModel.Entity.Description1 = description1;
                    newLinkedProductTransactionRowModel.Entity.Description2 = description2;
                    newLinkedProductTransactionRowModel.Entity.Description3 = description3;
                    newLinkedProductTransactionRowModel.InvoiceMeasureUnitId = newLinkedProductTransactionRowModel.MainMeasureUnitId;

                    dbContext.ProductTransactionRows.Add(newLinkedProductTransactionRowModel.Entity);
                    newLinkedProductTransactionRowModel.Entity.RowNumber = GetNextRowNumber(dbContext);
                }
            }

            // For tool or stereo products with a system status, the product's status is pushed
            // only when this document is the latest one that holds the product.
            if (!Entity.SystemStatusId.IsNullOrZero() && ProductModel.IsToolOrStereo(Entity.ProductId))
            {
                // Finds the latest other live document containing the product, ordered by date and
                // then by id, both descending.
                var maxProductTransaction = dbContext.ProductTransactionRows
                    .Where(x => !x.IsDeleted
                        && x.ProductId == Entity.ProductId
                        && x.ProductTransactionId != Entity.ProductTransactionId
                        && !x.ProductTransaction.IsDeleted
                    )
                    .OrderByDescending(x => x.ProductTransaction.DocumentDate)
                    .ThenByDescending(x => x.ProductTransactionId)
                    .Select(x => x.ProductTransaction)
                    .FirstOrDefault()
                    ;

                // With no other document, this one counts as the latest.
                if (maxProductTransaction != null)
                {
                    // The latest other document is dated before this one, or on the same day with a
                    // lower Id.
                    if (maxProductTransaction.DocumentDate < Entity.ProductTransaction.DocumentDate || (maxProductTransaction.DocumentDate == Entity.ProductTransaction.DocumentDate && maxProductTransaction.Id < Entity.ProductTransactionId))
                    {
                        ProductModel.UpdateSystemStatusAndSendMaterialAvailability(Entity.ProductId, dbContext, (int)Entity.SystemStatusId);
                    }
                }
                else
                {
                    ProductModel.UpdateSystemStatusAndSendMaterialAvailability(Entity.ProductId, dbContext, (int)Entity.SystemStatusId);
                }
            }

            // The first save assigns database ids, which the SSCC step below needs.
            var result = dbContext.SaveChanges();
            if (result == -1) return null;

            // Pallets received on this row that still have an empty SSCC get one built from their
            // new id, and the barcode copies it. The second save then stores them.
            foreach (var pallet in dbContext.Pallets.Where(x => x.InboundProductTransactionRowId == Entity.Id && x.Sscc == String.Empty && !x.IsDeleted))
            {
                pallet.Sscc = Utility.BuildSscc(pallet.Id);
                pallet.Barcode = pallet.Sscc;
            }

            result = dbContext.SaveChanges();
            if (result == -1) return null;

            #region Manage MultiBoms Invoice Mode (Versione Splitting)

            // The steps from here on work on saved data, and each can end the save with a null
            // result by reporting -1.
            var canManageMultiBomsInvoiceMode = AppSettings.GetValue<bool>("MultiBoms.ManageInvoiceModeOnProductTransactions");

            if (canManageMultiBomsInvoiceMode)
            {
                result = _manageMultiBomInvoiceModeOnProductTransactions(dbContext);
                if (result == -1) return null;
            }

            #endregion

            #region DepositInformations.AdvanceInvoiceUseAdvancedProcedure

            var canAdavancedInvoiceProcedure = AppSettings.GetValue<bool>("DepositInformations.AdvanceInvoiceUseAdvancedProcedure");

            if (canAdavancedInvoiceProcedure)
            {
                result = _createOrUpdateAdvancedInvoiceDivert(dbContext);
                if (result == -1) return null;

                var canAdavancedInvoiceCreditNote = AppSettings.GetValue<bool>("DepositInformations.AdvanceInvoiceAdvancedProcedureShouldCreateCreditNote");
                if (canAdavancedInvoiceCreditNote)
                {
                    // A row without a delivery id passes 0.
                    result = CreateOrUpdateAdvanceInvoiceCreditNote(Entity.DeliveryId ?? 0, dbContext);
                    if (result == -1) return null;
                }


            }
            #endregion

            // Runs last, after all save passes; its outcome is not checked.
            _manageGhostPallets(dbContext);
            return Entity;
        }
    }
}
