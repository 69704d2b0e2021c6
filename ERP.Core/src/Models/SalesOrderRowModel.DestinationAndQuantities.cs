/*
 * Derives display and quantity values for one sales order row, reading the database through a new
 * container opened and disposed inside each getter. The row's "first" destination comes from its
 * earliest live delivery by shipping date; several properties then read that destination's code,
 * name, city, timetables or telephone contact. A production order row is tied to this row when its
 * ProductionOrderId equals the row's SalesOrderId and its RowNumber matches, usually also
 * requiring a live row whose order is locked. Shipped, returned, purchased and quality-deposit
 * quantities are summed from product transaction rows, a stock function or deposit stock, and
 * ReturnedQuantity, PurchasedQuantity and QualityDepositsStockQuantity keep their computed value
 * in nullable fields.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using TomsToolbox.Essentials;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    public partial class SalesOrderRowModel : BaseModel<SalesOrderRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Destinazione primogenita: prima destinazione tra quelle delle righe in consegna
        /// </summary>
        public Destination FirstDestination
        {
            // The related entities are loaded eagerly so callers can still read the city chain,
            // vehicle type and timetables after the container is disposed.
            get
            {
                using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The check runs on the in-memory delivery collection, so a row with no live
                    // deliveries in memory returns null even if stored deliveries exist.
                    if (Entity.Deliveries.Where(x => !x.IsDeleted).Any())
                    {
                        // The stored delivery with the earliest ShippingDate decides the
                        // destination; ties are left to the database ordering.
                        Delivery firstDelivery = container.Deliveries
                            .Where(x => !x.IsDeleted && x.SalesOrderRowId == Entity.Id)
                            .OrderBy(x => x.ShippingDate)
                            .FirstOrDefault();

                        // No stored delivery while live ones exist in memory means the deliveries
                        // are not yet saved, so the first in-memory live delivery is used instead.
                        if (firstDelivery == null)
                        {
                            Delivery entityDelivery = Entity.Deliveries.Where(x => !x.IsDeleted).FirstOrDefault();

                            if (entityDelivery == null)
                            {
                                return null;
                            }

                            // IsNullOrZero treats both null and 0 as "no destination"; in either
                            // case the result is null.
                            if (!entityDelivery.DestinationId.IsNullOrZero())
                            {
                                return container.Destinations.Include(target => target.City.Province.Region.Country)
                                    .Include(target => target.VehicleType)
                                    .Include(x => x.DestinationTimetables)
                                    .Where(x => !x.IsDeleted && x.Id == entityDelivery.DestinationId)
                                    .FirstOrDefault();
                            }

                            return null;
                        }

                        // Reached only with a stored first delivery.
                        return container.Destinations.Include(target => target.City.Province.Region.Country)
                                    .Include(target => target.VehicleType)
                                    .Include(x => x.DestinationTimetables)
                                    .Where(x => !x.IsDeleted && x.Id == firstDelivery.DestinationId)
                                    .FirstOrDefault();
                    }

                    return null;
                }
            }
        }

        /// <summary>
        /// Maps 1 to Monday through 7 to Sunday, returning the localized name with the English text
        /// as fallback; for example 3 gives the Wednesday resource.
        /// </summary>
        private string _getDay(int weekday)
        {
            // Zero and values above 7 give an empty string here; negative values reach the switch
            // default and also give an empty string.
            if(((int?)weekday).IsNullOrZero()|| weekday > 7)
            {
                return string.Empty;
            }

            switch (weekday)
            {
                case 1: return App.Resources.GetByKey("DaysOfTheWeek.Monday", "Monday");
                case 2: return App.Resources.GetByKey("DaysOfTheWeek.Tuesday", "Tuesday");
                case 3: return App.Resources.GetByKey("DaysOfTheWeek.Wednesday", "Wednesday");
                case 4: return App.Resources.GetByKey("DaysOfTheWeek.Thursday", "Thursday");
                case 5: return App.Resources.GetByKey("DaysOfTheWeek.Friday", "Friday");
                case 6: return App.Resources.GetByKey("DaysOfTheWeek.Saturday", "Saturday");
                case 7: return App.Resources.GetByKey("DaysOfTheWeek.Sunday", "Sunday");
                default: return string.Empty;
            }
        }
        
        /// <summary>
        /// Fasce orarie di consegna/carico della destinazione primogenita
        /// </summary>
        public List<object> FirstDestinationTimeTables 
        { 
            // Each call to FirstDestination runs its own queries, so this getter queries twice
            // when a destination exists; it returns null rather than an empty list when none is
            // found.
            get
            {
                if(FirstDestination != null)
                {
                    var timeTables = new List<object>();
                    // Only live timetables are listed, each projected into an anonymous object
                    // holding day names and formatted hours.
                    foreach (var destinationTimetable in FirstDestination.DestinationTimetables.Where(x=>!x.IsDeleted))
                    {
                        // "##" drops leading zeros, so 8:05 shows as "8 : 05", 14:30 as "14 : 30",
                        // and a zero hour prints as nothing before the colon.
                        timeTables.Add(new
                        {
                            StartDay = _getDay(destinationTimetable.StartWeekDay),
                            EndDay = _getDay(destinationTimetable.EndWeekDay),
                            StartHour = destinationTimetable.StartHour.Hours.ToString("##") + " : " + destinationTimetable.StartHour.Minutes.ToString("00"),
                            EndHour = destinationTimetable.EndHour.Hours.ToString("##") + " : " + destinationTimetable.EndHour.Minutes.ToString("00"),
                        });
                    }
                    return timeTables;
                }
                return null;
            }
        }

        /// <summary>
        /// Codice della destinazione primogenita: codice di destinazione
        /// </summary>
        public string FirstDestinationCode
        {
            get
            {
                using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Unlike FirstDestination, this reads only stored deliveries and does not
                    // consult the in-memory collection.
                    Destination entity = container.Deliveries
                        .Where(x => !x.IsDeleted && x.SalesOrderRowId == Entity.Id)
                        .OrderBy(x => x.ShippingDate)
                        .Select(x => x.Destination)
                        .FirstOrDefault();

                    // With no stored delivery, or one without a destination, the result is an
                    // empty string rather than null.
                    return entity?.Code ?? string.Empty;
                }
            }
        }

        /// <summary>
        /// Codice della destinazione primogenita: codice esterno di destinazione
        /// </summary>
        public string FirstDestinationExternalCode
        {
            get
            {
                using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    Destination entity = container.Deliveries
                        .Where(x => !x.IsDeleted && x.SalesOrderRowId == Entity.Id)
                        .OrderBy(x => x.ShippingDate)
                        .Select(x => x.Destination)
                        .FirstOrDefault();

                    return entity?.ExternalCode ?? string.Empty;
                }
            }
        }

        /// <summary>
        /// Codice della destinazione primogenita: nome/ragione soc. di destinazione
        /// </summary>
        public string FirstDestinationName
        {
            get
            {
                using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    Destination entity = container.Deliveries
                        .Where(x => !x.IsDeleted && x.SalesOrderRowId == Entity.Id)
                        .OrderBy(x => x.ShippingDate)
                        .Select(x => x.Destination)
                        .FirstOrDefault();

                    return entity?.Name1 ?? string.Empty;
                }
            }
        }

        public string FirstDestinationCityandProvinceName
        {
            get
            {
                // The destination is picked in the same way as FirstDestinationCode; its city is
                // then loaded with the province so the code can be shown.
                using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    Destination destination = container.Deliveries
                        .Where(x => !x.IsDeleted && x.SalesOrderRowId == Entity.Id)
                        .OrderBy(x => x.ShippingDate)
                        .Select(x => x.Destination)
                        .FirstOrDefault();

                    if (destination != null)
                    {
                        var city = container.Cities.Include(x => x.Province).Where(x => x.Id == destination.CityId).FirstOrDefault();
                        if(city != null)
                        {
                            // A city "Verona" whose province code is "VR" gives "Verona (VR)"; a
                            // city with no province gives empty parentheses.
                            return city.Name + " (" + city.Province?.Code + ")";
                        }
                    }
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Telefoni contatto al carico della destinazione primogenita: nominativo e numero di telefono in fatt.accompagnatoria
        /// </summary>
        public string FirstDestinationAddressBookTelephoneContact
        {
            get
            {
                using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Only the id is projected; with no stored delivery FirstOrDefault yields
                    // null, which the next check handles like a zero id.
                    int? destinationId = container.Deliveries
                        .Where(x => !x.IsDeleted && x.SalesOrderRowId == Entity.Id)
                        .OrderBy(x => x.ShippingDate)
                        .Select(x => x.DestinationId)
                        .FirstOrDefault();

                    if (!destinationId.IsNullOrZero())
                    {
                        // Both type ids are read once and shared by the database filter and the
                        // in-memory filter below, so the two stay identical.
                        var addressTypeId = AddressBookModel.CustomerOtherTypeId;
                        var telephoneTypeId = AddressBookModel.TelephoneTypeId;

                        // An address book entry qualifies only if it belongs to the destination
                        // and has at least one live holder detail of the customer-other address
                        // type and the telephone document type.
                        AddressBook entity = container.AddressBooks
                            .Include(x => x.AddressBookDetails)
                            .Where(x => x.DestinationId == destinationId.Value && !x.IsDeleted)
                            .Where(x => x.AddressBookDetails.Any(y => !y.IsDeleted && y.AddressTypeId == addressTypeId && y.DocumentTypeId == telephoneTypeId && y.IsHolder))
                            .FirstOrDefault();

                        if (entity != null)
                        {
                            // The same conditions are reapplied to the loaded details to pick the
                            // number; when several match, the first one returned is used.
                            string telephone = entity.AddressBookDetails
                            .Where(x => !x.IsDeleted && x.AddressTypeId == addressTypeId && x.DocumentTypeId == telephoneTypeId && x.IsHolder)
                            .Select(x => x.Value)
                            .FirstOrDefault();

                            // The result is "name:number", for example "Reception:0451234567".
                            return $"{entity.Name}:{telephone}";
                        }
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// True only when a live production order row with the same RowNumber exists under a locked
        /// order with id equal to this row's SalesOrderId and that row is closed; otherwise false.
        /// </summary>
        public bool IsClosedProductionOrderRow
        {
            get
            {
                using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var list = container.ProductionOrderRows
                        .Where(x => x.ProductionOrderId == Entity.SalesOrderId && !x.IsDeleted && x.Order.IsLocked);

                    ProductionOrderRow productionOrder = null;

                    if (list.Any(y => y.RowNumber == Entity.RowNumber))
                    {
                        productionOrder = list.First(x => x.RowNumber == Entity.RowNumber);
                        return productionOrder.IsClosed;
                    }
                }

                return false;
            }
        }

        public decimal OrderedQuantity
        {
            get
            {
                return Entity.Quantity;
            }
        }

        public decimal ShippingQuantity
        {
            get
            {
                return GetShippingQuantity(Entity);
            }
        }

        /// <summary>
        /// The quantity shipped for a sales order row: the main quantity of the live outbound
        /// movement rows of its live deliveries, as for a production order row.
        /// </summary>
        public static decimal GetShippingQuantity(SalesOrderRow salesOrderRow)
        {
            // The id of the outbound treatment is read from the application settings at each call.
            var outboundId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Counts the MainQuantity of live rows in live outbound transactions whose live
                // delivery belongs to this sales order row.
                return dbContext.ProductTransactionRows
                    .Where(x => !x.IsDeleted && !x.ProductTransaction.IsDeleted
                                && x.ProductTransaction.TransactionType.TreatmentId == outboundId
                                && !x.Delivery.IsDeleted && x.Delivery.SalesOrderRowId == salesOrderRow.Id)
                    .Select(x => (decimal?)x.MainQuantity)
                    .Sum() ?? decimal.Zero;
            }
        }

        /// <summary>
        /// The value is cached after the first database read; a row with id 0 returns zero without
        /// querying and without caching, so it is recalculated once the row is saved.
        /// </summary>
        public decimal ReturnedQuantity
        {
            get
            {
                if (!_returnedQuantity.HasValue)
                {
                    if (((int?)Entity.Id).IsNullOrZero())
                    {
                        return decimal.Zero;
                    }
                    using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The row is reloaded from the database with its order, so the product,
                        // row number and lock state used below are the stored values, not the
                        // in-memory ones.
                        var salesOrderRow = container.SalesOrderRows.Include(target => target.Order)
                                        .Where(x => x.Id == Entity.Id)
                                        .AsNoTracking().First();

                        // The lock check uses the reloaded row's own order; if that order is not
                        // locked the query is empty and DefaultIfEmpty yields id 0.
                        var productionOrderRowId = container.ProductionOrderRows
                            .Where(x => !x.IsDeleted && salesOrderRow.Order.IsLocked)
                            .Where(
                                x => x.ProductionOrderId == salesOrderRow.SalesOrderId
                                && x.RowNumber == salesOrderRow.RowNumber
                            )
                            .Select(x => x.Id)
                            .DefaultIfEmpty(0)
                            .First();

                        // Returns count inbound customer transactions with no third-party
                        // treatment for the same product, linked either through a delivery of this
                        // row or through the matched production order row.
                        _returnedQuantity = container.ProductTransactionRows
                            .Where(x => x.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.CustomerAccountTypeId &&
                                x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId &&
                                x.ProductTransaction.TransactionType.ThirdPartyTreatmentId == null &&
                                (
                                    x.DeliveryId != null && x.Delivery.SalesOrderRowId == Entity.Id || x.ProductionOrderRowId == productionOrderRowId
                                ) &&
                                x.ProductId == salesOrderRow.ProductId &&
                                !x.IsDeleted)
                            .Select(x => x.MainQuantity)
                            .DefaultIfEmpty(0)
                            .Sum();
                    }
                }
                return _returnedQuantity ?? decimal.Zero;
            }
        }

        /// <summary>
        /// Quantità movimentata attraverso la distinta (data una riga di ordine)
        /// </summary>
        public decimal PurchasedQuantity
        {
            get
            {
                // The value is cached only when a production order row is found; otherwise the
                // field stays null and the next read queries again.
                if(!_purchasedQuantity.HasValue)
                {
                    using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var list = container.ProductionOrderRows.AsNoTracking()
                           .Where(x => x.ProductionOrderId == Entity.SalesOrderId && !x.IsDeleted && x.Order.IsLocked);

                        ProductionOrderRow productionOrderRow = null;

                        if (list.Any(y => y.RowNumber == Entity.RowNumber))
                        {
                            productionOrderRow = list.Where(x => x.RowNumber == Entity.RowNumber).FirstOrDefault();
                        }

                        if(productionOrderRow != null)
                        {
                            // Takes Arrived from the first row returned by the stock function for
                            // the production row and its product; an empty result or a null
                            // Arrived gives 0.
                            _purchasedQuantity = container.GetProductionOrderRowStock(productionOrderRow.Id, productionOrderRow.ProductId, null, null, false, true, null, null).FirstOrDefault()?.Arrived ?? 0;
                        }
                    }
                }

                return _purchasedQuantity ?? 0;
            }
        }

        /// <summary>
        /// Quantità dei depositi qualità (data una riga di ordine)
        /// </summary>
        public decimal QualityDepositsStockQuantity
        {
            get
            {
                // Like PurchasedQuantity, a value is stored only when a linked production order
                // row exists, so rows without one are queried on every read.
                if (!_qualityDepositsStockQuantity.HasValue)
                {
                    using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var list = container.ProductionOrderRows.AsNoTracking()
                           .Where(x => x.ProductionOrderId == Entity.SalesOrderId && !x.IsDeleted && x.Order.IsLocked);

                        ProductionOrderRow productionOrderRow = null;

                        if (list.Any(y => y.RowNumber == Entity.RowNumber))
                        {
                            productionOrderRow = list.Where(x => x.RowNumber == Entity.RowNumber).FirstOrDefault();
                        }

                        if(productionOrderRow != null)
                        {
                            decimal total = decimal.Zero;
                            // The quality deposit type id comes from the settings; every live
                            // deposit of that type adds to the total.
                            var depositTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:Quality");
                            ProductionOrderRowModel model= new ProductionOrderRowModel(productionOrderRow);
                            // IsManagement is set before the loop so that every
                            // OrderRecapDepositStock call below runs with it already set.
                            model.IsManagement = true;
                            var list2 = container.Deposits.Where(x => !x.IsDeleted && x.DepositTypeId == depositTypeId).ToList();
                            // For example, two quality deposits holding 4 and 6 give a cached
                            // total of 10; with no such deposits the cached total is 0.
                            foreach (var item in list2)
                            {
                                total += model.OrderRecapDepositStock(item.Id);
                            }
                            _qualityDepositsStockQuantity = total;
                        }
                    }
                }

                return _qualityDepositsStockQuantity ?? default(decimal);
            }
        }

        public decimal ProcessedQuantity
        {
            get
            {
                // ShippingQuantity queries the database on each read, while ReturnedQuantity is
                // cached; shipped 100 and returned 15 gives 85.
                return ShippingQuantity - ReturnedQuantity;
            }
        }

        /// <summary>
        /// Nominativo e comune di destinazione della destinazione primogenita
        /// </summary>
        public string FirstDestinationFullName
        {
            get
            {
                using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The stored earliest delivery can be null when deliveries exist only in
                    // memory; a null delivery here gives an empty string.
                    if (Entity.Deliveries.Where(x => !x.IsDeleted).Any())
                    {
                        // Only stored deliveries decide the destination once the in-memory check
                        // has passed.
                        var delivery = container.Deliveries
                            .Where(x => !x.IsDeleted && x.SalesOrderRowId == Entity.Id)
                            .OrderBy(x => x.ShippingDate)
                            .FirstOrDefault();

                        if (delivery == null)
                        {
                            return string.Empty;
                        }

                        // The city and province are loaded with the destination so the city name
                        // can be read below.
                        var destination = container.Destinations.Include(x => x.City.Province).Where(x => !x.IsDeleted && x.Id == delivery.DestinationId).FirstOrDefault();

                        if (destination != null)
                        {
                            var components = new string[] { destination.Name1, destination.City.Name };
                            // Null or empty parts are skipped, so a name and city give "Name -
                            // City", and an empty name gives only the city.
                            return string.Join(" - ", components.Where(component => component != null && component != ""));
                        }
                    }

                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// La riga d'ordine ha delle consegne che dovevano avvenire ma non sono avvenute
        /// </summary>
        public bool HasUnshippedDeliveries
        {
            get
            {
                // Checks the in-memory deliveries for one whose shipping date is earlier than the
                // local current time and that has transaction rows, all of them deleted;
                // deliveries that never had transaction rows do not count.
                return (Entity.Deliveries.Any(x => x.ShippingDate < DateTime.Now && x.ProductTransactionRows.Any() && !x.ProductTransactionRows.Any(ptr => !ptr.IsDeleted)));
            }
        }

        /// <summary>
        /// Descrizione del tipo di fattura anticipata
        /// </summary>
        public string AdvanceInvoiceTypeDescription
        {
            get
            {
                // A null or zero advance invoice type gives an empty string; otherwise the related
                // combo box item's resource key is translated.
                if (!base.Entity.AdvanceInvoiceTypeId.IsNullOrZero())
                {
                    return App.Resources.GetByKey(base.Entity.AdvanceInvoiceTypeIdComboBoxItem.NameResourceKey);
                }
                return string.Empty;
            }
        }

        public decimal ProducedQuantityFromFunction
        {
            get
            {
                using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // This lookup matches only on order id, row number and the deleted flag, with
                    // no lock condition on the order; the value is delegated to
                    // ProductionOrderRowModel.
                    ProductionOrderRow productionOrderRow = container.ProductionOrderRows.Where(x => x.ProductionOrderId == Entity.SalesOrderId && x.RowNumber == Entity.RowNumber && !x.IsDeleted).FirstOrDefault();
                    if (productionOrderRow != null)
                    {
                        ProductionOrderRowModel model= new ProductionOrderRowModel(productionOrderRow);
                        return model.ProducedQuantityFromFunction;
                    }
                    return decimal.Zero;
                }
            }
        }

        public decimal SubcontractorQuantityFromFunction
        {
            get
            {
                using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    ProductionOrderRow productionOrderRow = container.ProductionOrderRows.Where(x => x.ProductionOrderId == Entity.SalesOrderId && x.RowNumber == Entity.RowNumber && !x.IsDeleted).FirstOrDefault();
                    if (productionOrderRow != null)
                    {
                        // Sums ShippedToSubcontractor over all rows returned by the stock
                        // function; an empty result gives 0, and a null sum also becomes 0 through
                        // GetValueOrDefault.
                        return container.GetProductionOrderRowStock(productionOrderRow.Id, productionOrderRow.ProductId, null, null, false, true, null, null).Select(y => y.ShippedToSubcontractor).DefaultIfEmpty(0).Sum().GetValueOrDefault();
                    }
                    return decimal.Zero;
                }
            }
        }
    }
}
