/*
 * Imports DOLE order groups downloaded by DOLEManager into the ERP database, then notifies the
 * cron job's users of the outcome. DynaConnectDOLE hands each group to _importDOLEOrder, which
 * builds, validates and saves one order per item and returns the saved ids together with the
 * failed items. For each group with saved orders, DynaConnectDOLE calls _createDOLETrip, which
 * builds a trip from the group's first item and saves one trip row per live delivery of those
 * orders. Failed items are exported as an attachment; otherwise a count of imported orders is
 * sent, and any exception in the run is reported with its message. GetOrderFrom and GetTripFrom
 * build the same kinds of order and trip in memory without saving them, using the same customer,
 * product, VAT and distance lookups.
 */
#region

using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using DynaConnect.DOLE;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Threading.Tasks;
using FluentValidation.Results;
using ERP.Domain.Components.Notification;

#endregion

namespace ERP.Core.Helpers
{
    /// <summary>
    /// Stateless helper: every method either receives its database context as a parameter or opens
    /// one, and no fields are kept between calls.
    /// </summary>
    public static class DOLEHelper
    {
        /// <summary>
        /// Runs one import for the given cron job. CanSendUserNotifications decides, from the
        /// context and cron job id, whether _sendUserNotifications is used; that delegate receives
        /// a per-user callback that sends the message. Otherwise the method itself loads the job's
        /// non-deleted CronJobUsers. Depending on the outcome, users get the error attachment, the
        /// imported count or the exception message.
        /// </summary>
        public static async Task DynaConnectDOLE(CronJob cronJob, Func<ErpDatabaseContainer, int, bool> CanSendUserNotifications, Action<ErpDatabaseContainer, int, Action<int>> _sendUserNotifications)
        {
            // The context is opened from the selected connection string and lives for the whole
            // run, so order saves, trip rows and user lookups in the helpers below all go through
            // it.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Failed items from every group are gathered here so that a single export covers
                // the whole run.
                var errorItems = new List<DOLEItem>();
                // Counts saved orders across all groups; it grows before the trip is created, so
                // orders whose trip fails are still counted.
                var orderImportedCount = 0;
                try
                {
                    var listItems = await DOLEManager.DownloadAndParseOrders();

                    // A null or empty download is treated as a parse failure; the throw lands in
                    // the catch below, which sends the error notification instead of the count.
                    if (listItems == null || !listItems.Any())
                    {
                        throw new Exception("Error al convertir el archivo descargado desde ftp");
                    }
                    // Each element is one group of items; the group is imported as a unit and, if
                    // any order was saved, turned into one trip.
                    foreach (var doleitems in listItems)
                    {
                        // The shared context is passed in so the trip step can reload the saved
                        // orders by id through it.
                        var result = await _importDOLEOrder(doleitems, dbContext);

                        if (result.Item2.Any())
                        {
                            foreach (var item in result.Item2)
                            {
                                errorItems.Add(item);
                            }
                        }
                        if (result.Item1.Any())
                        {
                            // Trip creation errors, such as a missing driver, carrier or deposit,
                            // are swallowed here so one group does not stop the others; the orders
                            // already saved stay saved.
                            try
                            {
                                orderImportedCount += result.Item1.Count;
                                await _createDOLETrip(result.Item1, doleitems, dbContext);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }

                    // Any failed item switches the run to the error report, and the method returns
                    // before the success count is sent, even when other orders were imported.
                    if (errorItems.Any())
                    {
                        var basePath = DOLEManager.AttachmentPath;
                        // The export needs AttachmentPath set; when it is blank, the throw turns
                        // the run into the exception notification with that message.
                        if (string.IsNullOrWhiteSpace(basePath))
                        {
                            throw new Exception("Falta basePath (AttachmentPath)");
                        }
                        var attachmentPath = await DOLEManager.CreateErrorExport(errorItems);

                        // The delegate path lets the caller pick recipients; the else branch falls
                        // back to every non-deleted CronJobUsers row for this job.
                        if (CanSendUserNotifications(dbContext, cronJob.Id))
                        {
                            _sendUserNotifications(dbContext, cronJob.Id, (userId) =>
                            {
                                NotificationManager.SendNotification(
                                    1,
                                    userId,
                                    "PEDIDO IMPORTADO CON ALGUNOS ERRORES",
                                    "VER ADJUNTO",
                                    false,
                                    attachmentPath,
                                    false,
                                    true
                                );
                            });

                        }
                        else
                        {
                            var users = dbContext.CronJobUsers.Where(x => !x.IsDeleted && x.CronJobId == cronJob.Id).Select(x => x.UserId).ToList();
                            foreach (var user in users)
                            {
                                NotificationManager.SendNotification(
                                    1,
                                    user,
                                    "PEDIDO IMPORTADO CON ALGUNOS ERRORES",
                                    "VER ADJUNTO",
                                    false,
                                    attachmentPath,
                                    false,
                                    true
                                );
                            }
                        }

                        // Returning here keeps the success notification below from also being
                        // sent.
                        return;
                    }


                    // Reached only when no item failed; for example, two groups with 3 and 2 saved
                    // orders give "5 PEDIDOS DOLE IMPORTADOS", and groups with no items give 0.
                    if (CanSendUserNotifications(dbContext, cronJob.Id))
                    {
                        _sendUserNotifications(dbContext, cronJob.Id, (userId) =>
                        {
                            NotificationManager.SendNotification(
                                1,
                                userId,
                                $"{orderImportedCount} PEDIDOS DOLE IMPORTADOS",
                               string.Empty,
                                false,
                                null,
                                false,
                                true
                            );
                        });

                    }
                    else
                    {
                        var users = dbContext.CronJobUsers.Where(x => !x.IsDeleted && x.CronJobId == cronJob.Id).Select(x => x.UserId).ToList();
                        foreach (var user in users)
                        {
                            NotificationManager.SendNotification(
                                1,
                                user,
                                $"{orderImportedCount} PEDIDOS DOLE IMPORTADOS",
                                string.Empty,
                                false,
                                null,
                                false,
                                true
                            );
                        }
                    }
                }
                catch (Exception e)
                {

                    // Any exception from the download, the export or the checks above ends here,
                    // and its message becomes the notification body.
                    if (CanSendUserNotifications(dbContext, cronJob.Id))
                    {
                        _sendUserNotifications(dbContext, cronJob.Id, (userId) =>
                        {
                            NotificationManager.SendNotification(
                                1,
                                userId,
                                $"ERROR DE IMPORTACIÓN DE PEDIDOS DOLE",
                                $"{e.Message}",
                                false,
                                null,
                                false,
                                true
                            );

                        });

                    }
                    else
                    {
                        var users = dbContext.CronJobUsers.Where(x => !x.IsDeleted && x.CronJobId == cronJob.Id).Select(x => x.UserId).ToList();
                        foreach (var user in users)
                        {
                            NotificationManager.SendNotification(
                                1,
                                user,
                                $"ERROR DE IMPORTACIÓN DE PEDIDOS DOLE",
                                $"{e.Message}",
                                false,
                                null,
                                false,
                                true
                            );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds an unsaved order with one sales order row and one delivery for a single item,
        /// using the lookups of _importDOLEOrder but not its checks. FirstAsync throws when no
        /// customer has the prefixed code, a missing product leaves productId 0, an unparsed
        /// quantity stays 0, and a missing destination gives DestinationId 0.
        /// </summary>
        public static async Task<Order> GetOrderFrom(DOLEItem doleItem, ErpDatabaseContainer dbContext)
        {
            using (var orderModel = new OrderModel(new Order()))
            {
                // Customer codes are the item code with a "C" prefix; for example, CustomerCode
                // 123 looks up "C123".
                var customerCode = "C" + doleItem.CustomerCode; ;
                var customer = await dbContext.Customers.Where(x => !x.IsDeleted && x.Code == customerCode).FirstAsync();
                var reference = (doleItem.ProductCustomerReference ?? string.Empty).Trim();
                // The product is found through the customer's own reference, trimmed, and only
                // among products whose material type is named "Prodotto Finito"; no match and a
                // null ProductId both yield 0.
                var productId = await dbContext.ProductCustomerReferences.Where(x => !x.IsDeleted &&
                                                      x.Reference == reference
                                                      && x.CustomerId == customer.Id
                                                      && x.Product.ProductGroup.Material.ProductTypeIdComboBoxItem.Name == "Prodotto Finito"
                                                 ).Select(x => x.ProductId ?? 0).FirstOrDefaultAsync();

                // Quantity is turned into text and parsed back with the current culture; on
                // failure the row quantity stays 0.
                var tryParse = decimal.TryParse(doleItem.Quantity.ToString(), out decimal quantity);

                decimal orderQuantity = default;

                if (tryParse)
                {
                    orderQuantity = quantity;
                }

                orderModel.Entity.CustomerId = customer.Id;
                orderModel.Entity.Date = doleItem.Date;
                orderModel.Entity.IsLocked = false;
                // The order is attributed to the session user, or to 0 when there is no session.
                orderModel.Entity.UserId = SessionHandler.CurrentSession?.UserId ?? 0;
                orderModel.Entity.CustomerReference = doleItem.CustomerReference;
                orderModel.Entity.TypeId = OrderModel.FoldingCartonBoxesOrderId;

                using (var salesOrderRowModel = new SalesOrderRowModel(new SalesOrderRow()))
                {
                    SalesOrderRowModel.PopulateWithDefaults(salesOrderRowModel.Entity, orderModel.Entity);
                    SalesOrderRowModel.UpdateFromCustomer(customer.Id, default, salesOrderRowModel.Entity);

                    salesOrderRowModel.CurrencyId = customer.CurrencyId;

                    // VAT falls back in three steps: the product's VAT, then the non-deleted
                    // default VAT, then any non-deleted VAT; if all are missing, the row keeps a
                    // null or zero VatId.
                    salesOrderRowModel.Entity.VatId = await dbContext.Products.Where(x => x.Id == productId).Select(x => x.VatId).FirstOrDefaultAsync();

                    if (salesOrderRowModel.Entity.VatId.IsNullOrZero())
                    {
                        salesOrderRowModel.Entity.VatId = await dbContext.Vats.Where(x => !x.IsDeleted && x.IsDefault).Select(x => x.Id).FirstOrDefaultAsync();
                    }
                    if (salesOrderRowModel.Entity.VatId.IsNullOrZero())
                    {
                        salesOrderRowModel.Entity.VatId = await dbContext.Vats.Where(x => !x.IsDeleted).Select(x => x.Id).FirstOrDefaultAsync();
                    }

                    salesOrderRowModel.Entity.RowNumber = 0;
                    salesOrderRowModel.Entity.ShippingDate = doleItem.Date;
                    salesOrderRowModel.Entity.CustomerReference = orderModel.Entity.CustomerReference;
                    salesOrderRowModel.ProductId = productId;

                    var newD = new Delivery();
                    // Delivery defaults come from the customer and the row; the destination is
                    // then matched by the item's DestinationCode against the customer's
                    // non-deleted destinations.
                    DeliveryModel.PopulateWithDefaults(newD, orderModel.Entity.CustomerId, salesOrderRowModel.Entity);
                    var destination = await dbContext.CustomersDestinations.Where(x => !x.IsDeleted
                                                            && x.Destination.ExternalCode == doleItem.DestinationCode
                                                            && x.CustomerId == customer.Id)
                                                            .Select(x => x.Destination).FirstOrDefaultAsync();

                    newD.CallOffReference = doleItem.CallOff;
                    newD.DestinationId = destination?.Id ?? 0;

                    // The delivery is added even when no destination matched, in which case
                    // DestinationId is 0.
                    salesOrderRowModel.Entity.Deliveries.Add(newD);
                    salesOrderRowModel.Quantity = orderQuantity;

                    // The price comes from the customer's sales catalog for product, quantity and
                    // currency, with the item date as both dates; a null CurrencyId becomes 0, and
                    // the catalog row output is not used.
                    var price = SalesCatalogRowHelper.GetSalesCatalogRowLotPrice(
                         customer.Id,
                         default,
                         salesOrderRowModel.Entity.CurrencyId.GetValueOrDefault(),
                         productId,
                         orderQuantity,
                         out SalesCatalogRow sCatalog,
                         doleItem.Date,
                         doleItem.Date);
                    salesOrderRowModel.Entity.Price = price;

                    orderModel.Entity.SalesOrderRows.Add(salesOrderRowModel.Entity);
                }
                // Nothing is saved here; the returned entity carries its row and delivery in
                // memory.
                return orderModel.Entity;
            }
        }

        /// <summary>
        /// Builds an unsaved trip for a group whose items have GeneratedOrderId set, taking the
        /// date, driver and plate from the first item; First throws on an empty list. The driver is
        /// matched by Code to DrivingLicense and the carrier by LicensePlate; either id is 0 when
        /// not found, and Build receives it as is.
        /// </summary>
        public static async Task<Trip> GetTripFrom(List<DOLEItem> dOLEItems, ErpDatabaseContainer dbContext)
        {
            var doleitem = dOLEItems.First();

            var driverId = dbContext.Drivers.Where(x => !x.IsDeleted && x.Code == doleitem.DrivingLicense)
                  .Select(x => x.Id).FirstOrDefault();
            var carrierId = dbContext.Carriers.Where(x => !x.IsDeleted && x.LicensePlate == doleitem.LicensePlate)
                .Select(x => x.Id).FirstOrDefault();

            // Only when both ids are found is a carrier-driver link ensured; it is checked and
            // saved through a separate context, apart from any pending changes in dbContext.
            if (!MathExtensions.IsNullOrZero(driverId) && !MathExtensions.IsNullOrZero(carrierId))
            {
                using (var tmpDbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var exists = await tmpDbContext.CarriersDrivers.Where(x => x.CarrierId == carrierId && x.DriverId == driverId && !x.IsDeleted).AnyAsync();
                    if (!exists)
                    {
                        tmpDbContext.CarriersDrivers.Add(new CarrierDriver()
                        {
                            DriverId = driverId,
                            CarrierId = carrierId
                        });
                        await tmpDbContext.SaveChangesAsync();
                    }
                }
            }

            var trip = TripModel.Build(doleitem.Date, carrierId, driverId, doleitem.LicensePlate, string.Empty, false, false);

            var importedOrders = dOLEItems.Select(x => x.GeneratedOrderId).ToList();
            // Orders are loaded together with their rows and deliveries in one query, by the
            // items' generated ids.
            var dbOrders = dbContext.Orders.Include("SalesOrderRows").Include("SalesOrderRows.Deliveries").Where(x => importedOrders.Contains(x.Id)).ToList();

            // Sequence numbers run across all orders, rows and deliveries; for example, two orders
            // with two live deliveries each give sequences 0, 1, 2, 3.
            int i = 0;
            foreach (var o in dbOrders)
            {
                foreach (var item in o.SalesOrderRows.Where(x => !x.IsDeleted))
                {
                    foreach (var delivery in item.Deliveries.Where(x => !x.IsDeleted))
                    {
                        using (var rowModel = new TripRowModel(new TripRow()))
                        {

                            // The deposit query does not depend on the delivery. It takes the
                            // first non-deleted deposit that is a trip departure or has a
                            // non-deleted "Prodotto Finito" location, so every row gets the same
                            // deposit, or 0 when none exists.
                            var DepositId = dbContext.Deposits.Where(x => !x.IsDeleted &&
                                      (
                                      x.IsTripDeparture ||
                                      x.DepositLocations.Where(y => !y.IsDeleted && y.LocationTypeIdComboBoxItem.Name == "Prodotto Finito").FirstOrDefault() != null
                                      )).Select(x => x.Id).FirstOrDefault();

                            rowModel.DepositId = DepositId;

                            // Distance comes from the first of destination, plant or deposit that
                            // the delivery has set; for example, DestinationId null and PlantId 5
                            // reads plant 5's Distance. A missing record or a null distance gives
                            // 0.
                            var kilometersDistance = (delivery.DestinationId == null ? delivery.PlantId == null ? delivery.DepositId == null ? 0 : dbContext.Deposits
                                .FirstOrDefault(x => x.Id == delivery.DepositId)?.Distance : dbContext.Plants.FirstOrDefault(x => x.Id == delivery.PlantId)?.Distance
                                : dbContext.Destinations.FirstOrDefault(x => x.Id == delivery.DestinationId)?.Distance) ?? 0;

                            rowModel.Entity.Sequence = i;
                            rowModel.Entity.DeliveryId = delivery.Id;
                            rowModel.Entity.ShippingQuantity = delivery.ShippingQuantity;
                            rowModel.Entity.DestinationId = delivery.DestinationId;
                            rowModel.Entity.PlantId = delivery.PlantId;
                            rowModel.Entity.HolderDepositId = delivery.DepositId;
                            rowModel.Entity.DeliveryModeId = delivery.DeliveryModeId;
                            rowModel.Entity.Distance = kilometersDistance;

                            // The transport type is copied from the delivery's sales order row
                            // only when the delivery has a nonzero row id.
                            if (!delivery.SalesOrderRowId.IsNullOrZero())
                            {
                                rowModel.Entity.TransportTypeId = delivery.SalesOrderRow.TransportTypeId;
                            }

                            using (var deliveryModel = new DeliveryModel(delivery))
                            {
                                // Volume is rounded to four decimals; for example, 2.345678
                                // becomes 2.3457.
                                rowModel.Entity.TruckloadM3 = Math.Round(deliveryModel.TotalM3, decimals: 4);
                            }


                            i++;

                            trip.TripRows.Add(rowModel.Entity);
                        }

                    }
                }
            }

            // The trip and its rows are returned unsaved, and the rows' TripId is not set here.
            return trip;
        }

        /// <summary>
        /// Saves one order per item and returns the saved ids and the failed items. Each failed
        /// check adds a message to the item's Errors and moves to the next item: unknown customer,
        /// no finished-product reference, unparsable quantity, zero or missing price, failed
        /// validation, or any exception. A successful save writes the new id into GeneratedOrderId.
        /// An item whose save returns null gets "Error Saving" but is put in neither list.
        /// </summary>
        private static async Task<(List<int>, List<DOLEItem>)> _importDOLEOrder(List<DOLEItem> items, ErpDatabaseContainer dbContext)
        {
            var orderIds = new List<int>();
            var erroItems = new List<DOLEItem>();
            foreach (var doleItem in items)
            {
                try
                {
                    using (var orderModel = new OrderModel(new Order()))
                    {
                        var customerCode = "C" + doleItem.CustomerCode; ;
                        // FirstOrDefault lets a missing customer be reported as an item error
                        // instead of throwing as in GetOrderFrom.
                        var customer = dbContext.Customers.Where(x => !x.IsDeleted && x.Code == customerCode).FirstOrDefault(); ;

                        if (customer == null)
                        {
                            doleItem.Errors.Add("Missing Customer");
                            erroItems.Add(doleItem);
                            continue;
                        }

                        var reference = (doleItem.ProductCustomerReference ?? string.Empty).Trim();
                        var productId = dbContext.ProductCustomerReferences.Where(x => !x.IsDeleted &&
                                                      x.Reference == reference
                                                      && x.CustomerId == customer.Id
                                                      && x.Product.ProductGroup.Material.ProductTypeIdComboBoxItem.Name == "Prodotto Finito"
                                                 ).Select(x => x.ProductId ?? 0).FirstOrDefault(); ;

                        // productId 0 covers both no matching reference and a reference whose
                        // product is null.
                        if (MathExtensions.IsNullOrZero(productId))
                        {
                            doleItem.Errors.Add("Missing Product: " + reference.Trim());
                            erroItems.Add(doleItem);
                            continue;
                        }

                        var tryParse = decimal.TryParse(doleItem.Quantity.ToString(), out decimal quantity);
                        decimal orderQuantity = default;

                        if (tryParse)
                        {
                            orderQuantity = quantity;
                        }
                        else
                        {
                            doleItem.Errors.Add("Missing Quantity");
                            erroItems.Add(doleItem);
                            continue;
                        }

                        orderModel.Entity.CustomerId = customer.Id;
                        orderModel.Entity.Date = doleItem.Date;
                        orderModel.Entity.IsLocked = false;
                        // Orders made here are attributed to user id 1, not to the session user.
                        orderModel.Entity.UserId = 1;
                        orderModel.Entity.CustomerReference = doleItem.CustomerReference;
                        orderModel.Entity.TypeId = OrderModel.FoldingCartonBoxesOrderId;

                        using (var salesOrderRowModel = new SalesOrderRowModel(new SalesOrderRow()))
                        {
                            SalesOrderRowModel.PopulateWithDefaults(salesOrderRowModel.Entity, orderModel.Entity);
                            SalesOrderRowModel.UpdateFromCustomer(customer.Id, default, salesOrderRowModel.Entity);

                            // The currency is set on the entity, which is where the price lookup
                            // below reads it.
                            salesOrderRowModel.Entity.CurrencyId = customer.CurrencyId;

                            salesOrderRowModel.Entity.VatId = dbContext.Products.Where(x => x.Id == productId)
                              .Select(x => x.VatId).FirstOrDefault();

                            if (salesOrderRowModel.Entity.VatId.IsNullOrZero())
                            {
                                salesOrderRowModel.Entity.VatId = dbContext.Vats.Where(x => !x.IsDeleted && x.IsDefault).Select(x => x.Id).FirstOrDefault();
                            }
                            if (salesOrderRowModel.Entity.VatId.IsNullOrZero())
                            {
                                salesOrderRowModel.Entity.VatId = dbContext.Vats.Where(x => !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                            }

                            salesOrderRowModel.Entity.RowNumber = 0;
                            salesOrderRowModel.Entity.ShippingDate = doleItem.Date;
                            salesOrderRowModel.Entity.CustomerReference = orderModel.Entity.CustomerReference;
                            salesOrderRowModel.ProductId = productId;

                            var newD = new Delivery();
                            DeliveryModel.PopulateWithDefaults(newD, orderModel.Entity.CustomerId, salesOrderRowModel.Entity);

                            var destination = dbContext.CustomersDestinations.Where(x => !x.IsDeleted
                                                            && x.Destination.ExternalCode == doleItem.DestinationCode
                                                            && x.CustomerId == customer.Id)
                                                            .Select(x => x.Destination).FirstOrDefault();

                            // A delivery is attached only when the destination code matches one of
                            // the customer's destinations; otherwise the row has no delivery and
                            // later yields no trip row.
                            if (destination != null)
                            {
                                newD.DestinationId = destination.Id;
                                salesOrderRowModel.Entity.Deliveries.Add(newD);
                            }

                            salesOrderRowModel.Quantity = orderQuantity;
                            var price = SalesCatalogRowHelper.GetSalesCatalogRowLotPrice(
                                 customer.Id,
                                 default,
                                 salesOrderRowModel.Entity.CurrencyId.GetValueOrDefault(),
                                 productId,
                                 orderQuantity,
                                 out SalesCatalogRow sCatalog,
                                 doleItem.Date,
                                 doleItem.Date);
                            salesOrderRowModel.Entity.Price = price;

                            // A zero or null price rejects the item; continue leaves the using
                            // block, which disposes the row model, and the order is not saved.
                            if (MathExtensions.IsNullOrZero(salesOrderRowModel.Entity.Price))
                            {
                                doleItem.Errors.Add("Cannot find price");
                                erroItems.Add(doleItem);
                                continue;
                            }

                            orderModel.Entity.SalesOrderRows.Add(salesOrderRowModel.Entity);
                        }

                        // After a failed Validate, each message in orderModel.Errors is copied to
                        // the item before it joins the error list.
                        if (orderModel.Validate())
                        {
                            // The saved record's id is what _createDOLETrip later loads back
                            // through the same context.
                            var record = orderModel.Save(dbContext);

                            if (record != null)
                            {
                                doleItem.GeneratedOrderId = record.Id;
                                orderIds.Add(record.Id);
                            }
                            else
                            {
                                doleItem.Errors.Add("Error Saving");
                            }
                        }
                        else
                        {
                            foreach (ValidationFailure err in orderModel.Errors)
                            {
                                doleItem.Errors.Add(err.ErrorMessage);
                            }

                            erroItems.Add(doleItem);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception is recorded only as "Exception"; the item joins the error list
                    // and the loop goes on with the next item.
                    doleItem.Errors.Add("Exception");
                    erroItems.Add(doleItem);
                }
            }
            return (orderIds, erroItems);
        }

        /// <summary>
        /// Creates a trip for a group's saved orders and saves one trip row per non-deleted
        /// delivery of their non-deleted rows. The driver is matched by Name1 to the first item's
        /// ConductorName, and the carrier is the first non-deleted carrier linked to that driver.
        /// Each failed lookup throws with a message, and rows saved before a later throw stay
        /// saved.
        /// </summary>
        private static async Task _createDOLETrip(List<int> importedOders, List<DOLEItem> doleitems, ErpDatabaseContainer dbContext)
        {
            var doleitem = doleitems.First();

            var driverId = dbContext.Drivers.Where(x => !x.IsDeleted && x.Name1 == doleitem.ConductorName)
             .Select(x => x.Id).FirstOrDefault();

            if (MathExtensions.IsNullOrZero(driverId))
            {
                throw new Exception("conductor no encontrado");
            }

            var carrier = dbContext.CarriersDrivers.Where(x => !x.IsDeleted && x.DriverId == driverId)
                .Select(x => x.Carrier).FirstOrDefault();

            if (carrier == null)
            {
                throw new Exception("transportista no encontrado");
            }

            // Build gets the carrier's plate and trailer plate, with empty text in place of null
            // ones; a null result throws.
            var trip = TripModel.Build(doleitem.Date, carrier?.Id ?? 0, driverId, carrier?.LicensePlate ?? string.Empty, carrier.TrailerLicensePlate ?? string.Empty, false, true);
            if (trip == null)
            {
                throw new Exception("no puedo construir el viaje");
            }

            var dbOrders = dbContext.Orders.Include("SalesOrderRows").Include("SalesOrderRows.Deliveries").Where(x => importedOders.Contains(x.Id)).ToList();

            int i = 0;
            foreach (var o in dbOrders)
            {
                foreach (var item in o.SalesOrderRows.Where(x => !x.IsDeleted))
                {
                    foreach (var delivery in item.Deliveries.Where(x => !x.IsDeleted))
                    {
                        using (var rowModel = new TripRowModel(new TripRow()))
                        {

                            var DepositId = dbContext.Deposits.Where(x => !x.IsDeleted &&
                                     (
                                     x.IsTripDeparture ||
                                     x.DepositLocations.Where(y => !y.IsDeleted && y.LocationTypeIdComboBoxItem.Name == "Prodotto Finito").FirstOrDefault() != null
                                     )).Select(x => x.Id).FirstOrDefault();

                            // A missing deposit throws here instead of leaving 0 as GetTripFrom
                            // does; since the query is the same for every delivery, it fails on
                            // the first delivery or not at all.
                            if (MathExtensions.IsNullOrZero(DepositId))
                            {
                                throw new Exception("depósito faltante");
                            }

                            rowModel.DepositId = DepositId;

                            var kilometersDistance = (delivery.DestinationId == null ? delivery.PlantId == null ? delivery.DepositId == null ? 0 : dbContext.Deposits
                                .FirstOrDefault(x => x.Id == delivery.DepositId)?.Distance : dbContext.Plants.FirstOrDefault(x => x.Id == delivery.PlantId)?.Distance
                                : dbContext.Destinations.FirstOrDefault(x => x.Id == delivery.DestinationId)?.Distance) ?? 0;

                            // Rows point to the trip through the Id of the trip Build returned.
                            rowModel.Entity.TripId = trip.Id;
                            rowModel.Entity.Sequence = i;
                            rowModel.Entity.DeliveryId = delivery.Id;
                            rowModel.Entity.ShippingQuantity = delivery.ShippingQuantity;
                            rowModel.Entity.DestinationId = delivery.DestinationId;
                            rowModel.Entity.PlantId = delivery.PlantId;
                            rowModel.Entity.HolderDepositId = delivery.DepositId;
                            rowModel.Entity.DeliveryModeId = delivery.DeliveryModeId;
                            rowModel.Entity.Distance = kilometersDistance;

                            if (!delivery.SalesOrderRowId.IsNullOrZero())
                            {
                                rowModel.Entity.TransportTypeId = delivery.SalesOrderRow.TransportTypeId;
                            }

                            using (var deliveryModel = new DeliveryModel(delivery))
                            {
                                rowModel.Entity.TruckloadM3 = Math.Round(deliveryModel.TotalM3, decimals: 4);
                            }

                            // Each row is validated and saved on its own; an invalid row or a null
                            // save record throws and stops the remaining rows.
                            var valid = rowModel.Validate();
                            if (valid)
                            {
                                var record = rowModel.Save(dbContext);
                                if (record == null)
                                {
                                    throw new Exception("no se puede guardar la fila del viaje");
                                }
                            }
                            else
                            {
                                throw new Exception("no se puede guardar la fila del viaje, Error de validacion");
                            }


                            // The sequence advances only after a successful save, so saved rows
                            // are numbered 0, 1, 2 and so on without gaps.
                            i++;
                        }
                    }
                }
            }
        }
    }
}
