/*
 * Converts orders between the domain Order entity and the OrderObjectModel exchange shape, and
 * merges a received order into the database. Decode and Encode map the header fields. When
 * populateRows is true they also map the production and sales rows through the per-row parsers,
 * and Encode drops deleted rows and sorts the rest. EncodeForAssembly builds on Encode, then
 * clears prices and cuts every production row down to a single routing. Store decodes the model if
 * needed and finds the stored order by document number or creates one. _setProductionOrderRows and
 * _setSalesOrderRows then merge the rows into it on the same context before a single SaveChanges.
 */
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;

namespace ERP.Serialization.MelsaNex.Parsers
{
	/// <summary>
	/// Every member shown is static and keeps no state between calls; the entity overload of Store
	/// opens and disposes its own database context each time.
	/// </summary>
	public class OrderMelsaNexParser : BaseMelsaNexParser
	{
		/// <summary>
		/// Builds a new Order that no context is tracking; customer, invoice customer and type are
		/// decoded by their own parsers. A null model gives null.
		/// </summary>
		public static Order Decode(OrderObjectModel OrderObjectModel, bool populateRows = true)
		{
			if (OrderObjectModel == null)
				return null;

			Order Order = new Order
			{
				IsLocked = OrderObjectModel.isLocked,
				Customer = CustomerMelsaNexParser.Decode(OrderObjectModel.customer),
				InvoiceCustomer = CustomerMelsaNexParser.Decode(OrderObjectModel.invoiceCustomer),
				DocumentNumber = OrderObjectModel.documentNumber,
				Date = OrderObjectModel.date,
				CustomerReference = OrderObjectModel.customerReference,
				CustomerReferenceRow = OrderObjectModel.customerReferenceRow,
				CustomerReferenceDate = OrderObjectModel.customerReferenceDate,
				TypeIdComboBoxItem = ComboBoxItemMelsaNexParser.Decode(OrderObjectModel.type)
			};

			// With populateRows false, the row collections stay as the new Order created them;
			// otherwise rows are copied in model order, with none of the filtering or sorting that
			// Encode applies.
			if (populateRows)
				foreach (ProductionOrderRowObjectModel productionOrderRowObjectModel in OrderObjectModel.productionOrderRows)
					Order.ProductionOrderRows.Add(ProductionOrderRowMelsaNexParser.Decode(productionOrderRowObjectModel));

			// Sales rows are decoded with the flag true passed to the row parser, the same value
			// Encode passes.
			if (populateRows)
				foreach (SalesOrderRowObjectModel salesOrderRowObjectModel in OrderObjectModel.salesOrderRows)
					Order.SalesOrderRows.Add(SalesOrderRowMelsaNexParser.Decode(salesOrderRowObjectModel, true));

			return Order;
		}

        /// <summary>
        /// Mirror of Decode that produces the exchange model; a null entity gives null.
        /// </summary>
        public static OrderObjectModel Encode(Order entity, bool populateRows = true)
        {
            if (entity == null)
                return null;

            OrderObjectModel OrderObjectModel = new OrderObjectModel
            {
                isLocked = entity.IsLocked,
                customer = CustomerMelsaNexParser.Encode(entity.Customer),
                invoiceCustomer = CustomerMelsaNexParser.Encode(entity.InvoiceCustomer),
                documentNumber = entity.DocumentNumber,
                date = entity.Date,
                customerReference = entity.CustomerReference,
                customerReferenceRow = entity.CustomerReferenceRow,
                customerReferenceDate = entity.CustomerReferenceDate,
                type = ComboBoxItemMelsaNexParser.Encode(entity.TypeIdComboBoxItem)
            };

            // Only rows not flagged IsDeleted are written, ordered by JobNumber then RowNumber, so
            // rows (job 2, row 1), (job 1, row 3) and (job 1, row 1) come out as (1,1), (1,3),
            // (2,1).
            if (populateRows)
                foreach (ProductionOrderRow productionOrderRow in entity.ProductionOrderRows.Where(x => !x.IsDeleted).OrderBy(x => x.JobNumber).ThenBy(x => x.RowNumber))
                    OrderObjectModel.productionOrderRows.Add(ProductionOrderRowMelsaNexParser.Encode(productionOrderRow));

            // Sales rows likewise skip deleted ones and are ordered by RowNumber alone.
            if (populateRows)
                foreach (SalesOrderRow salesOrderRow in entity.SalesOrderRows.Where(x => !x.IsDeleted).OrderBy(x => x.RowNumber))
                    OrderObjectModel.salesOrderRows.Add(SalesOrderRowMelsaNexParser.Encode(salesOrderRow, true));

            return OrderObjectModel;
        }

