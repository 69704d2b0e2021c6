/*
 * Decides whether a purchase order can be created for a trip, and builds one. The two
 * CanCreatePurchaseOrder overloads and IsCreatePurchaseOrderEnabled first check that two app
 * settings are non-blank. The context-taking CanCreatePurchaseOrder overload also looks for an
 * undeleted order already tied to the trip. CreatePurchaseOrderFromTrip loads the trip with its
 * carrier, supplier, vehicle type and rows, fills a PurchaseOrderModel, adds one descriptive row
 * through _createPurchaseOrderRowFromTripRow and saves through the caller's context. When the
 * trip's own costs sum to zero, the row price comes from _getTransportCost, which reads trip-row
 * parameters from the views database, asks TripCostsHelper for an estimate and, when a tariff rule
 * matched, an extra cost based on the count from _getTotalDestinations.
 */
using ERP.Database;
using ERP.Database.Views;
using ERP.Core.Components;
using ERP.Core.Models;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core
{
    public static class TripHelper
    {
        /// <summary>
        /// Chiamato da BindActionMenues() e da AttachCommands() quando manca l'entity, restituisce la situazione relativa alla disponibilità del pulsante.
        /// </summary>
        /// <remarks>Se viene restituito false, la voce viene nascosta</remarks>
        /// <returns>True: il pulsante è abilitato, False: il pulsante è disabilitato (il flag Visibility è false)</returns>
        public static async Task<bool> CanCreatePurchaseOrder(int tripId)
        {
            // Both settings are read again on every call, and a blank or whitespace value for
            // either one disables the action before any database context is opened.
            var productCode = AppSettings.GetValue("Trips.PurchaseOrderRowDescriptiveProductCode");
            var purchaseOrderReasonCode = AppSettings.GetValue("Trips.PurchaseOrderReasonCode");

            //restituire false se non si sono configurati
            if (string.IsNullOrWhiteSpace(productCode) || string.IsNullOrWhiteSpace(purchaseOrderReasonCode))
            {
                return false;
            }

            // verifica sulla creazione degli ordini
            using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The context is opened on the selected connection string and awaited inside the
                // using block, so it stays alive until the existence query has finished and is
                // disposed afterwards.
                return await CanCreatePurchaseOrder(tripId, dbContext);
            }
        }

        /// <summary>
        /// Restituisce true se è abilitata la creazione dell'ordine di acquisto dal viaggio
        /// </summary>
        public static async Task<bool> IsCreatePurchaseOrderEnabled(int tripId, ErpDatabaseContainer dbContext)
        {
            // Only the configuration is checked here; tripId and dbContext are not consulted, so
            // this returns true even when the trip already has an order.
            var productCode = AppSettings.GetValue("Trips.PurchaseOrderRowDescriptiveProductCode");
            var purchaseOrderReasonCode = AppSettings.GetValue("Trips.PurchaseOrderReasonCode");

            //restituire false se non si sono configurati
            if (string.IsNullOrWhiteSpace(productCode) || string.IsNullOrWhiteSpace(purchaseOrderReasonCode))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Chiamato da BindActionMenues() e da AttachCommands() quando l'entity è disponibile, restituisce la situazione relativa alla disponibilità del pulsante.
        /// </summary>
        /// <remarks>Se viene restituito false, la voce viene nascosta</remarks>
        /// <returns>True: il pulsante è abilitato, False: il pulsante è disabilitato (il flag Visibility è false)</returns>
        public static async Task<bool> CanCreatePurchaseOrder(int tripId, ErpDatabaseContainer dbContext)
        {
            var productCode = AppSettings.GetValue("Trips.PurchaseOrderRowDescriptiveProductCode");
            var purchaseOrderReasonCode = AppSettings.GetValue("Trips.PurchaseOrderReasonCode");

            if (string.IsNullOrWhiteSpace(productCode) || string.IsNullOrWhiteSpace(purchaseOrderReasonCode))
            {
                return false;
            }

            // verifica esistenza ordine di acquisto
            var orderExists = await dbContext.PurchaseOrders.AnyAsync(x => !x.IsDeleted && x.TripId == tripId);

            // Soft-deleted orders are ignored, so deleting the trip's order makes the action
            // available again, while any undeleted order with this TripId makes the result false.
            return !orderExists;
        }

        public static async Task<bool> CreatePurchaseOrderFromTrip(ErpDatabaseContainer dbContext, int tripId)
        {
            // The settings are checked here as well, so calling this directly without the Can
            // check still returns false when either one is blank, before the trip is loaded.
            var productCode = AppSettings.GetValue("Trips.PurchaseOrderRowDescriptiveProductCode");
            var purchaseOrderReasonCode = AppSettings.GetValue("Trips.PurchaseOrderReasonCode");

            if (string.IsNullOrWhiteSpace(productCode) || string.IsNullOrWhiteSpace(purchaseOrderReasonCode))
            {
                return false;
            }

            // carica il viaggio selezionato
            var trip = await dbContext.Trips
                .Include(nameof(Trip.Carrier) + "." + nameof(Carrier.Supplier))
                .Include(nameof(Trip.Carrier) + "." + nameof(Carrier.VehicleType))
                .Include(nameof(Trip.TripRows))
                .FirstOrDefaultAsync(x => x.Id == tripId)
            ;

            // verifica la connessione al fornitore
            if (trip.Carrier == null
                || trip.Carrier.Supplier == null)
            {
                // A carrier with no linked supplier, or no carrier at all, gives false and nothing
                // is created.
                return false;
            }

            // verifica se il flag "Crea doc. da passaggio" del fornitore è abiitato
            if (!trip.Carrier.Supplier.CreatePurchaseOrderFromTrip)
            {
                // When the supplier has opted out, the result is true with no order created, so
                // true means either that an order was saved or that none was required.
                return true;
            }

            // trova l'ordine di acquisto motivo
            var purchaseOrderReasonId = await (from x in dbContext.PurchaseOrderReasons
                                               where !x.IsDeleted && x.Code == purchaseOrderReasonCode
                                               select x.Id)
                                              .FirstOrDefaultAsync();

            using (var purchaseOrderModel = new PurchaseOrderModel(new PurchaseOrder()))
            {
                // Properties are initialized first, and the supplier, trip, reason and deposit are
                // then assigned over them.
                purchaseOrderModel.InitializeProperties(false);
                purchaseOrderModel.SupplierId = trip.Carrier.SupplierId.Value;
                purchaseOrderModel.Entity.TripId = trip.Id;
                // If no undeleted reason carries the configured code, FirstOrDefault on the int
                // ids yields 0 here.
                purchaseOrderModel.Entity.PurchaseOrderReasonId = purchaseOrderReasonId;
                // The deposit comes from the undeleted trip row with the lowest Sequence; for
                // example, rows with sequences 3, 1 and 2 give the deposit of the row with
                // sequence 1.
                purchaseOrderModel.Entity.DepositId = trip.TripRows
                    .Where(x => !x.IsDeleted)
                    .OrderBy(x => x.Sequence)
                    .FirstOrDefault()
                    .DepositId;

                // Creazione della riga descrittiva
                var createPurchaseOrderRowResult = await _createPurchaseOrderRowFromTripRow(dbContext, trip, purchaseOrderModel, productCode);

                // A false result from row creation, which covers any exception raised inside it,
                // returns before Save, so no order is persisted.
                if (!createPurchaseOrderRowResult)
                {
                    return false;
                }

                // salvataggio dell'ordine
                var newId = purchaseOrderModel.Save(dbContext);
                // Save returns a nullable id, and null is treated as a failed save.
                if (newId == null)
                {
                    return false;
                }
            }

            // Reached only after a successful save.
            return true;
        }

        /// <summary>
        /// Builds exactly one row, with RowNumber 1 and quantity 1 in the main, alternative and
        /// invoice units, priced from the trip's costs. Any exception is caught and reported as
        /// false, including the one raised when no product matches the code and product.Id is read.
        /// </summary>
        private static async Task<bool> _createPurchaseOrderRowFromTripRow(ErpDatabaseContainer dbContext, Trip trip, PurchaseOrderModel purchaseOrderModel, string productCode)
        {
            try
            {
                using (var purchaseOrderRowModel = new PurchaseOrderRowModel(new PurchaseOrderRow()))
                {
                    var product = await dbContext.Products.Where(x => !x.IsDeleted && x.Code == productCode).FirstOrDefaultAsync();

                    // The order is not saved yet and has no key, so the row is linked through the
                    // navigation property instead of by id.
                    purchaseOrderRowModel.Entity.PurchaseOrder = purchaseOrderModel.Entity;
                    purchaseOrderRowModel.Entity.RowNumber = 1;
                    purchaseOrderRowModel.Entity.ProductId = product.Id;
                    purchaseOrderRowModel.Entity.ProductCategoryId = product.ProductCategoryId;
                    purchaseOrderRowModel.Entity.Description1 = product.Description1;
                    purchaseOrderRowModel.Entity.Description2 = product.Description2;
                    purchaseOrderRowModel.Entity.Description3 = product.Description3;
                    // Missing product dimensions become 0.
                    purchaseOrderRowModel.Entity.Dimension1 = product.Dimension1.GetValueOrDefault();
                    purchaseOrderRowModel.Entity.Dimension2 = product.Dimension2.GetValueOrDefault();
                    purchaseOrderRowModel.Entity.Dimension3 = product.Dimension3.GetValueOrDefault();
                    purchaseOrderRowModel.Entity.MainQuantity = decimal.One;
                    purchaseOrderRowModel.Entity.MainMeasureUnitId = product.MainMeasureUnitId;
                    purchaseOrderRowModel.Entity.AlternativeQuantity = decimal.One;
                    purchaseOrderRowModel.Entity.AlternativeMeasureUnitId = product.AlternativeMeasureUnitId;
                    purchaseOrderRowModel.Entity.InvoiceQuantity = decimal.One;
                    // The invoice unit copies the main measure unit, not the alternative one.
                    purchaseOrderRowModel.Entity.InvoiceMeasureUnitId = product.MainMeasureUnitId;
                    purchaseOrderRowModel.Entity.DeliveryDate = DateTime.Today;
                    // Both discounts come from the product category and supplier pair. A product
                    // without a category gets 0 for each.
                    purchaseOrderRowModel.Entity.Discount1 = product.ProductCategoryId == null
                        ? Decimal.Zero
                        : ProductCategoryDiscountModel.GetSupplierRowDiscount1((int)product.ProductCategoryId, purchaseOrderModel.Entity.SupplierId);
                    purchaseOrderRowModel.Entity.Discount2 = product.ProductCategoryId == null
                        ? Decimal.Zero
                        : ProductCategoryDiscountModel.GetSupplierRowDiscount2((int)product.ProductCategoryId, purchaseOrderModel.Entity.SupplierId);
                    purchaseOrderRowModel.Entity.IsClosed = false;
                    purchaseOrderRowModel.Entity.VatId = product.VatId;
                    // The unit value is the trip's transport cost plus its extra cost; for
                    // example, 250 + 30 gives 280.
                    purchaseOrderRowModel.Entity.ValuePerUnit = trip.TransportCost + trip.ExtraCost;
                    // The invoice value is copied before the fallback below runs, so when the
                    // fallback recalculates ValuePerUnit, the invoice value keeps the earlier
                    // figure.
                    purchaseOrderRowModel.Entity.InvoiceValuePerUnit = purchaseOrderRowModel.ValuePerUnit;

                    // The cast to a nullable decimal lets the IsNullOrZero extension apply; a sum
                    // of zero triggers the estimated transport cost.
                    if (((decimal?)purchaseOrderRowModel.ValuePerUnit).IsNullOrZero())
                    {
                        // se l'importo del documento è NULL o ZERO lo calcolo e lo imposto
                        purchaseOrderRowModel.ValuePerUnit = Math.Round(await _getTransportCost(trip, dbContext), ProductTransactionHelpers.GetProductPriceDecimals(purchaseOrderRowModel.ProductId.Value));
                    }

                    // The row joins the order's collection and is written when the order is saved.
                    purchaseOrderModel.Entity.PurchaseOrderRows.Add(purchaseOrderRowModel.Entity);

                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Restituisce il costo di trasporto calcolato in base ai parametri
        /// </summary>
        private static async Task<decimal> _getTransportCost(Trip trip, ErpDatabaseContainer dbContext)
        {
            // The estimate and the extra cost both start at 0, and the result is their sum.
            decimal estimatedCost = default;
            decimal extraLineCost = default;
            using (var viewsDbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                // Prendo le righe del viaggio
                var tripRowIds = trip.TripRows
                    .Where(x => !x.IsDeleted)
                    .Select(x => x.Id)
                    .ToList();

                // Ottengo i parametri per il calcolo
                var tripRowItems = viewsDbContext.TripRowsEditableList
                    .Where(x => tripRowIds.Contains(x.Id))
                    .ToList();

                // The farthest stop sets the distance, while M2 treats a null as 0 and M3 is
                // summed as it stands.
                var distance = tripRowItems.Max(x => x.Distance);
                var m2 = tripRowItems.Sum(x => x.ScheduledM2.GetValueOrDefault());
                var m3 = tripRowItems.Sum(x => x.ScheduledM3);
                // The tariff lookup uses the city, area, customer and quality of the row at the
                // maximum distance; First takes the first such row if several match.
                var estimateCostParams = tripRowItems
                    .Where(x => x.Distance == distance) // è previsto un solo destinatario con quella distanza (i duplicati consentiti sono solo per destinatari di altri gruppi)
                    .Select(x => new { x.CityId, x.TransportAreaId, x.CustomerId, x.QualityCode })
                    .First();

                // Recupero parametri di calcolo che non sono presenti nella tabella viste
                var flute = (from x in dbContext.Qualities
                             where !x.IsDeleted && x.Code == estimateCostParams.QualityCode
                             select x.FluteId).FirstOrDefault();

                // A null estimate becomes 0, and a missing TransportAreaId is passed as area 0.
                // The out values carry the matched rule and the catalog type, which the extra-cost
                // step needs.
                estimatedCost = TripCostsHelper.GetEstimateCosts(
                    customerId: estimateCostParams.CustomerId, supplierId: (int)trip.Carrier.SupplierId,
                    vehicleTypeId: trip.Carrier.VehicleTypeId,
                    distance: distance, cityId: estimateCostParams.CityId, areaId: estimateCostParams.TransportAreaId ?? 0,
                    totalM2: m2, totalM3: m3, flute,
                    dbContext,
                    out int estimateCostsRuleId, out TransportCatalogType transportCatalogType
                ) ?? 0;

                // With a rule id of 0 the extra cost stays 0 and only the estimate is returned.
                if (estimateCostsRuleId != 0)
                {
                    // Se il trasporto è stato trovato a tariffario calcolo l'extra costo
                    int totalDestination = await _getTotalDestinations(dbContext, tripRowItems);
                    // The deposit count includes null as one distinct value; for example, deposit
                    // ids 5, 5 and null count as 2.
                    var extraCost = TripCostsHelper.GetExtraCost(
                        estimateCostsRuleId, estimatedCost, totalDestination, 0,
                        distinctDepositsCount: tripRowItems.Select(x => x.HolderDepositId).Distinct().Count(),
                        vehicleCode: trip.Carrier.VehicleType.Code, transportCatalogType,
                        dbContext
                    );

                    // Either condition copies ExtraCostAmount; otherwise the extra line cost stays
                    // at 0.
                    if (extraCost.ExtraCostAmount != default(decimal) || extraCost.ExtraCostAdjustmentList != default)
                    {
                        extraLineCost = extraCost.ExtraCostAmount;
                    }
                }
            }

            // For example, an estimate of 400 with an extra cost of 60 returns 460.
            return estimatedCost + extraLineCost;
        }

        /// <summary>
        /// Counts distinct stops by their formatted address text rather than by id, so different
        /// records at the same address count once.
        /// </summary>
        private static async Task<int> _getTotalDestinations(ErpDatabaseContainer dbContext, List<TripRowItem> tripRowItems)
        {
            // Rows with a destination are counted by destination id.
            var destinationIds = tripRowItems
                .Where(x => x.DestinationId != null)
                .Select(x => (int)x.DestinationId)
                .Distinct()
                .ToList()
            ;

            // Rows without a destination fall back to their customer.
            var customerIds = tripRowItems
                .Where(x => x.DestinationId == null)
                .Select(x => x.CustomerId)
                .Distinct()
                .ToList()
            ;

            // Plants are counted when they are set.
            var plantIds = tripRowItems
               .Where(x => x.PlantId != null)
               .Select(x => (int)x.PlantId)
               .Distinct()
               .ToList()
            ;

            // A supplier is counted only for rows that have no plant.
            var supplierIds = tripRowItems
               .Where(x => x.PlantId == null && x.SupplierId != null)
               .Select(x => (int)x.SupplierId)
               .Distinct()
               .ToList()
            ;

            // Holder deposits are counted when they are set.
            var depositIds = tripRowItems
               .Where(x => x.HolderDepositId != null)
               .Select(x => (int)x.HolderDepositId)
               .Distinct()
               .ToList()
            ;

            // When no deposit has that code, FirstOrDefault yields 0. Remove drops a single
            // occurrence, which is enough because the list is already distinct.
            if (CustomizedCode.IsBRAVIVIO())
            {
                var mpfID = dbContext.Deposits.Where(x => x.Code == "MPF").Select(x => x.Id).FirstOrDefault(); //estrazione ID deposito
                if (depositIds.Contains(mpfID)) //svuoto se è presente il codice di deposito perchè sarebbe sempre 1 dest in più unit
                {
                    depositIds.Remove(mpfID);
                }
            }

            var destinationAddressList = new List<string>();
            // Each query runs when its results are added. Every entry is formatted as trimmed
            // address, comma, trimmed postal code and city id, so stray surrounding spaces do not
            // create separate entries.
            destinationAddressList.AddRange(dbContext.Destinations.Where(x => destinationIds.Contains(x.Id)).Select(x => x.Address.Trim() + ", " + x.Cap.Trim() + " " + x.CityId));
            destinationAddressList.AddRange(dbContext.Customers.Where(x => customerIds.Contains(x.Id)).Select(x => x.Address.Trim() + ", " + x.Cap.Trim() + " " + x.CityId));
            destinationAddressList.AddRange(dbContext.Plants.Where(x => plantIds.Contains(x.Id)).Select(x => x.Address.Trim() + ", " + x.Cap.Trim() + " " + x.CityId));
            destinationAddressList.AddRange(dbContext.Suppliers.Where(x => supplierIds.Contains(x.Id)).Select(x => x.Address.Trim() + ", " + x.Cap.Trim() + " " + x.CityId));
            destinationAddressList.AddRange(dbContext.Deposits.Where(x => depositIds.Contains(x.Id)).Select(x => x.Address.Trim() + ", " + x.Cap.Trim() + " " + x.CityId));

            // Distinct uses the default ordinal, case-sensitive string equality, so addresses that
            // differ only in letter case count as separate stops.
            return destinationAddressList.Distinct().Count();
        }

        /// <summary>
        /// Restituisce il <see cref="CityId"/> della destinazione della riga se settata, oppure del luogo di partenza/carico (in ordine di settaggio)
        /// </summary>
        private static int _getCityIdFromTripRow(TripRow tripRow, ErpDatabaseContainer dbContext)
        {
            // The destination takes priority, then the plant, then the holder deposit. A zero id
            // counts as unset, and the navigation properties must already be loaded.
            if (!tripRow.DestinationId.IsNullOrZero())
            {
                return tripRow.Destination.CityId;
            }

            if (!tripRow.PlantId.IsNullOrZero())
            {
                return tripRow.Plant.CityId;
            }

            return tripRow.HolderDeposit.CityId;
        }

        /// <summary>
        /// Restituisce il <see cref="Destination.Distance"/> maggiore
        /// </summary>
        private static async Task<decimal> _getActualDistance(ObservableCollection<TripRow> tripRows, ErpDatabaseContainer dbContext)
        {
            // DefaultIfEmpty makes an empty group give 0 instead of throwing, and null distances
            // count as 0. The result is the largest of the three maxima; for example, destinations
            // at 120, no plants and deposits at 40 give 120.
            var destinationDistance = tripRows.Where(x => !x.IsDeleted && x.DestinationId != null).Select(x => x.Destination.Distance.GetValueOrDefault()).DefaultIfEmpty().Max();
            var plantsDistance = tripRows.Where(x => !x.IsDeleted && x.PlantId != null).Select(x => x.Plant.Distance.GetValueOrDefault()).DefaultIfEmpty().Max();
            var depositsDistance = tripRows.Where(x => !x.IsDeleted && x.HolderDepositId != null).Select(x => x.HolderDeposit.Distance.GetValueOrDefault()).DefaultIfEmpty().Max();
            var bestDistance = Math.Max(destinationDistance, plantsDistance);
            bestDistance = Math.Max(bestDistance, depositsDistance);
            return bestDistance;
        }
    }
}
