/*
 * Turns a set of requirements into production orders grouped by customer, and computes sheet and
 * machine-time quantities for a BOM. CreateProductionOrderRows works out a customer for each
 * requirement from the chosen order type and builds one order per customer. It passes each
 * requirement to _createProductionOrderRow, which copies BOM data, picks a routing mode and turns
 * every routed BOM component into a row routing. GetGrossSheetQuantity and
 * GetMachinesProductionTimeQuantity both rely on
 * BomComponentModel.IterateBomComponentsAndGetQuantities to walk the BOM components.
 */
using ERP.Core.Components;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    /// <summary> The requirement model class </summary>
    /// <seealso cref="BaseModel{TEntity,TGenericTable}"/>
    public partial class RequirementModel : BaseModel<Requirement, IGenericTable<ITableField>>
    {
        #region Public Methods

        /// <summary> Creates production order rows from requirements </summary>
        /// <param name="dbContext">          Context for the database </param>
        /// <param name="requirementIds">     A list of identifiers for the requirements </param>
        /// <param name="createProductionOrderTypeEnum"> Type of the create production order. if order of given type for this customer exists,new row is added to it </param>
        /// <exception cref="InvalidOperationException"> Thrown when an Invalid Operation error condition occurs. </exception>
        /// <returns> A List of OrderModels and a composed message after creation </returns>
        public static (List<OrderModel> Orders, string Message) CreateProductionOrderRows(ErpDatabaseContainer dbContext,
                                                                                           List<int> requirementIds,
                                                                                            CreateProductionOrderTypeEnum createProductionOrderTypeEnum)
        {
            // Collects the orders built so far; every early return below hands back this list
            // together with a message.
            List<OrderModel> orders = new List<OrderModel>();
            // A generic customer id that is null or zero only blocks the GenericCustomer type
            // here; OrderCustomer also falls back to it when a requirement has no production order
            // row.
            int genericCustomerId = CustomerModel.GetDefaultCustomerId();
            if (((int?)genericCustomerId).IsNullOrZero() && createProductionOrderTypeEnum == CreateProductionOrderTypeEnum.GenericCustomer)
            {
                return (orders, Resources.Requirements_CreateProductionOrderRow_MissingGenericCustomer_Text);
            }

            // Pairs each requirement with a customer id and groups by it. BomCustomer takes the
            // customer of the product's first BOM. OrderCustomer takes the customer of the order
            // that holds the requirement's production order row, or the generic customer.
            // GenericCustomer always takes the generic customer. Any other type yields 0. For
            // example, OrderCustomer with two requirements whose rows belong to customer 7 and one
            // without a row gives groups 7 and the generic id.
            var groupedItems = dbContext.Requirements.Where(x => requirementIds.Contains(x.Id))
                                                     .Select(x => new
                                                                  {
                                                                      CustomerId = createProductionOrderTypeEnum == CreateProductionOrderTypeEnum.BomCustomer ?
                                                                                   x.Product.Boms.FirstOrDefault().CustomerId :
                                                                                   createProductionOrderTypeEnum == CreateProductionOrderTypeEnum.OrderCustomer ?
                                                                                   x.ProductionOrderRow != null ? x.ProductionOrderRow.Order.CustomerId
                                                                                                                : genericCustomerId :
                                                                                   createProductionOrderTypeEnum == CreateProductionOrderTypeEnum.GenericCustomer ?
                                                                                   genericCustomerId : 0,
                                                                      Requirement = x
                                                                  }
                                                            )
                                                     .GroupBy(x => x.CustomerId)
                                                     .ToList();
            // A key of 0 means no customer could be resolved, which always happens for an
            // unhandled order type, so nothing is built.
            if (groupedItems.Any(x => x.Key == 0))
            {
                return (orders, Resources.Requirements_CreateProductionOrder_ErrorFindingCustomers_Text);
            }

            // Each customer group becomes exactly one new order, dated today and owned by the
            // current session user.
            foreach (var customerToRequirements in groupedItems)
            {
                OrderModel order = new OrderModel(new Order());

                // The key is nullable because the BOM customer branch can yield null;
                // GetValueOrDefault turns null into 0.
                order.Entity.CustomerId = customerToRequirements.Key.GetValueOrDefault();
                order.Entity.Date = DateTime.Today;
                order.Entity.UserId = SessionHandler.GetUser().Id;
                order.Entity.IsLocked = false;
                foreach (var requirement in customerToRequirements)
                {
                    // Takes the id of the first BOM for the requirement's product, or 0 when the
                    // product has none.
                    int bomId = dbContext.Boms
                                         .Where(x => x.ProductId == requirement.Requirement.ProductId)
                                         .Select(x => x.Id)
                                         .FirstOrDefault();
                    // A requirement without a BOM stops the whole run, and orders finished for
                    // earlier customers are still returned with the message.
                    if (((int?)bomId).IsNullOrZero())
                    {
                        return (orders, Resources.Entities_SalesCatalogRows_MissingProducts_Label);
                    }

                    // The BOM model is disposed after each requirement, so only the built row
                    // entity outlives this block.
                    using (BomModel bomModel = new BomModel(bomId, dbContext, BomModel.DefaultIncludes))
                    {
                        // Requirements whose BOM fails CanCreateOrder are skipped without a
                        // message, so an order can end up with fewer rows than requirements, or
                        // none.
                        if (BomModel.CanCreateOrder(bomModel))
                        {
                            ProductionOrderRow entity = _createProductionOrderRow(bomModel, dbContext, requirement.Requirement);
                            order.Entity.ProductionOrderRows.Add(entity);
                        }
                    }
                }

                // Each row was created with RowNumber 0 and JobNumber 1, so they are renumbered
                // here in collection order. For example, three rows get RowNumber 0, 1, 2 and
                // JobNumber 1, 2, 3.
                int index = 0;
                foreach (ProductionOrderRow productionOrderRow in order.Entity.ProductionOrderRows)
                {
                    productionOrderRow.RowNumber = index;
                    productionOrderRow.JobNumber = index + 1;
                    index++;
                }

                orders.Add(order);
            }

            // An empty message marks success.
            return (orders, string.Empty);
        }

        /// <summary>
        /// Builds one production order row for a requirement from its BOM. It fills quantities and
        /// sheet or quality data, then picks a routing mode. It then adds one row routing per
        /// routed BOM component in sequence order, setting the production date along the way.
        /// </summary>
        private static ProductionOrderRow _createProductionOrderRow(BomModel bomModel, ErpDatabaseContainer dbContext, Requirement requirement)
        {
            Product product = dbContext.Products.Include((nameof(Product.Tools)).ToString()).Where(x => x.Id == bomModel.Entity.ProductId&& !x.IsDeleted).FirstOrDefault();

            ProductionOrderRowModel productionOrderRowModel = new ProductionOrderRowModel(new ProductionOrderRow());
            // Placeholder numbering; CreateProductionOrderRows overwrites both values once all
            // rows of the order exist.
            productionOrderRowModel.Entity.RowNumber = 0;
            productionOrderRowModel.Entity.JobNumber = 1;
            productionOrderRowModel.Entity.ProductId = bomModel.Entity.ProductId;
            productionOrderRowModel.Entity.CertificationId = bomModel.Entity.BomDetail?.CertificationId;
            // A BOM with a production quality sets the row quality; only without one are the sheet
            // width and length copied, defaulting to 0 when the BOM detail or its value is
            // missing.
            if (!((int?)bomModel.ProductionQualityId).IsNullOrZero())
            {
                productionOrderRowModel.Entity.QualityId = bomModel.ProductionQualityId;
                QualityModel productionQuality = new QualityModel(bomModel.ProductionQualityId, dbContext);

            }
            else
            {
                productionOrderRowModel.Entity.SheetWidth = bomModel.Entity.BomDetail?.SheetWidth ?? 0;
                productionOrderRowModel.Entity.SheetLength = bomModel.Entity.BomDetail?.SheetLength ?? 0;
            }

            // Quantity, production quantity and requirement quantity all start from the
            // requirement's main quantity.
            productionOrderRowModel.Entity.Quantity = requirement.MainQuantity;
            productionOrderRowModel.Entity.ProductionQuantity = requirement.MainQuantity;
            productionOrderRowModel.Entity.RequirementQuantity = requirement.MainQuantity;

            productionOrderRowModel.Entity.RequirementId = requirement.Id;

            // Under this customization the row is flagged as not to be synchronised.
            if (CustomizedCode.IsMaghreb())
            {
            productionOrderRowModel.Entity.ShouldSync = false;

            }

            int marketedMachineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Marketed");
            // Uses the machine of the first non-deleted component that has a routing; First throws
            // InvalidOperationException when the BOM has no such component.
            int machineId = bomModel.Entity.BomComponents
                                           .Where(x => x.BomRoutingId != null && !x.IsDeleted)
                                           .First().BomRouting.MachineId;
            Machine machine = dbContext.Machines.Where(x => x.Id == machineId).FirstOrDefault();

            // Mode choice in order of precedence. A BOM with exactly one routed component on a
            // machine of the configured marketed group is a purchased finished good. Otherwise the
            // sheet availability setting chooses purchased carton, customer supplied or
            // subcontractor supplied. Anything else counts as produced.
            if (bomModel.Entity.BomComponents
                             .Where(x => x.BomRoutingId != null && !x.IsDeleted)
                             .Count() == 1
                            && machine != null
                            && machine.MachineGroupId == marketedMachineGroupId)
            {
                productionOrderRowModel.Entity.ProductionOrderRowRoutingsModeId = ProductionOrderRowRoutingModel.PurchaseFinishedGoodId;
            }
            else if (bomModel.Entity.BomDetail.SheetAvailabilityId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:Purchased"))
            {
                productionOrderRowModel.Entity.ProductionOrderRowRoutingsModeId = ProductionOrderRowRoutingModel.PurchaseCartonId;
            }
            else if (bomModel.Entity.BomDetail.SheetAvailabilityId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:CustomerSupplied"))
            {
                productionOrderRowModel.Entity.ProductionOrderRowRoutingsModeId = ProductionOrderRowRoutingModel.CustomerSuppliedId;
            }
            else if (bomModel.BomDetail.SheetAvailabilityId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:SubcontractorSupplied"))
            {
                productionOrderRowModel.Entity.ProductionOrderRowRoutingsModeId = ProductionOrderRowRoutingModel.SubcontractorSuppliedId;
            }
            else
            {
                productionOrderRowModel.Entity.ProductionOrderRowRoutingsModeId = ProductionOrderRowRoutingModel.ProducedId;
            }

            // Reloads the routed, non-deleted components with their routing and machine, ordered
            // by routing sequence, without change tracking. The row routings are therefore added
            // in production order.
            List<BomComponent> bomComponents = dbContext.BomComponents.Include("BomRouting.Machine")
                                                                      .Where(x => x.BomId == bomModel.Entity.Id && x.BomRoutingId != null && !x.IsDeleted)
                                                                      .OrderBy(x => x.BomRouting.Sequence)
                                                                      .AsNoTracking()
                                                                      .ToList();
            foreach (BomComponent bomComponent in bomComponents)
            {
                BomRouting bomRouting = bomComponent.BomRouting;

                // Copies the machine, in and out product groups, counts, sequence and pallet
                // packing settings from the BOM routing into a new row routing.
                ProductionOrderRowRouting entity = new ProductionOrderRowRouting
                {
                    MachineId = bomRouting.MachineId,
                    ProductGroupIdIn = bomRouting.ProductGroupIdIn,
                    ProductGroupIdOut = bomRouting.ProductGroupIdOut,
                    NumberIn = bomRouting.NumberIn,
                    NumberOut = bomRouting.NumberOut,
                    Sequence = bomRouting.Sequence,
                    QuantityPerBundle = bomRouting.QuantityPerBundle ?? default(int?),
                    BundlesPerLayer = bomRouting.BundlesPerLayer ?? default(int?),
                    VerticalBundlesPerPallet = bomRouting.VerticalBundlesPerPallet ?? default(int?),
                    LayersPerPallet = bomRouting.LayersPerPallet ?? default(int?),
                    QuantityPerPallet = bomRouting.QuantityPerPallet ?? default(int?),
                    PalletTypeId = bomRouting.PalletTypeId ?? default(int?),
                    IsPalletStrapped = bomRouting.IsPalletStrapped,
                    IsPalletWrapped = bomRouting.IsPalletWrapped,
                };

                // When the component has a transfer delivery, its quantity is updated from this
                // row model before the routing is added.
                productionOrderRowModel.CheckForTransferDelivery(bomComponent, dbContext, out Delivery transferDelivery);
                if (transferDelivery != null)
                {
                    productionOrderRowModel.UpdateTransferDeliveryQuantity(dbContext, transferDelivery);
                }

                productionOrderRowModel.Entity.ProductionOrderRowRoutings.Add(entity);
                // The date is reset to today for every routing and then, with machine load
                // enabled, moved to the earliest date GetMinProductionDate finds. Because this
                // repeats after each addition, the final date is computed with all routings in
                // place.
                productionOrderRowModel.Entity.ProductionDate = DateTime.Today;
                if (DRUtils.IsMachineLoadEnabled)
                {
                    DateTime? minAvailableDate = ProductionOrderRowModel.GetMinProductionDate(productionOrderRowModel.Entity, null);
                    if (minAvailableDate.HasValue)
                    {
                        productionOrderRowModel.Entity.ProductionDate = minAvailableDate.Value;
                    }
                }
            }

            // Only the entity is returned; the caller attaches it to its order.
            return productionOrderRowModel.Entity;
        }

        /// <summary>
        /// Gets the gross sheet quantity.
        /// </summary>
        /// <param name="bomModel">The bom model.</param>
        /// <param name="quantity">The quantity.</param>
        public static decimal GetGrossSheetQuantity(BomModel bomModel, decimal quantity)
        {
            // Opens its own context on the selected connection string and disposes it before
            // returning.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The base quantity comes from walking the BOM components for the requested
                // quantity.
                decimal componentRoutingsQuantity = BomComponentModel.IterateBomComponentsAndGetQuantities(dbContext, bomModel.Entity, quantity);
                // Add % tube + trim
                PaperAdditionalCost additionalCosts = dbContext.PaperAdditionalCosts
                                                               .FirstOrDefault(x => x.FluteId == bomModel.Entity.BomDetail.ProductionQuality.FluteId
                                                                                 && x.IsDeleted == false);
                // Without a non-deleted additional cost entry for the flute of the BOM's
                // production quality, the base quantity is returned unchanged.
                if (additionalCosts == null)
                {
                    return componentRoutingsQuantity;
                }

                // Tube and trim percentages are each taken from the base quantity and added, not
                // compounded. For example, a base of 1000 with tube 2 and trim 3 gives 1000 + 20 +
                // 30 = 1050.
                decimal returnValue = componentRoutingsQuantity;
                if (additionalCosts.TubePercent.HasValue)
                {
                    decimal tubePercentValue = componentRoutingsQuantity / 100 * (additionalCosts.TubePercent.Value);
                    returnValue += tubePercentValue;
                }
                if (additionalCosts.TrimPercent.HasValue)
                {
                    decimal trimPercentValue = componentRoutingsQuantity / 100 * (additionalCosts.TrimPercent.Value);
                    returnValue += trimPercentValue;
                }

                return returnValue;
            }
        }



        /// <summary>
        /// Gets the machine and production time of each bom routing, keyed by the routing sequence
        /// </summary>
        public static Dictionary<int, Dictionary<string, object>> GetMachinesProductionTimeQuantity(BomModel bomModel
                                                                                                    , decimal quantity
                                                                                                    , ErpDatabaseContainer dbContext
                                                                                                    , out AvailableHeight bestHeight)
        {
            // Machines in this configured group are corrugators, the only ones whose time
            // calculation also reports a best height.
            int corrugatorMachines = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");
            Dictionary<int, Dictionary<string, object>> quantities = new Dictionary<int, Dictionary<string, object>>();
            AvailableHeight innerBestHeight = null;
            // The callback runs once per component the walk visits, with that component's machine
            // and machine quantity, and stores machine id and time under the routing sequence.
            BomComponentModel.IterateBomComponentsAndGetQuantities(dbContext, bomModel.Entity, quantity, callAction: (BomComponent bomComponent, Machine machine, decimal machineQuantity) =>
                                                                     {
                                                                         Dictionary<string, object> productionQuantity = new Dictionary<string, object>();
                                                                         decimal productionTime = 0;
                                                                         if (machine.MachineGroupId == corrugatorMachines)
                                                                         {
                                                                             // The best height is written into the captured
                                                                             // variable, so with several corrugator components
                                                                             // the last one visited wins.
                                                                             productionTime = GetMachineProductionTimeQuantity(bomModel.Entity, bomComponent, machineQuantity, dbContext, staticHeight: null, bestHeight: out innerBestHeight);
                                                                         }
                                                                         else
                                                                         {
                                                                             productionTime = GetMachineProductionTimeQuantity(bomModel.Entity, bomComponent, machineQuantity, dbContext);
                                                                         }

                                                                         productionQuantity.Add("MachineId", machine.Id);
                                                                         productionQuantity.Add("Time", productionTime);
                                                                         // Dictionary.Add throws ArgumentException if two
                                                                         // visited components share a routing sequence.
                                                                         quantities.Add(bomComponent.BomRouting.Sequence, productionQuantity);
                                                                     }
                                                                   );
            // Stays null when no corrugator component was visited.
            bestHeight = innerBestHeight;
            return quantities;
        }

        /// <summary>
        /// Convenience overload that forwards to the full calculation and discards its best-height
        /// output.
        /// </summary>
        public static decimal GetMachineProductionTimeQuantity(Bom bom
                                                              , BomComponent bomComponent
                                                              , decimal quantity
                                                              , ErpDatabaseContainer dbContext
                                                              , AvailableHeight staticHeight = null
                                                              , int? qualityId = null
                                                              , int? trayAssemblySupplierId = null)
        {
            return GetMachineProductionTimeQuantity(bom, bomComponent, quantity, dbContext, staticHeight, out _, qualityId);
        }

        #endregion Public Methods
    }
}