        /// <summary>
        /// Produces the assembly variant of the model: the full Encode output with its commercial
        /// values cleared and its routings collapsed.
        /// </summary>
        public static OrderObjectModel EncodeForAssembly(Order entity)
        {
            OrderObjectModel OrderObjectModel = Encode(entity);

            // Price and all four discount fields on every sales row are set to zero, so no price
            // or discount value is passed on.
            foreach (var sales in OrderObjectModel.salesOrderRows)
            {
                sales.price = 0;
                sales.discount1 = 0;
                sales.discount2 = 0;
                sales.rowDiscount1  = 0;
                sales.rowDiscount2 = 0;
            }

            foreach (var productionOrder in OrderObjectModel.productionOrderRows)
            {
                // Each production row must have at least one routing, because Last throws on an
                // empty sequence, and that routing must carry a machine.
                var lastRouting = productionOrder.routings.Last();
                // The last routing is relabelled with a fixed machine code and description and
                // becomes step 1, with one piece in and one out.
                lastRouting.machine.code = "PELROVO";
                lastRouting.machine.description = "PELROVO";
                lastRouting.sequence = 1;
                lastRouting.numberIn = 1;
                lastRouting.numberOut = 1;

                // lastRouting is held in a local, so clearing the list and adding it back leaves
                // exactly that one routing; a row with routings A, B, C ends with just the edited
                // C.
                productionOrder.routings.Clear();
                productionOrder.routings.Add(lastRouting);
            }

            return OrderObjectModel;
        }

        /// <summary>
            /// Store order into database
            /// </summary>
            /// <param name="orderObjectModel"></param>
            /// <param name="invoiceCustomer"></param>
            /// <returns></returns>
            public static Order Store(OrderObjectModel orderObjectModel, Customer invoiceCustomer = null)
        {
            // A null model decodes to null, which the entity overload turns into a null result
            // without touching the database.
            return Store(Decode(orderObjectModel), invoiceCustomer);
        }

