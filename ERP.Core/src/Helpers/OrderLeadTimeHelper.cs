/*
 * Works out the earliest date a sales or production order row can ship, then checks an order's
 * dates against it. GetMinimumShippingDate chooses between three paths: a MultiBom assembly rule,
 * a sales-row path that measures transport delays to customer destinations, and a production-row
 * path that measures delays to plants or deposits. Both delivery paths pick the worst non-deleted
 * delivery through _getWorseDelivery and _getDeliveryDelay. CheckAndGetErrors runs only when the
 * order or its rows differ from their database values; it then compares order, production and
 * shipping dates and fills a ShippingDateMasterErrors with the violations it finds. Many lookups
 * are cached on the entities themselves (IsUsed, IsProductToAssembly, HasProducedQuantity,
 * planning status and the Database* snapshot fields), so later calls on the same instances reuse
 * the first result instead of querying again.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain.Components;

using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities;

namespace ERP.Core.Helpers
{
    /// <summary>
    /// Holds no state of its own apart from the three settings below. Per-call state lives on the
    /// entities passed in, which the methods both read and write as caches, so the caching only
    /// pays off when the same instances are passed across a validation pass.
    /// </summary>
    public static class OrderLeadTimeHelper
    {
        /// <summary>
        /// Delay applied to rows that feed a MultiBom product. It is read from AppSettings once, at
        /// type initialization, so a changed setting is only seen after a restart.
        /// </summary>
        public static int MultiBomAssemblyDelay { get; } = AppSettings.GetValue<int>( "Orders.MultiBomAssemblyDelay" );
        /// <summary>
        /// Read once at type initialization, like the setting above.
        /// </summary>
        public static bool IsShippingDateMaster { get; } = AppSettings.GetValue<bool>( "Orders.IsShippingDateMaster" );
        public static bool IsDeliveryDateMaster { get; } = AppSettings.GetValue<bool>( "Orders.IsDeliveryDateMaster" );

        /// <summary>
        /// Looks up the order's customer by id and delegates to the full overload. A null order
        /// gives customerId 0. When no customer matches, null is passed on, which skips the abort
        /// check and adds no customer lead time downstream.
        /// </summary>
        public static (DateTime? minimumShippingdate, decimal? deliveryDelay, decimal? totalDelay) GetMinimumShippingDate( ErpDatabaseContainer dbContext, Order order, SalesOrderRow salesOrderRow, ProductionOrderRow productionOrderRow )
        {
            var customerId = order?.CustomerId ?? 0;
            var customer   = dbContext.Customers.Where( x => x.Id == customerId ).FirstOrDefault();

            return GetMinimumShippingDate( dbContext, customer, order, salesOrderRow, productionOrderRow );
        }

        /// <summary>
        /// Returns the minimum shipping date, the delay actually enforced, and the full delay
        /// before any abort; all three are null when nothing can be computed. The checks run in a
        /// fixed order. The MultiBom rule comes first. Next comes the sales-row path, used when
        /// there is no production row or the product is not built to assembly. Otherwise the
        /// production-row path applies.
        /// </summary>
        public static (DateTime? minimumShippingdate, decimal? deliveryDelay, decimal? totalDelay) GetMinimumShippingDate( ErpDatabaseContainer dbContext, Customer customer, Order order, SalesOrderRow salesOrderRow, ProductionOrderRow productionOrderRow )
        {
            // Without a sales row there is no shipping date to derive, so every element is null.
            if( null == salesOrderRow )
            {
                return ( default, default, default );
            }

            // MultiBom rule: when the order carries a MultiBom and a live sales row exists for its
            // product, each other row of the order is bound to the production of that product.
            if( null != order && !order.MultiBomId.IsNullOrZero() )
            {
                // Caches the MultiBom's product id on the order so the query runs only once; a
                // missing MultiBom row leaves the default value.
                if( order.MultiBomProductId.IsNullOrZero() )
                {
                    order.MultiBomProductId = dbContext.MultiBoms.Where( x => x.Id == order.MultiBomId ).Select( x => x.ProductId ).FirstOrDefault();
                }

                if( order.SalesOrderRows.Where( x => !x.IsDeleted ).Any( x => x.ProductId == order.MultiBomProductId ) )
                {
                    // The MultiBom product's own row skips this branch and falls through to the
                    // ordinary paths below.
                    if( salesOrderRow.ProductId != order.MultiBomProductId )
                    {
                        // The date is the production date of the MultiBom product's first live
                        // production row, or null if there is none. The delay is the configured
                        // assembly delay, whatever the deliveries are.
                        var deliveryDelay         = (decimal)MultiBomAssemblyDelay;
                        var minimumShippingdate = order.ProductionOrderRows.Where( x => x.ProductId == order.MultiBomProductId && !x.IsDeleted ).Select( x => (DateTime?)x.ProductionDate ).FirstOrDefault();

                        // Both the row and the customer are needed for the abort check. On abort,
                        // the enforced delay becomes 0 but the total still reports
                        // MultiBomAssemblyDelay. Example with a setting of 2: a synced, unproduced
                        // row of a blocking customer gives (productionDate, 2, 2); an already
                        // produced row gives (productionDate, 0, 2).
                        if( null != productionOrderRow && null != customer && ShouldAbortDelayChecks( customer, productionOrderRow, dbContext ) )
                        {
                            deliveryDelay = 0;
                        }

                        return ( minimumShippingdate, deliveryDelay, (decimal)MultiBomAssemblyDelay );
                    }
                }
            }

            // With no production row, only the sales row's customer deliveries can bound the date.
            if( null == productionOrderRow )
            {
                return _getSalesOrderRowMinimumShippingDate( dbContext, customer, order, salesOrderRow, productionOrderRow );
            }

            // IsProductToAssembly is cached on the row together with OrderLeadTimeProductId. The
            // BOM is queried again only when the cache is empty or the row's product differs from
            // the recorded id. The recorded id is taken from the sales row, so the cache holds
            // only while both rows carry the same product.
            if( productionOrderRow.IsProductToAssembly is null || productionOrderRow.ProductId != productionOrderRow.OrderLeadTimeProductId )
            {
                productionOrderRow.OrderLeadTimeProductId = salesOrderRow.ProductId;
                // For a product without a BOM, FirstOrDefault yields a value that is not true, so
                // that product takes the sales-row path below.
                productionOrderRow.IsProductToAssembly = dbContext.Boms
                    .Where( x => x.ProductId == productionOrderRow.ProductId )
                    .Select( x => x.IsToAssembly )
                    .FirstOrDefault();
            }

            // Only products explicitly built to assembly use the production-row deliveries; false
            // or null falls back to the sales row.
            if( productionOrderRow.IsProductToAssembly != true )
            {
                return _getSalesOrderRowMinimumShippingDate( dbContext, customer, order, salesOrderRow, productionOrderRow );
            }

            return _getProductionOrderRowMinimumShippingDate( dbContext, customer, order, productionOrderRow );
        }

        /// <summary>
        /// Sales-row path: the worst customer delivery sets both the date and the delay. A delivery
        /// counts only if it is not deleted and has a DestinationId other than null or 0.
        /// </summary>
        private static (DateTime? minimumShippingdate, decimal? deliveryDelay, decimal? totalDelay) _getSalesOrderRowMinimumShippingDate( ErpDatabaseContainer dbContext, Customer customer, Order order, SalesOrderRow salesOrderRow, ProductionOrderRow productionOrderRow )
        {
            // When the in-memory row has no live deliveries but is persisted, it is re-read with
            // Deliveries included and the local variable points to the result. A new row with id 0
            // or null is not re-read.
            if( !salesOrderRow.Deliveries.Any( x => !x.IsDeleted ) && !salesOrderRow.Id.IsNullOrZero() )
            {
                salesOrderRow = dbContext.SalesOrderRows.Where( x => x.Id == salesOrderRow.Id ).Include( "Deliveries" ).FirstOrDefault();
            }
            // With no delivery to a real destination there is no bound, so all three results are
            // null.
            if( !salesOrderRow.Deliveries.Any( x => !x.IsDeleted && null != x.DestinationId && 0 != x.DestinationId ) )
            {
                return ( default, default, default );
            }

            if( salesOrderRow.Deliveries.Any( x => !x.IsDeleted ) )
            {
                var deliveries = salesOrderRow.Deliveries.Where( x => !x.IsDeleted ).ToList();

                // Inside _getWorseDelivery, the customer lead time is added on top of the worst
                // delivery's transport delay; a null customer adds 0.
                _getWorseDelivery( deliveries, dbContext, customer?.LeadTime ?? 0, out var worseDelivery, out var deliveryDelay );
                // Only the date part of the worst delivery's shipping date is kept, so the time of
                // day never shifts the bound.
                var minimumShippingdate = worseDelivery.ShippingDate.Date;

                // The pre-abort delay is returned as the third element so callers can still show
                // the full delay when enforcement is off for this row. Example: transport 3 plus
                // customer lead time 2 gives (date, 5, 5), or (date, 0, 5) after an abort.
                var orgDeliveryDelay = deliveryDelay;
                if( null != productionOrderRow && null != customer && ShouldAbortDelayChecks( customer, productionOrderRow, dbContext ) )
                {
                    deliveryDelay = 0;
                }

                return ( minimumShippingdate, deliveryDelay, orgDeliveryDelay );
            }
            else
            {
                var minimumShippingdate = salesOrderRow.ShippingDate;

                return ( minimumShippingdate, 0, 0 );
            }
        }

        /// <summary>
        /// Production-row path for products built to assembly: deliveries go to plants or deposits
        /// rather than destinations. The result has the same shape and the same abort handling as
        /// the sales-row path.
        /// </summary>
        private static (DateTime? minimumShippingdate, decimal? deliveryDelay, decimal? totalDelay) _getProductionOrderRowMinimumShippingDate( ErpDatabaseContainer dbContext, Customer customer, Order order, ProductionOrderRow productionOrderRow )
        {
            if( null == productionOrderRow )
            {
                return ( default, default, default );
            }

            // Same reload rule as for sales rows: only a persisted row with no live deliveries in
            // memory is re-read with Deliveries included.
            if( !productionOrderRow.Deliveries.Any( x => !x.IsDeleted ) && !productionOrderRow.Id.IsNullOrZero() )
            {
                productionOrderRow = dbContext.ProductionOrderRows.Where( x => x.Id == productionOrderRow.Id ).Include( "Deliveries" ).FirstOrDefault();
            }
            // Requires at least one delivery that points to a plant or a deposit; otherwise there
            // is no bound and all results are null.
            if( !productionOrderRow.Deliveries.Any( x => !x.IsDeleted && null != x.PlantId && 0 != x.PlantId || null != x.DepositId && 0 != x.DepositId ) )
            {
                return ( default, default, default );
            }

            if( productionOrderRow.Deliveries.Any(x => !x.IsDeleted) )
        {
                var deliveries = productionOrderRow.Deliveries.Where( x => !x.IsDeleted ).ToList();

                // The worst delivery and the customer lead time are combined exactly as in the
                // sales-row path.
                _getWorseDelivery( deliveries, dbContext, customer?.LeadTime ?? 0, out var worseDelivery, out var deliveryDelay );
                var minimumShippingdate = worseDelivery.ShippingDate.Date;

                var orgDeliveryDelay = deliveryDelay;
                if( null != productionOrderRow && null != customer && ShouldAbortDelayChecks( customer, productionOrderRow, dbContext ) )
                {
                    deliveryDelay = 0;
                }

                return ( minimumShippingdate, deliveryDelay, orgDeliveryDelay );
            }

            return ( default, default, default );
        }

        /// <summary>
        /// A delivery counts as used once a live product transaction with a live row referencing it
        /// exists, or a live trip row references it. New deliveries cannot be referenced yet, so
        /// they skip both queries.
        /// </summary>
        private static bool _getDeliveryIsUsed( Delivery delivery, ErpDatabaseContainer dbContext )
        {
            if( delivery.IsNew )
            {
                return false;
            }

            if( dbContext.ProductTransactions.Where( x => !x.IsDeleted && x.ProductTransactionRows.Any( y => y.DeliveryId == delivery.Id && !y.IsDeleted ) ).AsNoTracking().Any() )
            {
                return true;
            }

            if( dbContext.TripRows.Where( x => x.DeliveryId == delivery.Id && !x.IsDeleted ).AsNoTracking().Any() )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Picks the delivery that bounds the shipping date and returns its delay plus the customer
        /// lead time. With two or more live deliveries, used ones are ignored and the largest delay
        /// wins, with ties going to the earlier shipping date. With exactly one, it is taken as is.
        /// If every delivery is used, the first live delivery in list order is returned with delay
        /// 0 plus the customer lead time.
        /// </summary>
        private static void _getWorseDelivery( List<Delivery> deliveries, ErpDatabaseContainer dbContext, int customerLeadTime, out Delivery worseDelivery, out decimal deliveryDelay )
        {
            worseDelivery = null;
            deliveryDelay = 0;

            if( deliveries.Where( x => !x.IsDeleted ).Count() > 1 )
            {
                var worseDeliveryIndex = 0;
                // The walk goes from the latest shipping date down, so a tie met later in the walk
                // has an earlier or equal date. Example, in list order: A (10th, delay 3), B
                // (12th, delay 3), C (8th, delay 5). B sets delay 3. A ties with an earlier date
                // and replaces B. C has delay 5 and replaces A, so C wins with 5.
                foreach( var delivery in deliveries.Where( x => !x.IsDeleted ).OrderByDescending( x => x.ShippingDate ) )
                {
                    // IsUsed is cached on the delivery, so later calls on the same instance do not
                    // query again.
                    if( !delivery.IsUsed.HasValue )
                    {
                        delivery.IsUsed = _getDeliveryIsUsed( delivery, dbContext );
                    }

                    if( !delivery.IsUsed.Value )
                    {
                        // Take into account the worse destination
                        var deliveryDelayCurrent = _getDeliveryDelay( delivery, dbContext );

                        // Skips a delivery with a smaller delay, or with the same delay and a
                        // shipping date no earlier than the current worst. Because the walk starts
                        // at index 0 with delay 0, a zero-delay delivery replaces the first list
                        // entry only if it ships earlier.
                        if( deliveryDelayCurrent < deliveryDelay ||
                            ( deliveryDelayCurrent == deliveryDelay && delivery.ShippingDate >= deliveries.Where( x => !x.IsDeleted ).ToList()[worseDeliveryIndex].ShippingDate ) )
                        {
                            continue;
                        }

                        deliveryDelay = deliveryDelayCurrent;
                        // The index is taken in the filtered live list, the same list the winner
                        // is read from afterwards, so the two stay in step.
                        worseDeliveryIndex = deliveries.Where( x => !x.IsDeleted ).ToList().IndexOf( delivery );
                    }
                }

                worseDelivery = deliveries.Where( x => !x.IsDeleted ).ToList()[worseDeliveryIndex];
            }
            else
            {
                // With a single live delivery, the used check is not applied; that delivery is
                // taken directly.
                worseDelivery = deliveries.Where( x => !x.IsDeleted ).FirstOrDefault();
                deliveryDelay = _getDeliveryDelay( worseDelivery, dbContext );
            }

            // The customer lead time is added after selection, so it never changes which delivery
            // wins.
            deliveryDelay += customerLeadTime;
        }

        /// <summary>
        /// Explains the minimum shipping date for display. It makes the same branch choice and
        /// worst-delivery selection as GetMinimumShippingDate but returns the name and location
        /// breakdown of the winning delivery. The first element is true for the sales-row side and
        /// false for the production-row side. The MultiBom rule is not applied here.
        /// </summary>
        public static (bool isSalesOrderRow, string destinationName, decimal? deliveryDelay, decimal? cityDeliveryDelay, decimal? provinceDeliveryDelay, decimal? regionDeliveryDelay, string cityName, string provinceName, string regionName, string countryName) GetMinimumShippingDateDestination( ErpDatabaseContainer dbContext, ProductionOrderRow productionOrderRow, SalesOrderRow salesOrderRow, int customerLeadTime = 0 )
        {
            if( null == salesOrderRow )
            {
                return ( true, default, default, default, default, default, default, default, default, default );
            }

            // Same BOM cache refresh as in GetMinimumShippingDate, guarded here for a null
            // production row.
            if( productionOrderRow is not null && ( productionOrderRow.IsProductToAssembly is null || productionOrderRow.ProductId != productionOrderRow.OrderLeadTimeProductId ) )
            {
                productionOrderRow.OrderLeadTimeProductId = salesOrderRow.ProductId;
                productionOrderRow.IsProductToAssembly = dbContext.Boms
                    .Where( x => x.ProductId == productionOrderRow.ProductId )
                    .Select( x => x.IsToAssembly )
                    .FirstOrDefault();
            }

            // Here only an explicit false, or a missing production row, selects the sales side.
            // GetMinimumShippingDate, by contrast, treats anything but true as the sales side.
            if( productionOrderRow is null || productionOrderRow.IsProductToAssembly == false )
            {
                if( !salesOrderRow.Deliveries.Any( x => !x.IsDeleted ) && !salesOrderRow.Id.IsNullOrZero() )
                {
                    salesOrderRow = dbContext.SalesOrderRows.Where( x => x.Id == salesOrderRow.Id ).Include( "Deliveries" ).FirstOrDefault();
                }
                if( !salesOrderRow.Deliveries.Any( x => !x.IsDeleted && null != x.DestinationId && 0 != x.DestinationId ) )
                {
                    return ( true, default, default, default, default, default, default, default, default, default );
                }

                if( !salesOrderRow.Deliveries.Any( x => !x.IsDeleted ) )
                {
                    return ( true, default, default, default, default, default, default, default, default, default );
                }

                // The summed delay returned here is not part of the result. The breakdown comes
                // from _getDeliveryDelayExtended, which reads the destination, deposit or plant
                // but not the delivery's own LeadTime.
                _getWorseDelivery( salesOrderRow.Deliveries.Where( x => !x.IsDeleted ).ToList(), dbContext, customerLeadTime, out var worseDelivery, out var deliveryDelay );

                var deliveryDelayData = _getDeliveryDelayExtended( worseDelivery, dbContext );

                return ( true, deliveryDelayData.destinationName, deliveryDelayData.deliveryDelay, deliveryDelayData.cityDeliveryDelay, deliveryDelayData.provinceDeliveryDelay, deliveryDelayData.regionDeliveryDelay, deliveryDelayData.cityName, deliveryDelayData.provinceName, deliveryDelayData.regionName, deliveryDelayData.countryName );
            }
            else
            {
                // code for production order row

                if( null == productionOrderRow )
                {
                    return ( false, default, default, default, default, default, default, default, default, default );
                }

                if( !productionOrderRow.Deliveries.Any( x => !x.IsDeleted ) && !productionOrderRow.Id.IsNullOrZero() )
                {
                    // This reload also loads Order.Customer along with the deliveries.
                    productionOrderRow = dbContext.ProductionOrderRows.Where( x => x.Id == productionOrderRow.Id ).Include( "Deliveries" ).Include( "Order.Customer" ).FirstOrDefault();
                }
                if( !productionOrderRow.Deliveries.Any( x => !x.IsDeleted && null != x.PlantId && 0 != x.PlantId || null != x.DepositId && 0 != x.DepositId ) )
                {
                    return ( false, default, default, default, default, default, default, default, default, default );
                }

                if( !productionOrderRow.Deliveries.Any( x => !x.IsDeleted ) )
                {
                    return ( false, default, default, default, default, default, default, default, default, default );
                }

                _getWorseDelivery( productionOrderRow.Deliveries.Where( x => !x.IsDeleted ).ToList(), dbContext, customerLeadTime, out var worseDelivery, out var deliveryDelay );

                var deliveryDelayData = _getDeliveryDelayExtended( worseDelivery, dbContext );

                return ( false, deliveryDelayData.destinationName, deliveryDelayData.deliveryDelay, deliveryDelayData.cityDeliveryDelay, deliveryDelayData.provinceDeliveryDelay, deliveryDelayData.regionDeliveryDelay, deliveryDelayData.cityName, deliveryDelayData.provinceName, deliveryDelayData.regionName, deliveryDelayData.countryName );
            }
        }

        /// <summary>
        /// Computes the transport delay of one delivery. A non-zero LeadTime on the delivery
        /// overrides everything. Otherwise the first of DestinationId, DepositId and PlantId that
        /// is set picks the place, and its delay is the sum of its city, province, region and
        /// country delays, each null counting as 0. Example: city 1, province 2, region null,
        /// country 1 gives 4. With no place and no lead time, the result is 0.
        /// </summary>
        private static decimal _getDeliveryDelay( Delivery delivery, ErpDatabaseContainer dbContext )
        {
            if( !delivery.LeadTime.IsNullOrZero() )
            {
                return delivery.LeadTime.Value;
            }

            if( !delivery.DestinationId.IsNullOrZero() )
            {
                // The projection runs in the database, so a null level along the City chain
                // becomes 0 through the coalesce instead of breaking the sum.
                var destinationDeliveryDelayData = dbContext.Destinations.Where( x => x.Id == delivery.DestinationId ).Select( x => new
                {
                    CityDelay = x.City.DeliveryDelay ?? 0,
                    ProvDelay = x.City.Province.DeliveryDelay ?? 0,
                    RegiDelay = x.City.Province.Region.DeliveryDelay ?? 0,
                    CounDelay = x.City.Province.Region.Country.DeliveryDelay ?? 0
                } ).FirstOrDefault();

                return destinationDeliveryDelayData.CityDelay + destinationDeliveryDelayData.ProvDelay + destinationDeliveryDelayData.RegiDelay + destinationDeliveryDelayData.CounDelay;
            }

            if( !delivery.DepositId.IsNullOrZero() )
            {
                var depositDeliveryDelayData = dbContext.Deposits.Where( x => x.Id == delivery.DepositId ).Select( x => new
                {
                    CityDelay = x.City.DeliveryDelay ?? 0,
                    ProvDelay = x.City.Province.DeliveryDelay ?? 0,
                    RegiDelay = x.City.Province.Region.DeliveryDelay ?? 0,
                    CounDelay = x.City.Province.Region.Country.DeliveryDelay ?? 0
                } ).FirstOrDefault();

                return depositDeliveryDelayData.CityDelay + depositDeliveryDelayData.ProvDelay + depositDeliveryDelayData.RegiDelay + depositDeliveryDelayData.CounDelay;
            }

            if( !delivery.PlantId.IsNullOrZero() )
            {
                var plantDeliveryDelayData = dbContext.Plants.Where( x => x.Id == delivery.PlantId ).Select( x => new
                {
                    CityDelay = x.City.DeliveryDelay ?? 0,
                    ProvDelay = x.City.Province.DeliveryDelay ?? 0,
                    RegiDelay = x.City.Province.Region.DeliveryDelay ?? 0,
                    CounDelay = x.City.Province.Region.Country.DeliveryDelay ?? 0
                } ).FirstOrDefault();

                return plantDeliveryDelayData.CityDelay + plantDeliveryDelayData.ProvDelay + plantDeliveryDelayData.RegiDelay + plantDeliveryDelayData.CounDelay;
            }

            return 0;
        }

        /// <summary>
        /// Uses the same place priority as _getDeliveryDelay (destination, then deposit, then
        /// plant) but ignores the delivery's own LeadTime and returns the parts instead of the sum.
        /// The four numeric slots receive the city, province, region and country delays in that
        /// order, matched by position. Names fall back to empty strings along a missing City chain.
        /// Destinations and plants are named by Name1, deposits by Description.
        /// </summary>
        private static (string destinationName, decimal? deliveryDelay, decimal? cityDeliveryDelay, decimal? provinceDeliveryDelay, decimal? regionDeliveryDelay, string cityName, string provinceName, string regionName, string countryName) _getDeliveryDelayExtended( Delivery delivery, ErpDatabaseContainer dbContext)
        {
            if( !delivery.DestinationId.IsNullOrZero() )
            {
                var destinationDeliveryDelayData = dbContext.Destinations.Where( x => x.Id == delivery.DestinationId ).Select( x => new
                {
                    DestinationName = x.Name1,
                    CityDelay = x.City.DeliveryDelay ?? 0,
                    ProvDelay = x.City.Province.DeliveryDelay ?? 0,
                    RegiDelay = x.City.Province.Region.DeliveryDelay ?? 0,
                    CounDelay = x.City.Province.Region.Country.DeliveryDelay ?? 0,
                    CityName = null != x.City ? x.City.Name : "",
                    ProvinceName = null != x.City && null != x.City.Province ? x.City.Province.Name : "",
                    RegionName = null != x.City && null != x.City.Province && null != x.City.Province.Region ? x.City.Province.Region.Name : "",
                    CountryName = null != x.City && null != x.City.Province && null != x.City.Province.Region && null != x.City.Province.Region.Country ? x.City.Province.Region.Country.Name : ""
                } ).FirstOrDefault();

                return ( destinationDeliveryDelayData.DestinationName, destinationDeliveryDelayData.CityDelay, destinationDeliveryDelayData.ProvDelay, destinationDeliveryDelayData.RegiDelay, destinationDeliveryDelayData.CounDelay, destinationDeliveryDelayData.CityName, destinationDeliveryDelayData.ProvinceName, destinationDeliveryDelayData.RegionName, destinationDeliveryDelayData.CountryName );
            }

            if( !delivery.DepositId.IsNullOrZero() )
            {
                var depositDeliveryDelayData = dbContext.Deposits.Where( x => x.Id == delivery.DepositId ).Select( x => new
                {
                    DestinationName = x.Description,
                    CityDelay = x.City.DeliveryDelay ?? 0,
                    ProvDelay = x.City.Province.DeliveryDelay ?? 0,
                    RegiDelay = x.City.Province.Region.DeliveryDelay ?? 0,
                    CounDelay = x.City.Province.Region.Country.DeliveryDelay ?? 0,
                    CityName = null != x.City ? x.City.Name : "",
                    ProvinceName = null != x.City && null != x.City.Province ? x.City.Province.Name : "",
                    RegionName = null != x.City && null != x.City.Province && null != x.City.Province.Region ? x.City.Province.Region.Name : "",
                    CountryName = null != x.City && null != x.City.Province && null != x.City.Province.Region && null != x.City.Province.Region.Country ? x.City.Province.Region.Country.Name : ""
                } ).FirstOrDefault();

                return ( depositDeliveryDelayData.DestinationName, depositDeliveryDelayData.CityDelay, depositDeliveryDelayData.ProvDelay, depositDeliveryDelayData.RegiDelay, depositDeliveryDelayData.CounDelay, depositDeliveryDelayData.CityName, depositDeliveryDelayData.ProvinceName, depositDeliveryDelayData.RegionName, depositDeliveryDelayData.CountryName );
            }

            if( !delivery.PlantId.IsNullOrZero() )
            {
                var plantDeliveryDelayData = dbContext.Plants.Where( x => x.Id == delivery.PlantId ).Select( x => new
                {
                    DestinationName = x.Name1,
                    CityDelay = x.City.DeliveryDelay ?? 0,
                    ProvDelay = x.City.Province.DeliveryDelay ?? 0,
                    RegiDelay = x.City.Province.Region.DeliveryDelay ?? 0,
                    CounDelay = x.City.Province.Region.Country.DeliveryDelay ?? 0,
                    CityName = null != x.City ? x.City.Name : "",
                    ProvinceName = null != x.City && null != x.City.Province ? x.City.Province.Name : "",
                    RegionName = null != x.City && null != x.City.Province && null != x.City.Province.Region ? x.City.Province.Region.Name : "",
                    CountryName = null != x.City && null != x.City.Province && null != x.City.Province.Region && null != x.City.Province.Region.Country ? x.City.Province.Region.Country.Name : ""
                } ).FirstOrDefault();

                return ( plantDeliveryDelayData.DestinationName, plantDeliveryDelayData.CityDelay, plantDeliveryDelayData.ProvDelay, plantDeliveryDelayData.RegiDelay, plantDeliveryDelayData.CounDelay, plantDeliveryDelayData.CityName, plantDeliveryDelayData.ProvinceName, plantDeliveryDelayData.RegionName, plantDeliveryDelayData.CountryName );
            }

            // With no place at all, every name field reads "ND" and every delay is 0.
            return ( "ND", 0, 0, 0, 0, "ND", "ND", "ND", "ND" );
        }

        #region Shipping date master

        /// <summary>
        /// Validates one order with its production and sales row, collecting every failing check in
        /// a ShippingDateMasterErrors instead of stopping at the first. When machineId is given,
        /// that machine's lead time replaces the sum of routing lead times.
        /// </summary>
        public static ShippingDateMasterErrors CheckAndGetErrors( ErpDatabaseContainer dbContext, Order order, ProductionOrderRow productionOrderRow, SalesOrderRow salesOrderRow, int? machineId = null )
        {
            var result = new ShippingDateMasterErrors( dbContext, order );

            // With nothing relevant changed since the database values were captured, the freshly
            // built result is returned without running any check. Data that already broke a rule
            // is therefore not reported again until it changes.
            if( !_hasAnyoneChangedAnything( dbContext, order, productionOrderRow, salesOrderRow ) )
            {
                return result;
            }

            // Starts as all nulls, so with no sales row the checks below see no minimum date.
            var minimumShippingDateResult = ( minimumShippingdate: (DateTime?)null, deliveryDelay: (decimal?)null, totalDelay: (decimal?)null );

            if( null != salesOrderRow )
            {
                minimumShippingDateResult = GetMinimumShippingDate( dbContext, result.Customer, order, salesOrderRow, productionOrderRow );
            }
            if( null != productionOrderRow )
            {
                // Without machine load planning, the production date must leave at least the
                // production delay after the order date.
                if( !DRUtils.IsMachineLoadEnabled )
                {
                    var productionDelay = _getProductionDelay( dbContext, productionOrderRow, machineId );

                    // Example: order date on the 1st and routings with lead times 2 and 3 give a
                    // delay of 5, so any production date before the 6th fails.
                    if( order.Date.AddDays( productionDelay ) > productionOrderRow.ProductionDate )
                    {
                        var orderDateTooCloseToProductionDateText = DateTime.MaxValue;

                        // The suggested date is the order date pushed by production delay plus
                        // delivery delay, through GetValidDelay and then GetValidDate with
                        // next-available. Without a minimum shipping date, DateTime.MaxValue stays
                        // as a sentinel and the message shows "ND" instead.
                        if( minimumShippingDateResult.minimumShippingdate.HasValue )
                        {
                            var productionDelayWithShippingDate = GetValidDelay( order.Date, productionDelay + ( minimumShippingDateResult.deliveryDelay ?? 0 ), dbContext );

                            orderDateTooCloseToProductionDateText = GetValidDate( order.Date.AddDays( (int)Math.Ceiling( productionDelayWithShippingDate ) ), dbContext, true );
                        }

                        result.ProductionDelayError = new ShippingDateMasterOrderProductionDelayError
                        {
                            Error = orderDateTooCloseToProductionDateText != DateTime.MaxValue ? string.Format( Resources.CasesOrder_LeadTimeCalendarWarning_OrderDateTooCloseToProductionDate_Text, $"{orderDateTooCloseToProductionDateText:dd/MM/yyyy}" ) : string.Format( Resources.CasesOrder_LeadTimeCalendarWarning_OrderDateTooCloseToProductionDate_Text, "ND" ),
                            OrderDate = order.Date,
                            ProductionOrderRowDate = productionOrderRow.ProductionDate,
                            Delay = productionDelay,
                        };
                    }
                }

                // With machine load planning, the check compares against
                // ProductionOrderRowModel.GetMinProductionDate instead. It is skipped for the
                // MultiBom product's own row, for rows that already have planning, and whenever
                // ShouldAbortDelayChecks returns true.
                if( DRUtils.IsMachineLoadEnabled )
                {
                    // Fills MultiBomProductId the same way GetMinimumShippingDate does, so the
                    // product comparison below works even if that path never ran for this order.
                    if( !order.MultiBomId.IsNullOrZero() && order.MultiBomProductId.IsNullOrZero() )
                    {
                        order.MultiBomProductId = dbContext.MultiBoms.Where( x => x.Id == order.MultiBomId ).Select( x => x.ProductId ).FirstOrDefault();
                    }

                    if( !ShouldAbortDelayChecks( result.Customer, productionOrderRow, dbContext ) )
                    {
                        if( productionOrderRow.ProductId != order.MultiBomProductId )
                        {
                            if( !_getProductionOrderRowProductionPlanningStatus( dbContext, productionOrderRow ).hasPlanning )
                            {
                                var productionMinDate = ProductionOrderRowModel.GetMinProductionDate( productionOrderRow );
                                if( productionMinDate.HasValue && productionOrderRow.ProductionDate < productionMinDate )
                                {
                                    result.MachineLoadError = new ShippingDateMasterOrderMachineLoadError
                                    {
                                        Error = $"{Resources.Validator_ValidationRules_Custom_Orders_Add_ProductionDate} ({productionMinDate.Value})",
                                        ProductionOrderRowDate = productionOrderRow.ProductionDate,
                                        MachineLoadDate = productionMinDate.Value,
                                    };
                                }
                            }
                        }
                    }
                }
            }

            // Shipping check: production must end early enough that the delivery delay still fits
            // before the minimum shipping date.
            if( null != salesOrderRow && minimumShippingDateResult.minimumShippingdate.HasValue && null != productionOrderRow )
            {
                if( !ShouldAbortDelayChecks( result.Customer, productionOrderRow, dbContext ) )
                {
                    // A negative delay in GetValidDelay subtracts the delivery delay, giving the
                    // latest date production may end; that date is then passed through
                    // GetValidDate.
                    var minimumShippingDateWithDelay = GetValidDelay( minimumShippingDateResult.minimumShippingdate.Value, ( -1 ) * ( minimumShippingDateResult.deliveryDelay ?? 0 ), dbContext );
                    var minimumShippingdateText = GetValidDate( minimumShippingDateResult.minimumShippingdate.Value.AddDays( (int)Math.Ceiling( minimumShippingDateWithDelay ) ), dbContext );

                    var productionDateToUse = productionOrderRow.ProductionDate;
                    // A planned end date from the routing status, when present, replaces the row's
                    // own production date.
                    var productionPlanningStatus = _getProductionOrderRowProductionPlanningStatus( dbContext, productionOrderRow );
                    if( productionPlanningStatus.hasPlanning )
                    {
                        productionDateToUse = productionPlanningStatus.productionPlanningDateTime.Value;
                    }

                    // Fails when the latest allowed production date falls before the production
                    // date in use.
                    if( minimumShippingdateText < GetValidDate( productionDateToUse, dbContext ) )
                    {
                        //// Check MultiBom
                        if( order.MultiBomId.IsNullOrZero() )
                        {
                            // The message suggests the production date plus the delivery delay as
                            // the earliest feasible shipping date.
                            var productionDelayWithShippingDate = GetValidDelay( productionDateToUse, minimumShippingDateResult.deliveryDelay ?? 0, dbContext );
                            var shippingDateText2 = GetValidDate( productionDateToUse.AddDays( (int)Math.Ceiling( productionDelayWithShippingDate ) ), dbContext, true );

                            // Which error property is set depends on whether the product is built
                            // to assembly; a null flag counts as false.
                            if( productionOrderRow.IsProductToAssembly.GetValueOrDefault() )
                            {
                                result.ShippingProductionDelayError = new ShippingDateMasterOrderShippingProductionDelayError
                                {
                                    Error = string.Format( Resources.CasesOrder_LeadTimeCalendarWarning_DeliveryDateTooCloseToProduction_Text, $"{shippingDateText2:dd/MM/yyyy}" ),
                                    ProductionOrderRowDate = productionDateToUse,
                                    ShippingDate = minimumShippingDateResult.minimumShippingdate.Value,
                                    Delay = minimumShippingDateResult.deliveryDelay ?? 0,
                                };
                            }
                            else
                            {
                                result.ShippingDelayError = new ShippingDateMasterOrderShippingDelayError
                                {
                                    Error = string.Format( Resources.CasesOrder_LeadTimeCalendarWarning_DeliveryDateTooCloseToProduction_Text, $"{shippingDateText2:dd/MM/yyyy}" ),
                                    ProductionOrderRowDate = productionDateToUse,
                                    ShippingDate = minimumShippingDateResult.minimumShippingdate.Value,
                                    Delay = minimumShippingDateResult.deliveryDelay ?? 0,
                                };
                            }
                        }
                        else
                        {
                            // For MultiBom orders, the suggestion starts from the latest shipping
                            // date among the other products' live sales rows. Max throws when no
                            // such row exists.
                            var salesOrderRowShippingDate = order.SalesOrderRows.Where( x => !x.IsDeleted && x.ProductId != order.MultiBomProductId ).Max( x => x.ShippingDate );

                            var salesOrderRow2 = order.SalesOrderRows.Where( x => !x.IsDeleted && x.ProductId == order.MultiBomProductId ).FirstOrDefault();
                            var productionOrderRow2 = order.ProductionOrderRows.Where( x => !x.IsDeleted && x.ProductId == order.MultiBomProductId ).FirstOrDefault();
                            // Recomputes the minimum shipping date for the MultiBom product's own
                            // rows; if that yields no date, this branch reports no error.
                            var multiBomShippingDateResult = GetMinimumShippingDate( dbContext, result.Customer, order, salesOrderRow2, productionOrderRow2 );

                            if( multiBomShippingDateResult.minimumShippingdate.HasValue )
                            {
                                var multiBomProductionDelayWithShippingDate = GetValidDelay( salesOrderRowShippingDate, multiBomShippingDateResult.deliveryDelay ?? 0, dbContext );
                                var multiBomShippingDateText = GetValidDate( salesOrderRowShippingDate.AddDays( (int)Math.Ceiling( multiBomProductionDelayWithShippingDate ) ), dbContext, true );

                                result.ShippingDelayError = new ShippingDateMasterOrderShippingDelayError
                                {
                                    Error = string.Format( Resources.CasesOrder_LeadTimeCalendarWarning_DeliveryDateTooCloseToMultiBomProduction_Text, $"{multiBomShippingDateText:dd/MM/yyyy}" ),
                                    ProductionOrderRowDate = productionDateToUse,
                                    ShippingDate = minimumShippingDateResult.minimumShippingdate.Value,
                                    Delay = minimumShippingDateResult.deliveryDelay ?? 0,
                                };
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Decides whether the checks need to run. A new order, production row, sales row or sales
        /// delivery always counts as changed. Otherwise each current value is compared with the
        /// database value captured by _populateOrderDates. Past the checks for new entities, order
        /// must not be null, because it is read directly.
        /// </summary>
        private static bool _hasAnyoneChangedAnything( ErpDatabaseContainer dbContext, Order order, ProductionOrderRow productionOrderRow, SalesOrderRow salesOrderRow )
        {
            if( null != order && order.IsNew )
            {
                return true;
            }
            if( null != productionOrderRow && productionOrderRow.IsNew )
            {
                return true;
            }
            if( null != salesOrderRow && salesOrderRow.IsNew )
            {
                return true;
            }

            // Must run before the comparisons below, which read the Database* fields it fills.
            _populateOrderDates( dbContext, order, productionOrderRow, salesOrderRow );

            if( null != salesOrderRow && salesOrderRow.ShippingDate != salesOrderRow.DatabaseShippingDate )
            {
                return true;
            }
            // A different number of live deliveries also counts as a change, which covers added
            // and deleted ones.
            if( null != salesOrderRow && salesOrderRow.DatabaseDeliveriesCount != salesOrderRow.Deliveries.Where( x => !x.IsDeleted ).ToList().Count )
            {
                return true;
            }
            if( null != productionOrderRow && productionOrderRow.ProductionDate != productionOrderRow.DatabaseProductionDate )
            {
                return true;
            }
            if( null != productionOrderRow && productionOrderRow.ShouldSync != productionOrderRow.DatabaseShouldSync )
            {
                return true;
            }
            if( order.Date != order.DatabaseDate )
            {
                return true;
            }

            // Only sales-row deliveries are compared field by field; production-row deliveries are
            // not inspected here.
            if( null != salesOrderRow )
            {
                foreach( var delivery in salesOrderRow.Deliveries.Where( x => !x.IsDeleted ).ToList() )
                {
                    if( delivery.IsNew )
                    {
                        return true;
                    }

                    if( delivery.ShippingDate != delivery.DatabaseShippingDate )
                    {
                        return true;
                    }
                    if( delivery.DestinationId != delivery.DatabaseDestinationId )
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Fills DatabaseShippingDate and DatabaseDestinationId for persisted live deliveries that
        /// lack them, using one query for all of them. AsNoTracking materializes database values
        /// rather than handing back the context's possibly edited instances.
        /// </summary>
        private static void _populateDeliveryDates( ErpDatabaseContainer dbContext, SalesOrderRow salesOrderRow )
        {
            var databaseDeliveries = new List<Delivery>();

            if( salesOrderRow.Deliveries.Where( x => !x.IsDeleted && !x.IsNew ).ToList().Any( x => !x.DatabaseShippingDate.HasValue ) )
            {
                var ids = salesOrderRow.Deliveries.Where( x => !x.IsDeleted && !x.IsNew ).Select( x => x.Id ).ToList();

                databaseDeliveries.AddRange( dbContext.Deliveries.Where( x => ids.Contains( x.Id ) ).AsNoTracking().ToList() );
            }

            foreach( var delivery in salesOrderRow.Deliveries.Where( x => !x.IsDeleted && !x.IsNew ).ToList() )
            {
                // Deliveries that already have a snapshot keep it, so the baseline is the first
                // value captured rather than one re-read on each call. First throws if a delivery
                // is missing from the database.
                if( !delivery.DatabaseShippingDate.HasValue )
                {
                    delivery.DatabaseShippingDate = databaseDeliveries.First( x => x.Id == delivery.Id ).ShippingDate;
                    delivery.DatabaseDestinationId = databaseDeliveries.First( x => x.Id == delivery.Id ).DestinationId;
                }
            }
        }

        /// <summary>
        /// Planning status is cached on the row. The first call looks for the live, top-level (no
        /// father) last-machine routing status and keeps the date part of its EndTime. If no such
        /// status exists, there is no planning and the date is null.
        /// </summary>
        private static (bool hasPlanning, DateTime? productionPlanningDateTime) _getProductionOrderRowProductionPlanningStatus( ErpDatabaseContainer dbContext, ProductionOrderRow productionOrderRow )
        {
            if( productionOrderRow.HasProductionPlanningStatus.HasValue )
            {
                return ( productionOrderRow.HasProductionPlanningStatus.Value,
                         productionOrderRow.ProductionPlanningDateTime );
            }

            var productionOrderRowRoutingStatus = dbContext.ProductionOrderRowRoutingStatus.Where( x => !x.IsDeleted ).Where( x => x.IsLastMachine ).Where( x => x.FatherProductionOrderRowRoutingStatusId == null ).Where( x => x.ProductionOrderRowId == productionOrderRow.Id ).FirstOrDefault();

            productionOrderRow.HasProductionPlanningStatus = null != productionOrderRowRoutingStatus;
            productionOrderRow.ProductionPlanningDateTime = productionOrderRowRoutingStatus?.EndTime.Date;

            return ( productionOrderRow.HasProductionPlanningStatus.Value,
                     productionOrderRow.ProductionPlanningDateTime );
        }

        /// <summary>
        /// Loads the database values of the order date, production date, ShouldSync, sales shipping
        /// date and live delivery count once per instance; later calls find them set and skip the
        /// queries. The order and rows are expected to exist in the database.
        /// </summary>
        private static void _populateOrderDates( ErpDatabaseContainer dbContext, Order order, ProductionOrderRow productionOrderRow, SalesOrderRow salesOrderRow )
        {
            if( !order.DatabaseDate.HasValue )
            {
                order.DatabaseDate = dbContext.Orders.Where( x => x.Id == order.Id )
                                                     .Select( x => x.Date )
                                                     .FirstOrDefault();
            }

            if( productionOrderRow is not null && !productionOrderRow.DatabaseProductionDate.HasValue )
            {
                var databaseProductionOrderRow = dbContext.ProductionOrderRows.Where( x => x.Id == productionOrderRow.Id )
                                                                            .Select( x => new{ x.ProductionDate, x.ShouldSync } )
                                                                            .FirstOrDefault();

                productionOrderRow.DatabaseProductionDate = databaseProductionOrderRow.ProductionDate;
                productionOrderRow.DatabaseShouldSync = databaseProductionOrderRow.ShouldSync;
            }

            if( null != salesOrderRow && !salesOrderRow.DatabaseShippingDate.HasValue )
            {
                salesOrderRow.DatabaseShippingDate = dbContext.SalesOrderRows.Where( x => x.Id == salesOrderRow.Id )
                                                                          .Select( x => x.ShippingDate )
                                                                          .FirstOrDefault();

                // The delivery count is read only together with the shipping date, so both
                // snapshots are taken at the same time.
                salesOrderRow.DatabaseDeliveriesCount = dbContext.Deliveries.Where( x => x.SalesOrderRowId == salesOrderRow.Id && !x.IsDeleted ).Count();
            }

            if( null != salesOrderRow )
            {
                _populateDeliveryDates( dbContext, salesOrderRow );
            }
        }

        #endregion

        #region Synchronize

        /// <summary>
        /// Caches on the row whether any quantity has been produced for it. A new row is never
        /// queried and counts as not produced.
        /// </summary>
        public static bool GetProductionOrderRowHasProducedQuantity( ProductionOrderRow productionOrderRow, ErpDatabaseContainer dbContext )
        {
            if( !productionOrderRow.HasProducedQuantity.HasValue )
            {
                productionOrderRow.HasProducedQuantity = false;

                if( !productionOrderRow.IsNew )
                {
                    productionOrderRow.HasProducedQuantity = ( Domain.Helpers.StocksHelpers.GetProductionOrderRowProducedQuantity( productionOrderRow.Id, productionOrderRow.ProductId, dbContext ) > 0 );
                }
            }

            return productionOrderRow.HasProducedQuantity.Value;
        }

        /// <summary>
        /// Returns true, meaning the delay checks are skipped, when the customer is not lead-time
        /// blocking, the row is not synced, or something was already produced. The
        /// produced-quantity lookup runs first regardless, so it may query even when the other two
        /// conditions already decide the result.
        /// </summary>
        public static bool ShouldAbortDelayChecks( Customer customer, ProductionOrderRow productionOrderRow, ErpDatabaseContainer dbContext )
        {
            var customerIsLeadTimeBlocking = customer.IsLeadTimeBlocking;
            var productionOrderRowShouldSync = productionOrderRow.ShouldSync;
            var productionOrderRowHasProducedQuantity = GetProductionOrderRowHasProducedQuantity( productionOrderRow, dbContext );

            if( !customerIsLeadTimeBlocking || !productionOrderRowShouldSync || productionOrderRowHasProducedQuantity )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// With a machineId, the delay is that machine's lead time alone; otherwise it is the sum
        /// of lead times over the live routings. A machine that is not found adds 0. Example: two
        /// routings with lead times 2 and 3 give 5.
        /// </summary>
        private static int _getProductionDelay( ErpDatabaseContainer dbContext, ProductionOrderRow productionOrderRow, int? machineId )
        {
            if( machineId.HasValue )
            {
                return dbContext.Machines.Where( x => x.Id == machineId.Value ).Select( x => x.LeadTime ).FirstOrDefault();
            }

            var productionDelay = 0;
            foreach( var y in productionOrderRow.ProductionOrderRowRoutings.Where( x => !x.IsDeleted ) )
            {
                var machineProductionDelay = dbContext.Machines.Where( x => x.Id == y.MachineId ).Select( x => x.LeadTime ).FirstOrDefault();
                productionDelay += machineProductionDelay;
            }

            return productionDelay;
        }

        #endregion

        /// <summary>
        /// Looks at routing status records that have a father and belong to closed production rows
        /// of the same product. It groups them per row into machine sequences ordered by Sequence,
        /// drops inactive machines, and keeps one entry per distinct sequence signature. The result
        /// is true as soon as any such record exists, since the filtering and grouping never empty
        /// a non-empty list.
        /// </summary>
        public static bool HasAnyAlternativeRoutings( ErpDatabaseContainer dbContext, ProductionOrderRow productionOrderRow )
        {
            // Under the customization checked here, a live routing on that specific machine id is
            // enough on its own.
            if( Core.Components.CustomizedCode.IsFENLELIO() )
            {
                if( productionOrderRow.ProductionOrderRowRoutings.Any( x => !x.IsDeleted && x.MachineId == 11 ) )
                {
                    return true;
                }
            }

            // The signature, "sequence:machineId" pairs joined by |, is built after ToList, so the
            // inactive-machine filter and the join run in memory.
            var testResult = dbContext.ProductionOrderRowRoutingStatus
                .Where( x => !x.IsDeleted )
                .Where( x => x.ProductionOrderRow.ProductId == productionOrderRow.ProductId )
                .Where( x => x.ProductionOrderRow.IsClosed )
                .Where( x => x.FatherProductionOrderRowRoutingStatusId != null )
                .Select( x => new { x.ProductionOrderRowId, x.Sequence, x.Machine } )
                .GroupBy( x => x.ProductionOrderRowId )
                .Select( x => new { Routings = x.Select( y => new { y.Sequence, y.Machine } ).OrderBy( y => y.Sequence ).ToList() } )
                .ToList()
                .Select( x => new { Routings = x.Routings.Where( y => y.Machine.IsActive ).ToList() } )
                .GroupBy( x => string.Join( "|", x.Routings.Select( y => string.Format( "{0}:{1}", y.Sequence, y.Machine.Id ) ) ) )
                .Select( x => x.First() )
                .ToList();

            return testResult.Any();
        }

        /// <summary>
        /// Delegates to OrderLeadTimeUtilityHelper, so callers of this class adjust dates the same
        /// way as callers of that helper.
        /// </summary>
        public static DateTime GetValidDate( DateTime date, ErpDatabaseContainer dbContext, bool shouldUseNextAvailable = false )
        {
            return OrderLeadTimeUtilityHelper.GetValidDate( date, dbContext, shouldUseNextAvailable );
        }

        /// <summary>
        /// Delegates to OrderLeadTimeUtilityHelper, so delays are adjusted the same way as in that
        /// helper.
        /// </summary>
        public static decimal GetValidDelay( DateTime date, decimal delay, ErpDatabaseContainer dbContext )
        {
            return OrderLeadTimeUtilityHelper.GetValidDelay( date, delay, dbContext );
        }
    }
}
