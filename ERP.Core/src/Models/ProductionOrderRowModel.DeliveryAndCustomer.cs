/*
 * Adds read-only properties to the production order row model that report the row's deliveries,
 * destination opening hours, customer and reserved colour and paint products. Most getters open a
 * new ErpDatabaseContainer on the selected connection string and dispose it before returning, so
 * each read queries the database again. Only the customer code and name are kept in fields after
 * the first lookup. FirstDelivery and DestinationTimeTableTimes read the Deliveries already loaded
 * on Entity, while FirstShippingAddress queries deliveries directly.
 * FirstJobProductionOrderRowModel depends on callers setting JobProductionOrderRowModels.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Linq;
using Material = ERP.Database.Material;
using System;
using System.Data.Entity;

namespace ERP.Core.Models
{
    public partial class ProductionOrderRowModel : BaseModel<ProductionOrderRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// The row's first live delivery by shipping date, or null when it has none.
        /// </summary>
        public Delivery FirstDelivery => Entity.Deliveries?.Where(x => !x.IsDeleted).OrderBy(x => x.ShippingDate).FirstOrDefault();

        /// <summary>
        /// The address of the row's first live delivery by shipping date: its deposit's, else its
        /// plant's, else its destination's; null when there is none.
        /// </summary>
        public string FirstShippingAddress
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The three Includes load the navigation properties in the same query, so the
                    // Address reads below still work after the context is disposed. The ordering
                    // matches FirstDelivery, but the rows come from the database rather than from
                    // the collection loaded on Entity.
                    var delivery = context.Deliveries.Include("Deposit").Include("Plant").Include("Destination")
                        .Where(x => x.ProductionOrderRowId == Entity.Id && !x.IsDeleted)
                        .OrderBy(x => x.ShippingDate)
                        .AsNoTracking()
                        .FirstOrDefault();

                    if (delivery == null)
                    {
                        return null;
                    }
                    // IsNullOrZero treats a null id and an id of 0 alike as absent. The deposit
                    // therefore wins over the plant, and the plant over the destination. For
                    // example, DepositId 0 and PlantId 5 returns the plant's address.
                    if (!delivery.DepositId.IsNullOrZero())
                    {
                        return delivery.Deposit.Address;
                    }
                    if (!delivery.PlantId.IsNullOrZero())
                    {
                        return delivery.Plant.Address;
                    }
                    // When neither a deposit nor a plant is set and Destination is null too, the
                    // result is null.
                    return delivery.Destination?.Address;
                }
            }
        }

        /// <summary>
        /// The sheets still to arrive for the row: the quantity of its open purchase order rows of
        /// sheets and cartons (PurchaseOrderRows).
        /// </summary>
        public int ArrivalSheets => Convert.ToInt32(PurchaseOrderRows.Where(x => !x.IsClosed).Sum(x => x.MainQuantity));

        /// <summary>
        /// Whether the row's finished good is bought rather than made: its routing mode is the
        /// finished-good purchase one.
        /// </summary>
        public bool IsFinishedGoodPurchased => Entity.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.PurchaseFinishedGoodId;

        /// <summary>
        /// Builds one text segment per distinct weekday span of the first delivery's destination. A
        /// span covering one day produces "&lt;day&gt; 08:00 - 12:00, 14:00 - 18:00; ", and a
        /// multi-day span produces "&lt;start day&gt; - &lt;end day&gt; ...". Returns an empty
        /// string when there is no destination or it has no live timetable rows.
        /// </summary>
        public string DestinationTimeTableTimes
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // FirstDelivery uses the deliveries loaded on Entity, not this context. A
                    // missing delivery or a null DestinationId becomes 0, which the next check
                    // rejects.
                    var destinationId = (FirstDelivery?.DestinationId).GetValueOrDefault();
                    if (!destinationId.IsNullOrZero())
                    {
                        // This query is not yet executed, so each Any, First and Where below that
                        // enumerates it makes its own database round trip.
                        var destinationTimeTables = context.DestinationTimetables.Where(x =>
                            !x.IsDeleted && x.DestinationId == destinationId);

                        if (destinationTimeTables.Any(x => !x.IsDeleted))
                        {
                            var output = string.Empty;
                            // Grouping on the (StartWeekDay, EndWeekDay) pair produces each
                            // distinct day span once, even when it has several hour ranges. ToList
                            // runs the grouping before the keys are taken.
                            var destinationTimeTablesGroup = destinationTimeTables
                                .OrderBy(x => x.StartWeekDay)
                                .GroupBy(x => new
                            {
                                x.StartWeekDay,
                                x.EndWeekDay
                            })
                                .ToList()
                                .Select(x => x.Key);

                            foreach (var destinationTimeTableTupla in destinationTimeTablesGroup)
                            {
                                // This fetches one row of the span only to read its day numbers,
                                // which equal the group key.
                                var destinationTimeTable = destinationTimeTables
                                    .First(x => x.StartWeekDay == destinationTimeTableTupla.StartWeekDay
                                                && x.EndWeekDay == destinationTimeTableTupla.EndWeekDay);

                                if (destinationTimeTable.StartWeekDay == destinationTimeTable.EndWeekDay)
                                {
                                    // Enum.GetName turns the stored weekday number into its
                                    // DaysOfTheWeek member name, which forms the resource key for
                                    // the localized day name.
                                    var startDay = Properties.Resources.ResourceManager.GetString("DaysOfTheWeek." +
                                        Enum.GetName(typeof(DaysOfTheWeek), destinationTimeTable.StartWeekDay)) + " ";

                                    // AsEnumerable moves the formatting into memory, because the
                                    // TimeSpan format string cannot be translated to SQL. A range
                                    // from 8:00 to 12:30 prints as "08:00 - 12:30".
                                    var destinationHours = destinationTimeTables.Where(x =>
                                        x.StartWeekDay == destinationTimeTableTupla.StartWeekDay &&
                                        x.EndWeekDay == destinationTimeTableTupla.EndWeekDay)
                                        .AsEnumerable()
                                        .Select(x => x.StartHour.ToString("hh\\:mm") + " - " + x.EndHour.ToString("hh\\:mm")).ToList();

                                    // Every segment, including the last, ends with "; ".
                                    output += startDay + string.Join(", ", destinationHours) + "; ";
                                }
                                else
                                {
                                    var startDay = Properties.Resources.ResourceManager.GetString("DaysOfTheWeek." +
                                                                                                  Enum.GetName(
                                                                                                      typeof(
                                                                                                          DaysOfTheWeek),
                                                                                                      destinationTimeTable.StartWeekDay)) +
                                                   " - " + Properties.Resources.ResourceManager.GetString(
                                                       "DaysOfTheWeek." + Enum.GetName(typeof(DaysOfTheWeek),
                                                           destinationTimeTable.EndWeekDay)) + " ";

                                    var destinationHours = destinationTimeTables.Where(x =>
                                        x.StartWeekDay == destinationTimeTableTupla.StartWeekDay &&
                                        x.EndWeekDay == destinationTimeTableTupla.EndWeekDay).AsEnumerable()
                                        .Select(x => x.StartHour.ToString("hh\\:mm") + " - " +
                                                     x.EndHour.ToString("hh\\:mm")).ToList();
                                    output += startDay + string.Join(", ", destinationHours) + "; ";
                                }
                            }

                            return output;
                        }
                    }

                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// The code comes from the customer of the row's order, looked up in two queries: the order
        /// by ProductionOrderId, then the customer by its id. First throws if either is missing.
        /// After the first success the value is served from _customerCode, although a context is
        /// still opened on every read.
        /// </summary>
        public string CustomerCode
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Lazy loading is off because only scalar fields are read here.
                    context.Configuration.LazyLoadingEnabled = false;
                    if (_customerCode == null)
                    {
                        var order = context.Orders.Where(x => x.Id == Entity.ProductionOrderId).First();
                        _customerCode = context.Customers.Where(x => x.Id == order.CustomerId).Select(x => x.Code).First();
                    }

                    return _customerCode;
                }
            }
        }

        /// <summary>
        /// Same lookup and caching as CustomerCode, but it reads Name1 and stores it in
        /// _customerName.
        /// </summary>
        public string CustomerName
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    context.Configuration.LazyLoadingEnabled = false;
                    if (_customerName == null)
                    {
                        var order = context.Orders.Where(x => x.Id == Entity.ProductionOrderId).First();
                        _customerName = context.Customers.Where(x => x.Id == order.CustomerId).Select(x => x.Name1).First();
                    }
                    return _customerName;
                }
            }
        }

        public ProductionOrderRowModel FirstJobProductionOrderRowModel
        {
            get
            {
                // Picks the job row with the lowest RowNumber. Returns null both when the list is
                // unset and when it is empty.
                return JobProductionOrderRowModels != null ? JobProductionOrderRowModels.OrderBy(x => x.Entity.RowNumber).FirstOrDefault() : null;
            }
        }

        /// <summary>
        /// Nothing in this code fills this list, so it stays null until a caller assigns it.
        /// </summary>
        public List<ProductionOrderRowModel> JobProductionOrderRowModels { get; set; }

        /// <summary>
        /// Maps each colour product reserved for this row to a two-item list: the summed main
        /// quantity, then the summed alternative quantity. For example, two live reservations of
        /// one product with main quantities 10 and 5 and alternative quantities 2 and 1 give [15,
        /// 3].
        /// </summary>
        public Dictionary<Product, List<decimal>> ColorsList
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var colorProductTypeId = ProductGroupProductTypes.Color;

                    // Only live reservations of this row count, and a product is a colour when its
                    // product group's material has the Color product type.
                    var groupedReservationRows = context.ReservationRows
                        .Include(nameof(ReservationRow.Product))
                        .Where(x => x.IsDeleted == false && x.ProductionOrderRowId != null &&
                                    x.ProductionOrderRowId == Entity.Id 
                                    && x.Product.ProductGroup.Material.ProductTypeId == colorProductTypeId)
                        .GroupBy(x => x.Product);

                    var itemsList = new Dictionary<Product, List<decimal>>();
                    foreach (var groupedReservationRow in groupedReservationRows.ToList())
                    {
                        // The product is loaded again with its group and both measure units
                        // included, so that callers can read them after the context is disposed.
                        // This loaded instance becomes the dictionary key.
                        var product = context.Products
                            .Include(nameof(Product.ProductGroup))
                            .Include(nameof(Product.MainMeasureUnit))
                            .Include(nameof(Product.AlternativeMeasureUnit))
                            .Where(x => x.Id == groupedReservationRow.Key.Id).FirstOrDefault();

                        // The group is already in memory, so these sums run in memory and not as
                        // database queries.
                        var mainMeasureUnit = groupedReservationRow.ToList().Sum(x => x.MainQuantity);
                        var alternativeMeasureUnit = groupedReservationRow.ToList().Sum(x => x.AlternativeQuantity);
                        itemsList.Add(product, new List<decimal> { mainMeasureUnit, alternativeMeasureUnit });
                    }

                    return itemsList;
                }
            }
        }

        /// <summary>
        /// Works like ColorsList, but selects reservations whose product group's material has the
        /// Paint product type, with the same [main, alternative] sums per product.
        /// </summary>
        public Dictionary<Product, List<decimal>> PaintsList
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var paintProductTypeId = ProductGroupProductTypes.Paint;

                    var groupedReservationRows = context.ReservationRows
                        .Include(nameof(ReservationRow.Product))
                        .Where(x => x.IsDeleted == false && x.ProductionOrderRowId != null &&
                                    x.ProductionOrderRowId == Entity.Id 
                                    && x.Product.ProductGroup.Material.ProductTypeId == paintProductTypeId)
                        .GroupBy(x => x.Product);

                    var itemsList = new Dictionary<Product, List<decimal>>();
                    foreach (var groupedReservationRow in groupedReservationRows.ToList())
                    {
                        var product = context.Products
                            .Include(nameof(Product.ProductGroup))
                            .Include(nameof(Product.MainMeasureUnit))
                            .Include(nameof(Product.AlternativeMeasureUnit))
                            .Where(x => x.Id == groupedReservationRow.Key.Id).FirstOrDefault();

                        var mainMeasureUnit = groupedReservationRow.ToList().Sum(x => x.MainQuantity);
                        var alternativeMeasureUnit = groupedReservationRow.ToList().Sum(x => x.AlternativeQuantity);
                        itemsList.Add(product, new List<decimal> { mainMeasureUnit, alternativeMeasureUnit });
                    }
                    return itemsList;
                }
            }
        }
    }
}