        /// <summary>
        /// Store order into database
        /// </summary>
        /// <param name="receivedOrder"></param>
        /// <param name="invoiceCustomer"></param>
        /// <returns></returns>
        public static Order Store(Order receivedOrder, Customer invoiceCustomer = null)
        {
            // A null order returns null before any context is opened.
            if (receivedOrder == null)
                return null;

            // Uses the currently selected connection string; the context is disposed when the
            // method returns, including on the normal return of storedOrder.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Lazy loading is switched on so that the stored order's ProductionOrderRows and
                // SalesOrderRows can load when the row helpers read them. Without it, those
                // collections may not be loaded for an existing order, and every received row
                // would look new.
                dbContext.Configuration.LazyLoadingEnabled = true;

                 // Orders are matched on DocumentNumber among non-deleted records only, so a
                 // soft-deleted order with the same number is ignored and a new order is created.
                 Order storedOrder = dbContext.Orders
                        .Where(x => x.DocumentNumber == receivedOrder.DocumentNumber && !x.IsDeleted)
                        .FirstOrDefault();

                // Date, IsLocked, TypeId and CustomerId are set only when the order is new; an
                // existing order keeps its stored values even if the received order differs.
                if (storedOrder == null)
                {
                    storedOrder = new Order();
                    storedOrder.DocumentNumber = receivedOrder.DocumentNumber;
                    storedOrder.Date = receivedOrder.Date;
                    storedOrder.IsLocked = receivedOrder.IsLocked;
                    // The type is found by item name together with its combo box description; if
                    // nothing matches, FirstOrDefault yields 0.
                    storedOrder.TypeId = dbContext.ComboBoxItems
                        .Where(x => x.Name == receivedOrder.TypeIdComboBoxItem.Name && !x.IsDeleted && x.ComboBox.Description == receivedOrder.TypeIdComboBoxItem.ComboBox.Description)
                        .Select(x => x.Id)
                        .FirstOrDefault();

                    storedOrder.CustomerId = CustomerMelsaNexParser.GetId(receivedOrder.Customer, dbContext, true);
                }

                // The customer reference fields are overwritten on every call, for new and
                // existing orders alike.
                storedOrder.CustomerReference = receivedOrder.CustomerReference;
                storedOrder.CustomerReferenceDate = receivedOrder.CustomerReferenceDate;
                storedOrder.CustomerReferenceRow = receivedOrder.CustomerReferenceRow;

                // Only the invoiceCustomer argument sets InvoiceCustomerId. The received order's
                // own InvoiceCustomer is not used here, and a null argument leaves any stored
                // value unchanged.
                if (invoiceCustomer != null)
                    storedOrder.InvoiceCustomerId = CustomerMelsaNexParser.GetId(invoiceCustomer, dbContext, true);

                // Rows are merged before the Detached check, so a new order already holds its rows
                // in its collections when it is added and they are inserted with it. The same
                // invoiceCustomer also decides where the sales rows take their terms from.
                _setProductionOrderRows(storedOrder, receivedOrder, dbContext);
                _setSalesOrderRows(storedOrder, receivedOrder, dbContext, invoiceCustomer);

                // A freshly created order is still Detached and is added here; an order loaded by
                // the query is already tracked and needs no Add.
                if (dbContext.Entry(storedOrder).State == System.Data.Entity.EntityState.Detached)
                    dbContext.Orders.Add(storedOrder);

                // One SaveChanges commits the header and all merged rows, routings and deliveries
                // together.
                dbContext.SaveChanges();

                return storedOrder;
            }
        }

