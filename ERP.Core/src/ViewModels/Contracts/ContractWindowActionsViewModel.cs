/*
 * Turns contract rows into a new order, and opens the sales catalog filtered for a contract.
 * CreateOrder reads the BOM of the first row's product and picks one of three paths. The sheet and
 * case paths each build a single order through _createOrder, with one production row and one sales
 * row for each contract row, and open it in the matching add window. The multi-BOM path builds a
 * separate order for each contract row from that row's multi-BOM. Every add window gets a callback
 * that raises OrdersReferedQuantity change notifications on all the given contract rows.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CasesOrders;
using ERP.Core.UserControls.SalesCatalogRows;
using ERP.Core.UserControls.SheetsOrders;
using ERP.Database;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.Contracts
{
    /// <summary>
    /// Holds no state of its own. Members work from their arguments, the database context, the
    /// session user and application settings.
    /// </summary>
    public static class ContractWindowActionsViewModel
    {
        /// <summary>
        /// Builds the catalog list's view model and narrows its paginator by adding default
        /// where-expressions. Customer is always filtered, destination only when the contract has
        /// one, and product only when a row is given. For example, a contract with a destination
        /// and a null row gives two filters, customer and destination.
        /// </summary>
        public static void OpenSalesCatalog(ContractModel contractModel, ContractRowModel rowModel, ErpDatabaseContainer dbContext, DynaWindow window)
        {
            var vm = new SalesCatalogRowsEditableListViewModel(true);

            vm.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CustomerId == contractModel.Entity.CustomerId);

            if (contractModel.Entity.DestinationId.HasValue)
            {
                vm.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.DestinationId == contractModel.Entity.DestinationId.Value);
            }

            if (rowModel != null)
            {
                vm.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductId == rowModel.Entity.ProductId);
            }

            var usercontrol = new SalesCatalogRowsEditableList()
            {
                DataContext = vm
            };

            // The child window opens maximized with manual sizing, so the list is not shrunk to
            // the size of its content.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(usercontrol)) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual }, "Entities.SalesCatalogRow.Properties.SalesCatalog.Label");
        }

        /// <summary>
        /// An empty list does nothing. Only the first row's product decides the order type, so
        /// every row goes down the same path. If the first row is a sheet product, a later case
        /// product still lands in the sheet order.
        /// </summary>
        public static void CreateOrder(List<ContractRowModel> contractRowModels, ErpDatabaseContainer dbContext, DynaWindow window)
        {
            if (contractRowModels.Any())
            {
                var firstProductId = contractRowModels.First().Entity.ProductId;

                // No ordering is applied, so if a product has several non-deleted BOMs, whichever
                // row the query returns first decides the type. If there is no BOM, no order is
                // created.
                var bom = dbContext.Boms.Where(x => !x.IsDeleted && x.ProductId == firstProductId).FirstOrDefault();

                if (bom != null)
                {
                    // Any type other than Sheet or MultiBom falls through to the case order.
                    if (bom.Type == BomTypes.Sheet)
                        _createSheetOrder(dbContext, contractRowModels, window);
                    else if (bom.Type == BomTypes.MultiBom)
                        _createMultiBomOrder(dbContext, contractRowModels, window);
                    else
                        _createCaseOrder(dbContext, contractRowModels, window);
                }
            }
        }

        /// <summary>
        /// Builds one combined order for all rows and shows it in the cases add control, passing
        /// null as its first argument.
        /// </summary>
        private static void _createCaseOrder(ErpDatabaseContainer dbContext, List<ContractRowModel> contractRowModels, DynaWindow mainWindow)
        {
            var orderModel = _createOrder(dbContext, contractRowModels);

            var window = new AddWindow(new CasesOrderAdd(null, orderModel), false) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual };
            // The callback raises a change on every contract row, so anything bound to
            // OrdersReferedQuantity re-reads the value.
            WindowsManager.OpenWindow(window, "Orders.OrderAdd.Title.Label", () =>
            {
                foreach (var contractRowModel in contractRowModels)
                {
                    contractRowModel.NotifyPropertyChanged(nameof(ContractRowModel.OrdersReferedQuantity));
                }
            });
        }

        /// <summary>
        /// Same flow as the case order, but the combined order is shown in the sheets add control.
        /// </summary>
        private static void _createSheetOrder(ErpDatabaseContainer dbContext, List<ContractRowModel> contractRowModels, DynaWindow mainWindow)
        {
            var orderModel = _createOrder(dbContext, contractRowModels);

            var window = new AddWindow(new SheetsOrderAdd(null, orderModel), false) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual };
            WindowsManager.OpenWindow(window, "Orders.OrderAdd.Title.Label", () =>
            {
                foreach (var contractRowModel in contractRowModels)
                {
                    contractRowModel.NotifyPropertyChanged(nameof(ContractRowModel.OrdersReferedQuantity));
                }
            });
        }

        /// <summary>
        /// Works row by row and opens one add window for each contract row that has a multi-BOM.
        /// Rows without a matching multi-BOM are skipped. Each iteration awaits the assembly-type
        /// choice, so the user is asked once per row. Being async void, the method returns to
        /// CreateOrder at its first await that does not complete synchronously, and the remaining
        /// rows continue afterwards.
        /// </summary>
        private async static void _createMultiBomOrder(ErpDatabaseContainer dbContext, List<ContractRowModel> contractRowModels, DynaWindow mainWindow)
        {
            foreach (var contractRowModel in contractRowModels)
            {
                // Eager-loads the product, the customer, the components with their BOM details and
                // products, and the assemblies with their rows, so the multi-BOM model and the
                // order builder can navigate them. The match is on this row's product and the
                // contract model's customer, ignoring deleted multi-BOMs.
                var multiBom = dbContext.MultiBoms.Include(nameof(Bom.Product)).Include(nameof(Bom.Customer)).Include("MultiBomComponents.Bom.BomDetail").Include("MultiBomComponents.Product").Include("MultiBomAssemblies.MultiBomAssemblyRows")
                   .Where(x => x.ProductId == contractRowModel.Entity.ProductId && x.CustomerId == contractRowModel.ContractModel.CustomerId && !x.IsDeleted).FirstOrDefault();

                if (multiBom != null)
                {
                    using (var multiBomModel = new MultiBomModel(multiBom))
                    {
                        // Quantity still open on the contract row. For example, a contract
                        // quantity of 1000 with 400 already referenced by orders gives 600.
                        var remains = contractRowModel.Entity.Quantity - contractRowModel.OrdersReferedQuantity.Value;

                        var multiBomAssemblyType = await multiBomModel.ChooseMultiBomAssemblyType(mainWindow);

                        // The generated order uses the chosen assembly type, the open quantity,
                        // and the contract's customer and destination.
                        using (var orderModel = new OrderModel(OrderModel.CreateOrderFromMultiBom(multiBomAssemblyType, multiBomModel, remains, contractRowModel.ContractModel.Entity.Customer, contractRowModel.ContractModel.Entity.DestinationId, mainWindow, dbContext)))
                        {
                            // Copies the contract's customer reference and reference date onto the
                            // order header.
                            orderModel.Entity.CustomerReference = contractRowModel.ContractModel.Entity.CustomerReference;
                            orderModel.Entity.CustomerReferenceDate = contractRowModel.ContractModel.Entity.CustomerReferenceDate;

                            // The sales-or-production decision reads the first row's contract, not
                            // this row's.
                            if (contractRowModels.First().ContractModel.IsSales)
                            {
                                // Only the first generated sales row with this row's product is
                                // linked to the contract row and gets its references. If there is
                                // no such row, nothing is linked.
                                var salesOrderRow = orderModel.SalesOrderRowModels.Where(x => x.Entity.ProductId == contractRowModel.Entity.ProductId).FirstOrDefault();

                                if (salesOrderRow != null)
                                {
                                    salesOrderRow.Entity.ContractRowId = contractRowModel.Entity.Id;
                                    salesOrderRow.Entity.CustomerReference = contractRowModel.ContractModel.Entity.CustomerReference;
                                    salesOrderRow.Entity.CustomerReferenceDate = contractRowModel.ContractModel.Entity.CustomerReferenceDate;
                                    salesOrderRow.Entity.CustomerReferenceRow = contractRowModel.Entity.CustomerReferenceRow;
                                }
                            }
                            else
                            {
                                // Production counterpart of the link above: the first production
                                // row with the same product gets the contract row id and the
                                // references.
                                var productionOrderRow = orderModel.ProductionOrderRowModels.Where(x => x.Entity.ProductId == contractRowModel.Entity.ProductId).FirstOrDefault();

                                if (productionOrderRow != null)
                                {
                                    productionOrderRow.Entity.ContractRowId = contractRowModel.Entity.Id;
                                    productionOrderRow.Entity.CustomerReference = contractRowModel.ContractModel.Entity.CustomerReference;
                                    productionOrderRow.Entity.CustomerReferenceDate = contractRowModel.ContractModel.Entity.CustomerReferenceDate;
                                    productionOrderRow.Entity.CustomerReferenceRow = contractRowModel.Entity.CustomerReferenceRow;
                                }
                            }

                            // The multi-BOM order is shown in the cases add control, not a
                            // separate multi-BOM control.
                            var window = new AddWindow(new CasesOrderAdd(null, orderModel), false) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual };
                            WindowsManager.OpenWindow(window, "Orders.OrderAdd.Title.Label", () =>
                            {
                                // Notifies every contract row in the list, not only the one this
                                // order was built for.
                                foreach (var refreshedRowModel in contractRowModels)
                                {
                                    refreshedRowModel.NotifyPropertyChanged(nameof(ContractRowModel.OrdersReferedQuantity));
                                }
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds an order entity in memory. The header comes from the first row's contract and is
        /// dated today, assigned to the session user and locked. Each contract row then gets a
        /// production row and a sales row that share the same zero-based row index. The order model
        /// is returned to the caller.
        /// </summary>
        private static OrderModel _createOrder(ErpDatabaseContainer dbContext, List<ContractRowModel> contractRowModels)
        {
            var orderModel = new OrderModel(new Order());
            orderModel.Entity.CustomerId = contractRowModels.First().ContractModel.Entity.CustomerId;
            orderModel.Entity.Date = System.DateTime.Today;
            orderModel.Entity.UserId = SessionHandler.GetUser().Id;
            orderModel.Entity.IsLocked = true;
            orderModel.Entity.CustomerReference = contractRowModels.First().ContractModel.Entity.CustomerReference;
            orderModel.Entity.CustomerReferenceDate = contractRowModels.First().ContractModel.Entity.CustomerReferenceDate;

            var rowIndex = 0;
            foreach (var contractRowModel in contractRowModels)
            {
                // Open quantity is not clamped, so a row already ordered beyond its contract
                // quantity gives a negative value. For example, 500 minus 650 is -150.
                var remains = contractRowModel.Entity.Quantity - contractRowModel.OrdersReferedQuantity.Value;

                var productionOrderRow = new ProductionOrderRowModel(new ProductionOrderRow());
                // RowNumber is zero-based and JobNumber one-based, so the third contract row gets
                // row 2 and job 3.
                productionOrderRow.Entity.RowNumber = rowIndex;
                productionOrderRow.Entity.JobNumber = rowIndex + 1;
                productionOrderRow.Entity.ProductId = contractRowModel.Entity.ProductId;
                // The certification is null when the BOM model has no detail.
                productionOrderRow.Entity.CertificationId = contractRowModel.BomModel.BomDetail?.CertificationId;
                productionOrderRow.Entity.CustomerReference = contractRowModel.ContractModel.Entity.CustomerReference;
                productionOrderRow.Entity.CustomerReferenceDate = contractRowModel.ContractModel.Entity.CustomerReferenceDate;
                productionOrderRow.Entity.CustomerReferenceRow = contractRowModel.Entity.CustomerReferenceRow;

                // The quality id is cast to a nullable int, so both null and 0 count as no
                // quality. A row gets either a quality or sheet dimensions, never both.
                if (!((int?)contractRowModel.BomModel.ProductionQualityId).IsNullOrZero())
                {
                    productionOrderRow.Entity.QualityId = contractRowModel.BomModel.ProductionQualityId;
                    var quality = new QualityModel(contractRowModel.BomModel.ProductionQualityId, dbContext);
                }
                else
                {
                    // Without a quality, the sheet size comes from the BOM detail, and each
                    // dimension is 0 when there is no detail.
                    productionOrderRow.Entity.SheetWidth = contractRowModel.BomModel.Entity.BomDetail?.SheetWidth ?? 0;
                    productionOrderRow.Entity.SheetLength = contractRowModel.BomModel.Entity.BomDetail?.SheetLength ?? 0;
                }
                // Ordered, production and requirement quantities all start at the open contract
                // quantity.
                productionOrderRow.Entity.Quantity = remains;
                productionOrderRow.Entity.ProductionQuantity = remains;
                productionOrderRow.Entity.RequirementQuantity = remains;

                // Default production date is today plus 15 days. Machine-load scheduling below may
                // replace it.
                productionOrderRow.Entity.ProductionDate = System.DateTime.Today.AddDays(15);

                // The routing mode is chosen by the first matching case in this order: purchased
                // finished good, purchased carton, customer supplied, subcontractor supplied, then
                // produced.
                var marketedMachineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Marketed");
                // Takes the machine of the first non-deleted component that has a routing. First
                // throws if the BOM has no such component.
                var machineId = contractRowModel.BomModel.Entity.BomComponents.Where(z => z.BomRoutingId.HasValue && !z.IsDeleted).First().BomRouting.MachineId;
                var machine = dbContext.Machines.Where(x => x.Id == machineId).FirstOrDefault();

                // Counts as a purchased finished good only when exactly one routed component
                // exists and its machine belongs to the marketed machine group from settings. With
                // two routed components, the checks fall through to sheet availability.
                if (contractRowModel.BomModel.Entity.BomComponents.Where(x => x.BomRoutingId.HasValue && !x.IsDeleted).Count() == 1 && machine != null && machine.MachineGroupId == marketedMachineGroupId)
                {
                    productionOrderRow.Entity.ProductionOrderRowRoutingsModeId = ProductionOrderRowRoutingModel.PurchaseFinishedGoodId;
                }
                else if (contractRowModel.BomModel.Entity.BomDetail.SheetAvailabilityId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:Purchased"))
                {
                    productionOrderRow.Entity.ProductionOrderRowRoutingsModeId = ProductionOrderRowRoutingModel.PurchaseCartonId;
                }
                else if (contractRowModel.BomModel.Entity.BomDetail.SheetAvailabilityId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:CustomerSupplied"))
                {
                    productionOrderRow.Entity.ProductionOrderRowRoutingsModeId = ProductionOrderRowRoutingModel.CustomerSuppliedId;
                }
                else if (contractRowModel.BomModel.BomDetail.SheetAvailabilityId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:SubcontractorSupplied"))
                {
                    productionOrderRow.Entity.ProductionOrderRowRoutingsModeId = ProductionOrderRowRoutingModel.SubcontractorSuppliedId;
                }
                else
                {
                    productionOrderRow.Entity.ProductionOrderRowRoutingsModeId = ProductionOrderRowRoutingModel.ProducedId;
                }

                // Copies each BOM routing field by field into a new production routing, keeping
                // its sequence, pallet and bundle settings, and attaches it to the production row.
                foreach (var routing in contractRowModel.BomModel.BomRoutingModels)
                {
                    var productionOrderRowRouting = new ProductionOrderRowRouting()
                    {
                        MachineId = routing.Entity.MachineId,
                        ProductGroupIdIn = routing.Entity.ProductGroupIdIn,
                        ProductGroupIdOut = routing.Entity.ProductGroupIdOut,
                        NumberIn = routing.Entity.NumberIn,
                        NumberOut = routing.Entity.NumberOut,
                        Sequence = routing.Entity.Sequence,
                        QuantityPerBundle = routing.Entity.QuantityPerBundle,
                        BundlesPerLayer = routing.Entity.BundlesPerLayer,
                        LayersPerPallet = routing.Entity.LayersPerPallet,
                        QuantityPerPallet = routing.Entity.QuantityPerPallet,
                        VerticalBundlesPerPallet = routing.Entity.VerticalBundlesPerPallet,
                        PalletTypeId = routing.Entity.PalletTypeId,
                        IsPalletStrapped = routing.Entity.IsPalletStrapped,
                        IsPalletWrapped = routing.Entity.IsPalletWrapped
                    };

                    productionOrderRow.Entity.ProductionOrderRowRoutings.Add(productionOrderRowRouting);
                }

                // With machine load enabled, the production date becomes the computed minimum when
                // one exists. The call comes after the routings are attached, so the entity it
                // receives already carries them.
                if (DRUtils.IsMachineLoadEnabled)
                {
                    var minDate = ProductionOrderRowModel.GetMinProductionDate(productionOrderRow.Entity);

                    if (minDate.HasValue)
                    {
                        productionOrderRow.Entity.ProductionDate = minDate.Value;
                    }
                }

                var salesOrderRow = new SalesOrderRowModel(new SalesOrderRow());
                // Defaults from the order are applied first, then the customer-specific values for
                // the order's customer and series. Row-specific values are written afterwards, so
                // they take precedence.
                SalesOrderRowModel.PopulateWithDefaults(salesOrderRow.Entity, orderModel.Entity);
                SalesOrderRowModel.UpdateFromCustomer(orderModel.Entity.CustomerId, orderModel.Entity.SeriesId, salesOrderRow.Entity);
                salesOrderRow.Entity.RowNumber = rowIndex;
                salesOrderRow.ProductId = contractRowModel.Entity.ProductId;
                salesOrderRow.Entity.Price = contractRowModel.Entity.Price;
                // Original and shipping dates are today plus 20 days, five days after the default
                // production date.
                salesOrderRow.Entity.OriginalDate = System.DateTime.Today.AddDays(20);
                salesOrderRow.Entity.ShippingDate = System.DateTime.Today.AddDays(20);
                salesOrderRow.Entity.CertificationId = contractRowModel.BomModel.BomDetail.CertificationId;
                salesOrderRow.Entity.CustomerReferenceRow = contractRowModel.Entity.CustomerReferenceRow;
                // Currency comes from the first row's contract.
                salesOrderRow.Entity.CurrencyId = contractRowModels.First().ContractModel.Entity.CurrencyId;
                // Only with this setting enabled: a non-zero contract rate wins. Otherwise the
                // newest non-deleted rate for the currency by date is used, and 1 when the
                // currency has none.
                if (AppSettings.GetValue<bool>("Orders.ShouldPopulateSalesOrderRowExchangeRate"))
                {
                    if (!contractRowModels.First().ContractModel.Entity.ExchangeRateValue.IsNullOrZero())
                    {
                        salesOrderRow.Entity.ExchangeRateValue = contractRowModels.First().ContractModel.Entity.ExchangeRateValue.Value;
                    }
                    else
                    {
                        salesOrderRow.Entity.ExchangeRateValue = dbContext.ExchangeRates.Where(x => !x.IsDeleted && x.CurrencyId == salesOrderRow.Entity.CurrencyId).OrderByDescending(x => x.Date).Select(x => x.ExchangeRateValue).DefaultIfEmpty(decimal.One).FirstOrDefault();
                    }
                }

                // The delivery takes defaults from the customer and the sales row. The contract's
                // destination overrides it when present.
                var delivery = new Delivery();
                DeliveryModel.PopulateWithDefaults(delivery, orderModel.Entity.CustomerId, salesOrderRow.Entity);

                if (contractRowModel.ContractModel.Entity.DestinationId.HasValue)
                {
                    delivery.DestinationId = contractRowModel.ContractModel.Entity.DestinationId.Value;
                }

                salesOrderRow.Entity.Deliveries.Add(delivery);
                salesOrderRow.Quantity = remains;

                // Sales contracts link the sales row to the contract row and carry over its
                // charges. Other contracts link the production row instead.
                if (contractRowModel.ContractModel.IsSales)
                {
                    salesOrderRow.Entity.ContractRowId = contractRowModel.Entity.Id;

                    // Reads charges through a separate context on the selected connection string.
                    // ToList materializes them before that context is disposed.
                    using (var db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        var charges = db.Charges.Where(x => !x.IsDeleted && !x.IsClosed && x.ContractRowId == contractRowModel.Entity.Id).ToList();

                        if (charges.Any())
                        {
                            foreach (var charge in charges)
                            {
                                // Each open, non-deleted charge of the contract row is copied onto
                                // the new sales row. FatherChargeId keeps a pointer to the source
                                // charge.
                                var newCharge = new Charge()
                                {
                                    FatherChargeId = charge.Id,
                                    SalesOrderRow = salesOrderRow.Entity,
                                    ProductId = charge.ProductId,
                                    Description1 = charge.Description1,
                                    Description2 = charge.Description2,
                                    Description3 = charge.Description3,
                                    Quantity = charge.Quantity,
                                    Price = charge.Price,
                                    Discount1 = charge.Discount1,
                                    Discount2 = charge.Discount2,
                                    PriceDiscount = charge.PriceDiscount,
                                    TransactionTypeId = charge.TransactionTypeId,
                                    CustomerReference = charge.CustomerReference,
                                    CustomerReferenceDate = charge.CustomerReferenceDate,
                                    CustomerReferenceRow = charge.CustomerReferenceRow
                                };

                                salesOrderRow.Entity.Charges.Add(newCharge);
                            }
                        }
                    }
                }
                else
                {
                    productionOrderRow.Entity.ContractRowId = contractRowModel.Entity.Id;
                }

                // Both rows are added in the same iteration, so sales and production rows keep
                // matching positions and row numbers.
                orderModel.Entity.SalesOrderRows.Add(salesOrderRow.Entity);
                orderModel.Entity.ProductionOrderRows.Add(productionOrderRow.Entity);

                rowIndex += 1;
            }

            return orderModel;
        }
    }
}
