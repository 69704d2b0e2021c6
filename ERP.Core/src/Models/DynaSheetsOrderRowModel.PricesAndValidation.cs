/*
 * Prices a sheets production-order row from the customer's sheets catalog, writes prices back into
 * that catalog, validates the row and builds its machine routing cycles. All four catalog methods
 * query SheetsCatalogRowFormatHelper with the same inputs: sales roll size or sheet width,
 * transport cost from distance, and a quality id that depends on the Calrafen customization. A
 * callback reports which catalog, row and format matched. The lookup and compare methods store
 * that match in PriceComparison, which CreateOrUpdateSalesCatalog later reads to choose what to
 * insert or update, so one of them must run first. A static pair decides on and sends
 * advance-invoice notifications.
 */
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Notification;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ERP.Core.Models
{
    public partial class DynaSheetsOrderRowModel : BaseModel<ProductionOrderRow, IGenericTable<ITableField>>
    {
        #region METHODS

        /// <summary>
        /// Returns true only when the row is now on-order for advance invoicing and was not before.
        /// New rows count as a change; saved rows are compared with their stored copy. Example:
        /// stored type differs from OnOrderAdvanceInvoiceTypeId and in-memory type equals it gives
        /// true; both equal it gives false.
        /// </summary>
        internal static bool _shouldSendAdvancedInvoiceNotifications(SalesOrderRow salesOrderRow)
        {
            bool salesIsOnOrder = salesOrderRow.AdvanceInvoiceTypeId == SalesOrderRowModel.OnOrderAdvanceInvoiceTypeId;

            if (!salesIsOnOrder)
            {
                return false;
            }

            // With no subscriber usernames configured there is nobody to notify, so the database
            // read below is skipped.
            string advancedInvoiceSubscribers = AppSettings.GetValue<string>("DepositInformations.AdvanceInvoiceNotificationUsernames");

            if (string.IsNullOrEmpty(advancedInvoiceSubscribers))
            {
                return false;
            }

            // A new row has no stored copy to compare against, so being on-order already counts as
            // a change.
            if (salesOrderRow.IsNew)
            {
                return true;
            }

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // AsNoTracking reads the saved values rather than any pending edit; First throws
                // if the row id is not in the database.
                var SalesOrderRowInDB = dbContext.SalesOrderRows.AsNoTracking().Where(x => x.Id == salesOrderRow.Id).First();

                // Despite its name, this is true when the stored row was already on-order, so the
                // negation below returns true only for a change into on-order.
                bool salesWasNotOnOrder = SalesOrderRowInDB.AdvanceInvoiceTypeId == SalesOrderRowModel.OnOrderAdvanceInvoiceTypeId;

                return !salesWasNotOnOrder;
            }
        }

        /// <summary>
        /// Sends one notification to each non-deleted user listed in the same setting, except the
        /// logged-in user, naming the order and row. The setting is split on semicolons here
        /// without an emptiness check; _shouldSendAdvancedInvoiceNotifications is the method that
        /// checks it.
        /// </summary>
        public static void SendAdvancedInvoiceNotifications(SalesOrderRow salesOrderRow)
        {
            string advancedInvoiceSubscribers = AppSettings.GetValue<string>("DepositInformations.AdvanceInvoiceNotificationUsernames");
            string orderDocumentNumber = string.Empty;

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The sales order's document number, used only in the message text; First throws
                // if no order has that id.
                orderDocumentNumber = dbContext.Orders.Where(x => x.Id == salesOrderRow.SalesOrderId)
                    .Select(x => x.DocumentNumber)
                    .First();
            }

            var usernames = advancedInvoiceSubscribers.Split(';').ToList();
            using (var loggedUserModel = new UserModel(SessionHandler.GetUser(Authentication.GetAuthenticatedUserId())))
            {
                using (UserModel userModel = new UserModel())
                {
                    var users = userModel.GetEntities(x => !x.isDeleted && usernames.Contains(x.Username) && x.Username != loggedUserModel.Entity.Username);

                    foreach (User user in users)
                    {
                        // The message is the label, the document number, then the row number plus
                        // one in two digits, e.g. document 123 and RowNumber 4 give "123.05".
                        NotificationManager.SendNotification(
                            1,
                            user.Id,
                            Resources.Entities_SalesOrderRow_Properties_AdvanceInvoiceOnOrder_Label,
                            $"{Resources.Entities_ProductionOrderRow_Properties_CreatedOrder_Label} {orderDocumentNumber}.{(salesOrderRow.RowNumber + 1).ToString("00")}",
                            false);
                    }
                }
            }
        }

        /// <summary>
        /// Acts only in shipping-date-master mode, and only when at least one non-deleted delivery
        /// has a destination and a machine is set. It then moves the production date back from the
        /// minimum shipping date by the valid delay. There is no await, so the work completes
        /// synchronously.
        /// </summary>
        public async Task CheckSalesLeadTimeDates(bool shouldChangeProdDate = true)
        {
            if (OrderLeadTimeHelper.IsShippingDateMaster)
            {
                if (SalesOrderRow.Deliveries.Any(x => !x.IsDeleted && x.DestinationId != null && x.DestinationId != 0) && !MathExtensions.IsNullOrZero(MachineId))
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var order = dbContext.Orders.Where(x => x.Id == Entity.ProductionOrderId).First();
                        // Yields the earliest shipping date for this order row and a total delay;
                        // with no minimum date the production date is left unchanged.
                        var salesLeadTimeResult = OrderLeadTimeHelper.GetMinimumShippingDate(dbContext, order, SalesOrderRow, Entity);
                        if (salesLeadTimeResult.minimumShippingdate != null)
                        {
                            // The total delay is negated so the valid delay counts backwards from
                            // the shipping date; a missing total counts as zero.
                            var validDelay = OrderLeadTimeHelper.GetValidDelay(salesLeadTimeResult.minimumShippingdate.Value, -1 * (salesLeadTimeResult.totalDelay ?? 0), dbContext);
                            // Ceiling rounds toward positive infinity, so a delay of -2.4 becomes
                            // -2 days; the shifted date is then passed through GetValidDate with
                            // the same context.
                            Entity.ProductionDate = OrderLeadTimeHelper.GetValidDate(salesLeadTimeResult.minimumShippingdate.Value.AddDays((int)Math.Ceiling(validDelay)), dbContext, false);
                            // ProductionDate is written on Entity directly, so the change
                            // notification is raised by hand.
                            NotifyPropertyChanged(nameof(ProductionDate));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Which level of the customer's sheets catalog last matched this row: None, Row or Format.
        /// The lookup and compare methods set it and CreateOrUpdateSalesCatalog reads it; every
        /// assignment raises a change notification.
        /// </summary>
        public PriceComparison PriceComparison
        {
            get
            {
                return _priceComparison;
            }
            set
            {
                _priceComparison = value;
                NotifyPropertyChanged(nameof(PriceComparison));
            }
        }

        /// <summary>
        /// Looks up the catalog price and applies it only if it is positive, so the current price
        /// stays when the catalog has no usable price. It then switches to the catalog's price
        /// unit. If the customer has a different default sheets unit, it converts the price to that
        /// unit.
        /// </summary>
        public void GetCheckAndSetPriceFromSheetsCatalog(int customerId)
        {
            // With ShouldUseSalesRollSize the catalog is searched by sales roll size, zero when
            // unset, instead of by sheet width.
            var sheetWidthToCompare = ShouldUseSalesRollSize ? SalesRollSize.GetValueOrDefault() : SheetWidth;
            var transportCost = DistanceTransportCostModel.GetDistance(customerId, SalesOrderRow);
            var price = SheetsCatalogRowFormatHelper.GetSheetsCatalogRowFormatPrice(customerId, SalesOrderRow.CurrencyId, CustomizedCode.IsCalrafen() ? RequestQualityId : ProductionQualityId, Quantity, sheetWidthToCompare, SheetLength, transportCost, SalesOrderRow.CarriageTypeId, out var priceMeasureUnitId, null, null,
                (sheetsCatalog, sheetsCatalogRow, sheetsCatalogRowFormat) =>
                {
                    // The callback records the deepest match: a format wins over a row, and
                    // neither means no catalog entry fits.
                    if (sheetsCatalogRow == null && sheetsCatalogRowFormat == null)
                    {
                        PriceComparison = PriceComparison.None;
                    }
                    else if (sheetsCatalogRowFormat != null)
                    {
                        PriceComparison = PriceComparison.Format;
                    }
                    else
                    {
                        PriceComparison = PriceComparison.Row;
                    }
                });

            if (price > 0)
            {
				 
				// The Apis customization adds 10% for sheets shorter than 700, e.g. 2.00 becomes
				// 2.20.
				if (CustomizedCode.IsApis() && SheetLength < 700)
				{
				   price = price * 1.1M;
				}


                // Raises notifications for the derived prices, which the unit conversion below
                // then reads.
                _setPrice(price);

                // A zero or missing unit from the catalog keeps the current unit.
                if (!MathExtensions.IsNullOrZero(priceMeasureUnitId) && priceMeasureUnitId != SalesOrderRow.MeasureUnitId)
                {
                    MeasureUnitId = priceMeasureUnitId;
                }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var measureUnit = dbContext.Customers.Where(x => x.Id == customerId).Select(x => x.DefaultSheetsOrderMeasureUnit).FirstOrDefault();

                    // Conversion runs only when the customer has a default sheets unit and it
                    // differs from the sales row's current unit.
                    if (measureUnit != null && measureUnit.Id != SalesOrderRow.MeasureUnitId)
                    {
                        price = PricePerUnit;
                        // Case 4 takes PricePerM2, case 7 divides by weight, and any other type
                        // keeps PricePerUnit, then the customer's unit is applied.
                        switch (measureUnit.Type)
                        {
                            case 4:
                                price = PricePerM2;
                                SalesOrderRow.Price = price;
                                MeasureUnitId = measureUnit.Id;
                                break;
                            case 7:
                                // Quantity cancels out, so this equals PricePerUnit * 1000 /
                                // ConaiWeight: PricePerUnit 0.5 and ConaiWeight 250 give 2. A zero
                                // Quantity or ConaiWeight makes the divisor zero and the decimal
                                // division throws.
                                price = Quantity * PricePerUnit / (Quantity * BomModel.ConaiWeight / 1000M);
                                SalesOrderRow.Price = price;
                                MeasureUnitId = measureUnit.Id;
                                break;
                            default:
                                SalesOrderRow.Price = price;
                                MeasureUnitId = measureUnit.Id;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup, surcharge and unit conversion as GetCheckAndSetPriceFromSheetsCatalog, but
        /// with no positive-price check. A zero catalog price is written to the row too, so this
        /// overwrites the current price whatever the catalog returns.
        /// </summary>
        public void GetAndSetPriceFromSheetsCatalog(int customerId)
        {
            var sheetWidthToCompare = ShouldUseSalesRollSize ? SalesRollSize.GetValueOrDefault() : SheetWidth;
            var transportCost = DistanceTransportCostModel.GetDistance(customerId, SalesOrderRow);
            var price = SheetsCatalogRowFormatHelper.GetSheetsCatalogRowFormatPrice(customerId, SalesOrderRow.CurrencyId, CustomizedCode.IsCalrafen() ? RequestQualityId : ProductionQualityId, Quantity, sheetWidthToCompare, SheetLength, transportCost, SalesOrderRow.CarriageTypeId, out var priceMeasureUnitId, null, null,
                (sheetsCatalog, sheetsCatalogRow, sheetsCatalogRowFormat) =>
                {
                    if (sheetsCatalogRow == null && sheetsCatalogRowFormat == null)
                    {
                        PriceComparison = PriceComparison.None;
                    }
                    else if (sheetsCatalogRowFormat != null)
                    {
                        PriceComparison = PriceComparison.Format;
                    }
                    else
                    {
                        PriceComparison = PriceComparison.Row;
                    }
                });

			// The surcharge is applied before the write, as above; on a zero price it changes
			// nothing.
			if (CustomizedCode.IsApis() && SheetLength < 700)
			{
			   price = price * 1.1M;
			}

			_setPrice(price);

            if (!MathExtensions.IsNullOrZero(priceMeasureUnitId) && priceMeasureUnitId != SalesOrderRow.MeasureUnitId)
            {
                MeasureUnitId = priceMeasureUnitId;
            }

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var measureUnit = dbContext.Customers.Where(x => x.Id == customerId).Select(x => x.DefaultSheetsOrderMeasureUnit).FirstOrDefault();

                if (measureUnit != null && measureUnit.Id != SalesOrderRow.MeasureUnitId)
                {
                    price = PricePerUnit;
                    switch (measureUnit.Type)
                    {
                        case 4:
                            price = PricePerM2;
                            SalesOrderRow.Price = price;
                            MeasureUnitId = measureUnit.Id;
                            break;
                        case 7:
                            price = Quantity * PricePerUnit / (Quantity * BomModel.ConaiWeight / 1000M);
                            SalesOrderRow.Price = price;
                            MeasureUnitId = measureUnit.Id;
                            break;
                        default:
                            SalesOrderRow.Price = price;
                            MeasureUnitId = measureUnit.Id;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the value on the sales row and raises change notifications for the four price
        /// properties derived from it, so bound views refresh.
        /// </summary>
        private void _setPrice(decimal value)
        {
            SalesOrderRow.Price = value;
            NotifyPropertyChanged(nameof(PricePerM2));
            NotifyPropertyChanged(nameof(PricePerUnit));
            NotifyPropertyChanged(nameof(PricePerNetM2));
            NotifyPropertyChanged(nameof(Price));
        }

        /// <summary>
        /// Classifies a price against the catalog without changing the row's price. The result is
        /// Format or Row only if the value exactly equals that level's stored price and the
        /// catalog's price unit is the row's current unit; otherwise it is None. Example: format
        /// price 2.00 and value 2.00 in the catalog unit give Format; value 2.10 gives None.
        /// </summary>
        public void ComparePrice(decimal value, int customerId)
        {
            SheetsCatalogRow sheetsCatalogRow = null;
            SheetsCatalogRowFormat sheetsCatalogRowFormat = null;

            var sheetWidthToCompare = ShouldUseSalesRollSize ? SalesRollSize.GetValueOrDefault() : SheetWidth;
            var transportCost = DistanceTransportCostModel.GetDistance(customerId, SalesOrderRow);
            var price = SheetsCatalogRowFormatHelper.GetSheetsCatalogRowFormatPrice(customerId, SalesOrderRow.CurrencyId, CustomizedCode.IsCalrafen() ? RequestQualityId : ProductionQualityId, Quantity, sheetWidthToCompare, SheetLength, transportCost, SalesOrderRow.CarriageTypeId, out var priceMeasureUnitId, null, null,
                (sheetsCatalog, sheetsCatalogRowParam, sheetsCatalogRowFormatParam) =>
                {
                    // The callback captures the matched row and format so the checks below can
                    // read their stored prices.
                    sheetsCatalogRow = sheetsCatalogRowParam;
                    sheetsCatalogRowFormat = sheetsCatalogRowFormatParam;
                });

            if (sheetsCatalogRow == null && sheetsCatalogRowFormat == null)
            {
                PriceComparison = PriceComparison.None;
                return;
            }
        
            // The format is checked first, so when both levels hold the same price the result is
            // Format.
            if (sheetsCatalogRowFormat != null && value == sheetsCatalogRowFormat.Price)
            {
                // The unit check reads the catalog through the matched row, for both the format
                // and the row case.
                if (sheetsCatalogRow.SheetsCatalog.PriceMeasureUnitId != MeasureUnitId)
                {
                    PriceComparison = PriceComparison.None;
                    return;
                }
        
                PriceComparison = PriceComparison.Format;
                return;
            }
        
            // Reached when there is no format or its price differs from value; the row price is
            // tried next.
            if (sheetsCatalogRow != null && value == sheetsCatalogRow.Price)
            {
                if (sheetsCatalogRow.SheetsCatalog.PriceMeasureUnitId != MeasureUnitId)
                {
                    PriceComparison = PriceComparison.None;
                    return;
                }

                PriceComparison = PriceComparison.Row;
                return;
            }
        
            // A value matching neither stored price leaves None, which makes
            // CreateOrUpdateSalesCatalog overwrite or add catalog entries.
            PriceComparison = PriceComparison.None;
        }

        /// <summary>
        /// Writes the row's current price back to the customer's sheets catalog at the most
        /// specific missing level. It returns true when the save succeeds.
        /// </summary>
        public bool CreateOrUpdateSalesCatalog(int customerId)
        {
            SheetsCatalog sheetsCatalog = null;
            SheetsCatalogRow sheetsCatalogRow = null;
            SheetsCatalogRowFormat sheetsCatalogRowFormat = null;

            var sheetWidthToCompare = ShouldUseSalesRollSize ? SalesRollSize.GetValueOrDefault() : SheetWidth;
            var transportCost = DistanceTransportCostModel.GetDistance(customerId, SalesOrderRow);
            var price = SheetsCatalogRowFormatHelper.GetSheetsCatalogRowFormatPrice(customerId, SalesOrderRow.CurrencyId, CustomizedCode.IsCalrafen() ? RequestQualityId : ProductionQualityId, Quantity, sheetWidthToCompare, SheetLength, transportCost, SalesOrderRow.CarriageTypeId, out var priceMeasureUnitId, null, null,
                (sheetsCatalogParam, sheetsCatalogRowParam, sheetsCatalogRowFormatParam) =>
                {
                    sheetsCatalog = sheetsCatalogParam;
                    sheetsCatalogRow = sheetsCatalogRowParam;
                    sheetsCatalogRowFormat = sheetsCatalogRowFormatParam;
                });

            // The branch follows PriceComparison from an earlier call, while the catalog objects
            // come from the fresh lookup above. Format writes nothing and falls through to false.
            if (PriceComparison == PriceComparison.Row)
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Row means the row matched without a format, so a format for this sheet size
                    // is added at the row's price with no discount. It stores SheetWidth even when
                    // the lookup used the sales roll size.
                    var newSheetsCatalogRowFormat = new SheetsCatalogRowFormat
                    {
                        SheetsCatalogRowId = sheetsCatalogRow.Id,
                        SheetWidth = SheetWidth,
                        SheetLength = SheetLength,
                        Price = Price,
                        Discount = 0,
                        NetPrice = Price
                    };

                    dbContext.SheetsCatalogRowFormats.Add(newSheetsCatalogRowFormat);
                    // Exactly one inserted entity counts as success.
                    return dbContext.SaveChanges() == 1;
                }
            }
            else if (PriceComparison == PriceComparison.None)
            {
                // None with a format found means the stored format price differs, so it is
                // overwritten with the row's price and its discount cleared.
                if (sheetsCatalogRowFormat != null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The format is loaded again in this context so the change is tracked and
                        // saved.
                        var updatedSheetsCatalogRowFormat = dbContext.SheetsCatalogRowFormats.Where(x => x.Id == sheetsCatalogRowFormat.Id).First();
                        updatedSheetsCatalogRowFormat.Price = Price;
                        updatedSheetsCatalogRowFormat.Discount = 0;
                        updatedSheetsCatalogRowFormat.NetPrice = Price;

                        return dbContext.SaveChanges() == 1;
                    }
                }
                else if (sheetsCatalogRow != null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // None with only a row found adds a new format under it, as in the Row
                        // case.
                        var newSheetsCatalogRowFormat = new SheetsCatalogRowFormat
                        {
                            SheetsCatalogRowId = sheetsCatalogRow.Id,
                            SheetWidth = SheetWidth,
                            SheetLength = SheetLength,
                            Price = Price,
                            Discount = 0,
                            NetPrice = Price
                        };

                        dbContext.SheetsCatalogRowFormats.Add(newSheetsCatalogRowFormat);
                        return dbContext.SaveChanges() == 1;
                    }
                }
                else if (sheetsCatalog != null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {

                        // Only the catalog exists, so a new row is created at the current quality
                        // with quantity 999999 and the catalog's validity dates, with a format
                        // under it.
                        var newSheetsCatalogRow = new SheetsCatalogRow
                        {
                            SheetsCatalogId = sheetsCatalog.Id,
                            Discount = 0,
                            NetPrice = Price,
                            OtherPaperCost = 0,
                            PaperCost = 0,
                            Price = Price,
                            QualityId = CustomizedCode.IsCalrafen() ? RequestQualityId : ProductionQualityId,
                            Quantity = 999999,
                            TransformationCost = 0,
                            TransportCost = 0,
                            EffectiveDate = sheetsCatalog.EffectiveDate,
                            ExpirationDate = sheetsCatalog.ExpirationDate
                        };

                        // The format references the new row object rather than an id, so adding
                        // the format also inserts the row in the same save.
                        var newSheetsCatalogRowFormat = new SheetsCatalogRowFormat
                        {
                            SheetsCatalogRow = newSheetsCatalogRow,
                            SheetWidth = SheetWidth,
                            SheetLength = SheetLength,
                            Price = Price,
                            Discount = 0,
                            NetPrice = Price
                        };

                        dbContext.SheetsCatalogRowFormats.Add(newSheetsCatalogRowFormat);

                        // Two inserts are expected here, so any positive count is success.
                        return dbContext.SaveChanges() > 0;
                    }
                }
                else if (sheetsCatalog == null)
                {
                    // No catalog exists at all, so one is created for the customer. It is named
                    // after Name1, valid from today with a far expiration, priced in the row's
                    // current unit and costed with CostAId, and gets a row and a format as above.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First throws if the customer id does not exist.
                        var customer = dbContext.Customers.Where(x => x.Id == customerId).First();

                        var newSheetsCatalog = new SheetsCatalog
                        {
                            Description = customer.Name1,
                            CustomerId = customer.Id,
                            EffectiveDate = DateTime.Today,
                            ExpirationDate = new DateTime(2999, 12, 31),
                            PriceMeasureUnitId = MeasureUnitId,
                            MinimumLot = 0,
                            MinimumLinearMeters = 0,
                            CostId = CostModel.CostAId
                        };

                        var newSheetsCatalogRow = new SheetsCatalogRow
                        {
                            SheetsCatalog = newSheetsCatalog,
                            Discount = 0,
                            NetPrice = Price,
                            OtherPaperCost = 0,
                            PaperCost = 0,
                            Price = Price,
                            QualityId = CustomizedCode.IsCalrafen() ? RequestQualityId : ProductionQualityId,
                            Quantity = 999999,
                            TransformationCost = 0,
                            TransportCost = 0,
                            EffectiveDate = newSheetsCatalog.EffectiveDate,
                            ExpirationDate = newSheetsCatalog.ExpirationDate
                        };

                        var newSheetsCatalogRowFormat = new SheetsCatalogRowFormat
                        {
                            SheetsCatalogRow = newSheetsCatalogRow,
                            SheetWidth = SheetWidth,
                            SheetLength = SheetLength,
                            Price = Price,
                            Discount = 0,
                            NetPrice = Price
                        };

                        dbContext.SheetsCatalogRowFormats.Add(newSheetsCatalogRowFormat);

                        // Saving the format also inserts its new row and catalog, so more than one
                        // entity is saved here.
                        return dbContext.SaveChanges() > 0;
                    }
                }
            }

            // Reached for Format, which writes nothing.
            return false;
        }

        /// <summary>
        /// Creates both validators on first use so base.Validate always has them; validators
        /// already assigned are kept.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
            {
                Validator = new SheetsOrderRowValidator();
            }
            if (WarningValidator == null)
            {
                WarningValidator = new SheetsOrderRowWarningValidator();
            }

            return base.Validate();
        }

        /// <summary>
        /// Builds the routing for a sheets order. It makes one cycle on the given machine, or two
        /// when the machine's minimum piece length yields several sheets to cut. It uses the
        /// caller's dbContext and does not dispose it.
        /// </summary>
        public static List<BomRouting> GetSheetsOrdersCycleFromMachineId(int machineId, int sheetLength, int productGroupInId, int productGroupOutId, ErpDatabaseContainer dbContext, int? palletTypeId, int? sheetsPerStack, int? stacksPerPallet, int? quantityPerPallet, int? palletNumBundleLength, int? verticalBundlesPerPallet)
        {
            // WarningMinSheetLength of the machine's first measure record; with no record the
            // value is empty and the single-cycle path follows.
            var pieceLenght = dbContext.MachineMeasures.Where(x => x.MachineId == machineId).Select(x => x.WarningMinSheetLength).FirstOrDefault();

            // Splitting needs a piece length plus both the default cutting machine and the
            // semifinished product group; otherwise a single cycle is built.
            if (!pieceLenght.IsNullOrZero() && !DefaultSheetsOrdersCuttingMachineId.IsNullOrZero() && !DefaultSheetsOrdersSemifinishedGoodProductGroupId.IsNullOrZero())
            {
                // Sheets per piece, rounded up: piece 2000 and sheet length 700 give about 2.86,
                // so 3. A zero sheetLength makes this line throw.
                var cttingTimesInMachine = Convert.ToInt32(Math.Ceiling(pieceLenght / sheetLength));



                // A piece no longer than one sheet, e.g. 1000 with sheet length 1200, gives 1 and
                // needs no cutting step.
                if (cttingTimesInMachine > 1)
                {
                    // The first cycle runs on the given machine and turns the input group into the
                    // semifinished group, one in and one out.
                    var cycle1 = new BomRouting
                    {
                        QuantityPerBundle = sheetsPerStack,
                        LayersPerPallet = stacksPerPallet,
                        BundlesPerLayer = 1,
                        QuantityPerPallet = quantityPerPallet,
                        VerticalBundlesPerPallet = verticalBundlesPerPallet,
                        PalletNumBundleLength = palletNumBundleLength,
                        PalletTypeId = palletTypeId,
                        Sequence = 1,
                        IsPalletStrapped = false,
                        IsPalletWrapped = false,
                        MachineId = machineId,
                        NumberIn = 1,
                        NumberOut = 1,
                        ProductGroupIdIn = productGroupInId,
                        ProductGroupIdOut = DefaultSheetsOrdersSemifinishedGoodProductGroupId.GetValueOrDefault()
                    };

                    // The second cycle cuts on the default cutting machine: one semifinished piece
                    // in, the cut count of sheets out in the final group, after Sequence 1.
                    var cycle2 = new BomRouting
                    {
                        QuantityPerBundle = sheetsPerStack,
                        LayersPerPallet = stacksPerPallet,
                        BundlesPerLayer = 1,
                        VerticalBundlesPerPallet = verticalBundlesPerPallet,
                        QuantityPerPallet = quantityPerPallet,
                        PalletNumBundleLength = palletNumBundleLength,
                        PalletTypeId = palletTypeId,
                        Sequence = 2,
                        IsPalletStrapped = false,
                        IsPalletWrapped = false,
                        MachineId = DefaultSheetsOrdersCuttingMachineId.GetValueOrDefault(),
                        NumberIn = 1,
                        NumberOut = cttingTimesInMachine,
                        ProductGroupIdIn = DefaultSheetsOrdersSemifinishedGoodProductGroupId.GetValueOrDefault(),
                        ProductGroupIdOut = productGroupOutId
                    };

                    return new List<BomRouting> { cycle1, cycle2 };
                }
            }


            // A single cycle on the given machine goes straight from the input to the output
            // group; pallet and bundle fields match those of the two-cycle case.
            var cycle = new BomRouting
            {
                QuantityPerBundle = sheetsPerStack,
                LayersPerPallet = stacksPerPallet,
                BundlesPerLayer = 1,
                QuantityPerPallet = quantityPerPallet,
                VerticalBundlesPerPallet = verticalBundlesPerPallet,
                PalletNumBundleLength = palletNumBundleLength,
                PalletTypeId = palletTypeId,
                Sequence = 1,
                IsPalletStrapped = false,
                IsPalletWrapped = false,
                MachineId = machineId,
                NumberIn = 1,
                NumberOut = 1,
                ProductGroupIdIn = productGroupInId,
                ProductGroupIdOut = productGroupOutId
            };

            return new List<BomRouting> { cycle };
        }

        #endregion
    }
}