        /// <summary>
        /// Store order production rows into database
        /// </summary>
        /// <param name="storedOrder"></param>
        /// <param name="receivedOrder"></param>
        /// <param name="dbContext"></param>
        private static void _setProductionOrderRows(Order storedOrder, Order receivedOrder, ErpDatabaseContainer dbContext)
        {
            // Received rows are matched to stored ones by RowNumber, JobNumber and JobRowNumber
            // together, among non-deleted rows. Stored rows with no received counterpart are left
            // as they are, so this merge never removes rows.
            foreach (ProductionOrderRow receivedProductionOrderRow in receivedOrder.ProductionOrderRows)
            {
                ProductionOrderRow storedProductionOrderRows = storedOrder.ProductionOrderRows
                    .Where(x =>
                    x.RowNumber == receivedProductionOrderRow.RowNumber &&
                    x.JobNumber == receivedProductionOrderRow.JobNumber &&
                    x.JobRowNumber == receivedProductionOrderRow.JobRowNumber &&
                    !x.IsDeleted)
                    .FirstOrDefault();

                // Only a new row gets product, quality, sheet sizes, certification, declaration,
                // routing mode and routings; an existing row keeps all of these, and only the
                // fields after this block change.
                if (storedProductionOrderRows == null)
                {
                    storedProductionOrderRows = new ProductionOrderRow()
                    {
                        RowNumber = receivedProductionOrderRow.RowNumber,
                        JobNumber = receivedProductionOrderRow.JobNumber,
                        JobRowNumber = receivedProductionOrderRow.JobRowNumber,
                        ProductId = ProductMelsaNexParser.GetId(receivedProductionOrderRow.Product, dbContext),
                        QualityId = QualityMelsaNexParser.GetId(receivedProductionOrderRow.Quality, dbContext),
                        SheetLength = receivedProductionOrderRow.SheetLength,
                        CertificationId = CertificationMelsaNexParser.TryGetId(receivedProductionOrderRow.Certification, dbContext),
                        SheetWidth = receivedProductionOrderRow.SheetWidth,
                        ShouldSync = receivedProductionOrderRow.ShouldSync,
                        OriginalQuantity = receivedProductionOrderRow.OriginalQuantity,
                        DeclarationId = DeclarationMelsaNexParser.TryGetId(receivedProductionOrderRow.Declaration, dbContext),
                        ProductionOrderRowRoutingsModeId = dbContext.ComboBoxItems
                                .Where(x => x.Name == receivedProductionOrderRow.ProductionOrderRowRoutingsModeIdComboBoxItem.Name && !x.IsDeleted && x.ComboBox.Description == receivedProductionOrderRow.ProductionOrderRowRoutingsModeIdComboBoxItem.ComboBox.Description)
                                .Select(x => x.Id)
                                .FirstOrDefault()
                };

                    // The default settings are read again for each new row; a blank value turns
                    // off the matching override below.
                    var defaultProductGroupIN = AppSettings.GetValue<string>("TrayAssembly.DefaultBomRoutingMachineProductGroupIN_Code");
                    var defaultProductGroupOUT = AppSettings.GetValue<string>("TrayAssembly.DefaultBomRoutingMachineProductGroupOUT_Code");

                    // defaultMachineId stays 0 when no default machine code is configured or when
                    // no non-deleted machine has that code.
                    int defaultMachineId = 0;
                    var defaultMachineCode = AppSettings.GetValue<string>("TrayAssembly.DefaultMachineCode");
                    if(!string.IsNullOrWhiteSpace(defaultMachineCode))
                    {
                        defaultMachineId = dbContext.Machines.Where(x => !x.IsDeleted && x.Code == defaultMachineCode).Select(x => x.Id).FirstOrDefault();
                    }

                    // Routings are copied from the received row only when the row is new, so the
                    // routings of an existing row are never updated.
                    foreach (ProductionOrderRowRouting receivedProductionOrderRowRouting in receivedProductionOrderRow.ProductionOrderRowRoutings)
                    {
                        // When defaultMachineId is non-zero, every routing of the row gets that
                        // machine and the received machine is not looked up; otherwise the machine
                        // parser resolves it. The product groups start from the received ones.
                        ProductionOrderRowRouting storedProductionOrderRowRouting= new ProductionOrderRowRouting()
                        {
                            MachineId = (!MathExtensions.IsNullOrZero(defaultMachineId) ? defaultMachineId : MachineMelsaNexParser.GetId(receivedProductionOrderRowRouting.Machine, dbContext)),
                            NumberIn = receivedProductionOrderRowRouting.NumberIn,
                            NumberOut = receivedProductionOrderRowRouting.NumberOut,
                            Sequence = receivedProductionOrderRowRouting.Sequence,
                            ProductGroupIdIn = ProductGroupMelsaNexParser.GetId(receivedProductionOrderRowRouting.ProductGroupIn, dbContext),
                            ProductGroupIdOut = ProductGroupMelsaNexParser.GetId(receivedProductionOrderRowRouting.ProductGroupOut, dbContext)
                        };

                        // If either group setting is non-blank, both lookups run, and each
                        // override applies only when its code matches a non-deleted group. For
                        // example, with IN set to an existing code and OUT matching nothing, only
                        // ProductGroupIdIn changes.
                        if (!string.IsNullOrWhiteSpace(defaultProductGroupOUT) || !string.IsNullOrWhiteSpace(defaultProductGroupIN))
                        {
                            var storedProductGroupIN = dbContext.ProductGroups.Where(x => !x.IsDeleted && x.Code == defaultProductGroupIN).Select(x => x.Id).FirstOrDefault();
                            if (!MathExtensions.IsNullOrZero(storedProductGroupIN))
                            {
                                storedProductionOrderRowRouting.ProductGroupIdIn = storedProductGroupIN;
                            }

                            var storedProductGroupOUT = dbContext.ProductGroups.Where(x => !x.IsDeleted && x.Code == defaultProductGroupOUT).Select(x => x.Id).FirstOrDefault();
                            if (!MathExtensions.IsNullOrZero(storedProductGroupOUT))
                            {
                                storedProductionOrderRowRouting.ProductGroupIdOut = storedProductGroupOUT;
                            }

                        }

                        // The routing joins the new row, and the row then joins the stored order's
                        // collection, so both are saved together with the order.
                        storedProductionOrderRows.ProductionOrderRowRoutings.Add(storedProductionOrderRowRouting);
                    }

                    storedOrder.ProductionOrderRows.Add(storedProductionOrderRows);
                }

                // Quantity, production date, customer references and third-party fields are
                // refreshed on every call, for new and matched rows alike.
                storedProductionOrderRows.Quantity = receivedProductionOrderRow.Quantity;
                storedProductionOrderRows.ProductionDate = receivedProductionOrderRow.ProductionDate;

                storedProductionOrderRows.CustomerReference = receivedProductionOrderRow.CustomerReference;
                storedProductionOrderRows.CustomerReferenceDate = receivedProductionOrderRow.CustomerReferenceDate;
                storedProductionOrderRows.CustomerReferenceRow = receivedProductionOrderRow.CustomerReferenceRow;
                storedProductionOrderRows.ThirdPartyCustomerAddress = receivedProductionOrderRow.ThirdPartyCustomerAddress;
                storedProductionOrderRows.ThirdPartyCustomerLocation = receivedProductionOrderRow.ThirdPartyCustomerLocation;
                storedProductionOrderRows.ThirdPartyCustomerName = receivedProductionOrderRow.ThirdPartyCustomerName;
                
            }
        }

        /// <summary>
        /// Store order sales rows into database
        /// </summary>
        /// <param name="storedOrder"></param>
        /// <param name="receivedOrder"></param>
        /// <param name="dbContext"></param>
        /// <param name="invoiceCustomer"></param>
        private static void _setSalesOrderRows(Order storedOrder, Order receivedOrder, ErpDatabaseContainer dbContext, Customer invoiceCustomer = null)
        {
            // Sales rows are matched by RowNumber alone among non-deleted rows; stored rows with
            // no received match are left untouched.
            foreach (SalesOrderRow receivedSalesOrderRow in receivedOrder.SalesOrderRows)
            {
                SalesOrderRow storedSalesOrderRow = storedOrder.SalesOrderRows
                    .Where(x => x.RowNumber == receivedSalesOrderRow.RowNumber && !x.IsDeleted)
                    .FirstOrDefault();

                // For a new row, OriginalDate comes from the received ShippingDate and
                // OriginalQuantity from the received row. These stay fixed on later calls, while
                // ShippingDate and Quantity below are overwritten each time.
                if (storedSalesOrderRow == null)
                {
                    storedSalesOrderRow = new SalesOrderRow()
                    {
                        RowNumber = receivedSalesOrderRow.RowNumber,
                        ProductId = ProductMelsaNexParser.GetId(receivedSalesOrderRow.Product, dbContext),
                        OriginalQuantity = receivedSalesOrderRow.OriginalQuantity,
                        OriginalDate = receivedSalesOrderRow.ShippingDate,
                    };

                    // A default delivery mode code from settings wins over the received mode
                    // whenever it matches a non-deleted mode; with no match the id is 0, and each
                    // delivery's own mode is looked up instead.
                    var defaultDeliveryMode = AppSettings.GetValue<string>("TrayAssembly.DefaultDeliveryModeCode");
                    var defaultDeliveryModeId = dbContext.DeliveryModes.Where(x => !x.IsDeleted && x.Code == defaultDeliveryMode).Select(x => x.Id).FirstOrDefault();
                    // Deliveries are copied only when the row is new; a matched row keeps its
                    // stored deliveries.
                    foreach (Delivery receivedDelivery in receivedSalesOrderRow.Deliveries)
                    {
                        // Each delivery's destination is resolved against the order's customer,
                        // and both ShippingDate and OriginalDate start from the received shipping
                        // date.
                        Delivery storedDelivery = new Delivery()
                        {
                            CustomerReference = receivedDelivery.CustomerReference,
                            CustomerReferenceRow = receivedDelivery.CustomerReferenceRow,
                            CustomerReferenceDate = receivedDelivery.CustomerReferenceDate,
                            Price = receivedDelivery.Price,
                            ShippingQuantity = receivedDelivery.ShippingQuantity,
                            DeliveryModeId = defaultDeliveryModeId != 0 ? defaultDeliveryModeId : DeliveryModeMelsaNexParser.GetId(receivedDelivery.DeliveryMode, dbContext),
                            ShippingDate = receivedDelivery.ShippingDate,
                            OriginalDate = receivedDelivery.ShippingDate,
                            DestinationId = DestinationMelsaNexParser.GetId(receivedOrder.Customer, receivedDelivery.Destination, dbContext)
                        };

                        storedSalesOrderRow.Deliveries.Add(storedDelivery);
                    }

                    storedOrder.SalesOrderRows.Add(storedSalesOrderRow);
                }

                // Every field from here on is written on every call, whether the row was just
                // created or matched.
                storedSalesOrderRow.Quantity = receivedSalesOrderRow.Quantity;

                storedSalesOrderRow.Price = receivedSalesOrderRow.Price;
                storedSalesOrderRow.ExchangedPrice = receivedSalesOrderRow.ExchangedPrice;
                storedSalesOrderRow.ExchangeRateValue = receivedSalesOrderRow.ExchangeRateValue;

                storedSalesOrderRow.CustomerReference = receivedSalesOrderRow.CustomerReference;
                storedSalesOrderRow.CustomerReferenceDate = receivedSalesOrderRow.CustomerReferenceDate;
                storedSalesOrderRow.CustomerReferenceRow = receivedSalesOrderRow.CustomerReferenceRow;

                storedSalesOrderRow.CertificationId = CertificationMelsaNexParser.TryGetId(receivedSalesOrderRow.Certification, dbContext);
                storedSalesOrderRow.DeclarationId = DeclarationMelsaNexParser.TryGetId(receivedSalesOrderRow.Declaration, dbContext);

                storedSalesOrderRow.Discount1 = receivedSalesOrderRow.Discount1;
                storedSalesOrderRow.Discount2 = receivedSalesOrderRow.Discount2;

                storedSalesOrderRow.RowDiscount1 = receivedSalesOrderRow.RowDiscount1;
                storedSalesOrderRow.RowDiscount2 = receivedSalesOrderRow.RowDiscount2;

                storedSalesOrderRow.Cig = receivedSalesOrderRow.Cig;
                storedSalesOrderRow.Cup = receivedSalesOrderRow.Cup;

                storedSalesOrderRow.ShippingDate = receivedSalesOrderRow.ShippingDate;
                storedSalesOrderRow.MeasureUnitId = MeasureUnitMelsaNexParser.GetId(receivedSalesOrderRow.MeasureUnit, dbContext);

                storedSalesOrderRow.AdvanceInvoiceTypeId = ComboBoxItemMelsaNexParser.TryGetId(receivedSalesOrderRow.AdvanceInvoiceTypeIdComboBoxItem, dbContext);

                // With an invoice customer, currency, carriage, transport, deadline and payment
                // method come from that customer and the row is marked IsVariablePrice. Otherwise
                // they are resolved from the row's own objects, and IsVariablePrice is left
                // unchanged.
                if (invoiceCustomer != null)
                {
                    storedSalesOrderRow.CurrencyId = invoiceCustomer.CurrencyId;
                    storedSalesOrderRow.CarriageTypeId = invoiceCustomer.CarriageTypeId;
                    storedSalesOrderRow.TransportTypeId = invoiceCustomer.TransportTypeId;
                    storedSalesOrderRow.DeadlineId = invoiceCustomer.DeadlineId;
                    storedSalesOrderRow.PaymentMethodId = invoiceCustomer.PaymentMethodId;
                    storedSalesOrderRow.IsVariablePrice = true;
                }
                else
                {
                    storedSalesOrderRow.CurrencyId = CurrencyMelsaNexParser.GetId(receivedSalesOrderRow.Currency, dbContext);
                    storedSalesOrderRow.CarriageTypeId = CarriageTypeMelsaNexParser.GetId(receivedSalesOrderRow.CarriageType, dbContext);
                    storedSalesOrderRow.TransportTypeId = TransportTypeMelsaNexParser.GetId(receivedSalesOrderRow.TransportType, dbContext);
                    storedSalesOrderRow.DeadlineId = DeadlineMelsaNexParser.GetId(receivedSalesOrderRow.Deadline, dbContext);
                    storedSalesOrderRow.PaymentMethodId = PaymentMethodMelsaNexParser.GetId(receivedSalesOrderRow.PaymentMethod, dbContext);
                }
            }
        }
    }
}
