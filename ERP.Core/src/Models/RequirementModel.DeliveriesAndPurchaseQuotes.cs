/*
 * Adds Delivery records to production order rows to supply a purchase order row, and builds
 * unsaved purchase quotes from requirements. The two delivery helpers receive an open context,
 * look up BOM, routing, product and requirement data, and only add new Delivery entities to
 * tracked Deliveries collections; none of these methods call SaveChanges. Quote creation either
 * hands a given requirement id to _queuePurchaseQuotes or groups the checked requirements by
 * supplier into one quote each, with every row copied from one requirement by
 * _buildPurchaseQuoteRowFromRequirement.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public partial class RequirementModel : BaseModel<Requirement, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Uses the purchased product's first non-deleted BOM component and the component before it
        /// to decide what must be shipped out for subcontracted work. Each delivery goes on the
        /// given production order row and is linked to purchaseOrderRow.
        /// </summary>
        private static void _manageSubcontractorWorkDeliveries(ErpDatabaseContainer dbContext, int? productionOrderRowId, PurchaseOrderRow purchaseOrderRow, int plantId, int transactionTypeId, int leadTimeDays)
        {
            var currentBomComponent = dbContext.BomComponents.Where(x => x.ProductId == purchaseOrderRow.ProductId && !x.IsDeleted).Include(x => x.BomRouting.Machine).FirstOrDefault();

            // A product that is in no BOM gets no deliveries.
            if (currentBomComponent == null) return;

            var previousBomComponent = _getPreviousBomComponent(dbContext, currentBomComponent);

            // No deliveries are added when the previous component's routing has a nonzero
            // SubcontractorWorkId.
            if (previousBomComponent != null &&
                previousBomComponent.BomRoutingId.HasValue &&
                !previousBomComponent.BomRouting.SubcontractorWorkId.IsNullOrZero()) return;

            // When no previous component exists, the method ends without adding anything.
            if (previousBomComponent != null)
            {
                var productionOrderRow = dbContext.ProductionOrderRows.Where(x => !x.IsDeleted).Where(x => x.Id == productionOrderRowId).Include(x => x.Deliveries).FirstOrDefault();

                if (productionOrderRow != null)
                {
                    var foldingCartonMaterialId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:FoldingCarton");

                    // NumberIn and NumberOut are read from the current component's routing, and
                    // null or zero becomes 1 so the division below never divides by zero.
                    var previousNumberIn = MathExtensions.IsNullOrZero(currentBomComponent.BomRouting.NumberIn) ? 1 : currentBomComponent.BomRouting.NumberIn;
                    var previousNumberOut = MathExtensions.IsNullOrZero(currentBomComponent.BomRouting.NumberOut) ? 1 : currentBomComponent.BomRouting.NumberOut;

                    // Example: MainQuantity 1000, NumberOut 3, NumberIn 1 gives 1000 / 3 = 333.33,
                    // rounded up to 334.
                    var shippingQuantity = Math.Ceiling(purchaseOrderRow.MainQuantity / ((decimal)previousNumberOut / (decimal)previousNumberIn));

                    if (currentBomComponent.BomRouting.Machine.CanLaminate)
                    {
                        // Distinct gives each folding-carton material product at most one delivery
                        // per call.
                        var prePrintedProducts = currentBomComponent.BomRouting.BomRoutingMaterials.Where(x => !x.IsDeleted).Where(x => x.MaterialTypeId == foldingCartonMaterialId).Select(x => x.ProductId).Distinct().ToList();

                        foreach (var productId in prePrintedProducts)
                        {
                            // FirstOrDefault on a bool yields false for an unknown product, so
                            // that product is skipped.
                            var isProductUdcHandled = dbContext.Products.Where(x => x.Id == productId).Select(x => x.ProductGroup.IsUdcHandled).FirstOrDefault();

                            if (isProductUdcHandled)
                            {
                                // Sequence is the highest existing Sequence plus one, and -1 is
                                // the default when the collection is empty, so the first delivery
                                // gets 0. Because each new delivery is added to the same
                                // collection, the next one continues the count, for example 2 then
                                // 3. Both dates are today minus leadTimeDays.
                                productionOrderRow.Deliveries.Add(new Delivery
                                {
                                    Sequence = productionOrderRow.Deliveries.Select(x => x.Sequence).DefaultIfEmpty(-1).Max() + 1,
                                    DeliveryModeId = DeliveryModeModel.GetDefault(),
                                    PlantId = plantId,
                                    TransactionTypeId = transactionTypeId,
                                    OriginalDate = DateTime.Today.AddDays(leadTimeDays * -1),
                                    ShippingDate = DateTime.Today.AddDays(leadTimeDays * -1),
                                    ProductId = productId,
                                    ShippingQuantity = Convert.ToInt32(shippingQuantity),
                                    PurchaseOrderRow = purchaseOrderRow
                                });
                            }
                        }
                    }

                    // The previous component's product is shipped in the same quantity as the
                    // laminated materials, and only when its product group is UDC handled.
                    var isCurrentProductUdcHandled = dbContext.Products.Where(x => x.Id == previousBomComponent.ProductId).Select(x => x.ProductGroup.IsUdcHandled).FirstOrDefault();

                    if (isCurrentProductUdcHandled)
                    {
                        productionOrderRow.Deliveries.Add(new Delivery
                        {
                            Sequence = productionOrderRow.Deliveries.Select(x => x.Sequence).DefaultIfEmpty(-1).Max() + 1,
                            DeliveryModeId = DeliveryModeModel.GetDefault(),
                            PlantId = plantId,
                            TransactionTypeId = transactionTypeId,
                            OriginalDate = DateTime.Today.AddDays(leadTimeDays * -1),
                            ShippingDate = DateTime.Today.AddDays(leadTimeDays * -1),
                            ProductId = previousBomComponent.ProductId,
                            ShippingQuantity = Convert.ToInt32(shippingQuantity),
                            PurchaseOrderRow = purchaseOrderRow
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Looks in the same BOM for a non-deleted component whose routing Sequence is one lower;
        /// for example, Sequence 3 looks for 2. Otherwise it falls back to a component that has no
        /// routing, and it returns null when neither exists. Neither query is ordered, so the query
        /// does not fix which match is picked when several qualify.
        /// </summary>
        private static BomComponent _getPreviousBomComponent(ErpDatabaseContainer dbContext, BomComponent bomComponent)
        {
            var previousBomComponent = dbContext.BomComponents.Where(x => x.BomId == bomComponent.BomId && !x.IsDeleted).Where(x => x.BomRoutingId != null && x.BomRouting.Sequence == bomComponent.BomRouting.Sequence - 1).Include(x => x.BomRouting.Machine).FirstOrDefault();

            if (previousBomComponent == null)
            {
                previousBomComponent = dbContext.BomComponents.Where(x => x.BomId == bomComponent.BomId && !x.IsDeleted).Where(x => x.BomRoutingId == null).Include(x => x.BomRouting.Machine).FirstOrDefault();
            }

            return previousBomComponent;
        }

        /// <summary>
        /// Creates the deliveries for each non-deleted row of a multi-BOM assembly, working on the
        /// rows of the same production order as productionOrderRowId. The quantity comes either
        /// from the latest requirement or from the purchase quantity times the row ratio, in some
        /// cases scaled by routing ratios.
        /// </summary>
        private static void _manageMultiBomAssemblyDeliveries(MultiBomAssembly multiBomAssembly, ErpDatabaseContainer dbContext, int? productionOrderRowId, PurchaseOrderRow purchaseOrderRow, int plantId, int transactionTypeId, int leadTimeDays)
        {
            // First throws when no production order row has this id, and this lookup does not
            // filter on IsDeleted.
            var parentProductionOrderRow = dbContext.ProductionOrderRows.First(x => x.Id == productionOrderRowId);

            foreach (var multiBomAssemblyRow in multiBomAssembly.MultiBomAssemblyRows.Where(x => !x.IsDeleted))
            {
                var currentProductionOrderRow = dbContext.ProductionOrderRows.Where(x => !x.IsDeleted).Where(x => x.ProductionOrderId == parentProductionOrderRow.ProductionOrderId).Where(x => x.ProductId == multiBomAssemblyRow.ProductId).Include(x => x.Deliveries).FirstOrDefault();

                // When no row produces the assembly row's product, the row for the assembly BOM's
                // own product receives the delivery instead.
                if (currentProductionOrderRow == null)
                {
                    currentProductionOrderRow = dbContext.ProductionOrderRows.Where(x => !x.IsDeleted).Where(x => x.ProductionOrderId == parentProductionOrderRow.ProductionOrderId).Where(x => x.ProductId == multiBomAssembly.Bom.ProductId).Include(x => x.Deliveries).FirstOrDefault();

                    if (currentProductionOrderRow != null)
                    {
                        // The newest requirement is the one with the highest Id. When no
                        // requirement exists the quantity is 1, and it is rounded up before the
                        // integer conversion.
                        var quantity = dbContext.Requirements.Where(x => x.ProductId == multiBomAssemblyRow.ProductId).Where(x => x.ProductionOrderRowId == currentProductionOrderRow.Id).Where(x => !x.IsDeleted).OrderByDescending(x => x.Id).FirstOrDefault()?.MainQuantity ?? 1;

                        currentProductionOrderRow.Deliveries.Add(new Delivery
                        {
                            Sequence = currentProductionOrderRow.Deliveries.Select(x => x.Sequence).DefaultIfEmpty(-1).Max() + 1,
                            DeliveryModeId = DeliveryModeModel.GetDefault(),
                            PlantId = plantId,
                            TransactionTypeId = transactionTypeId,
                            OriginalDate = DateTime.Today.AddDays(leadTimeDays * -1),
                            ShippingDate = DateTime.Today.AddDays(leadTimeDays * -1),
                            ProductId = multiBomAssemblyRow.ProductId,
                            ShippingQuantity = Convert.ToInt32(Math.Ceiling(quantity)),
                            PurchaseOrderRow = purchaseOrderRow
                        });
                    }
                }
                else
                {
                    // Finds the smallest RowNumber among non-deleted rows with the same production
                    // order and job number. The current row is always in that set, so Min has a
                    // value.
                    var lastChildProductionOrderRowRowNumber = dbContext.ProductionOrderRows.Where(x => x.ProductionOrderId == currentProductionOrderRow.ProductionOrderId).Where(x => x.JobNumber == currentProductionOrderRow.JobNumber).Where(x => !x.IsDeleted).Select(x => x.RowNumber).Min();

                    // Only the row with the smallest RowNumber for its job gets a delivery, and
                    // the other rows of the job are skipped.
                    if (currentProductionOrderRow.RowNumber == lastChildProductionOrderRowRowNumber)
                    {
                        var product = dbContext.Products.First(x => x.Id == multiBomAssemblyRow.ProductId);

                        // This is the default quantity. For example, MainQuantity 1000 and Ratio
                        // 0.5 give 500.
                        var shippingQuantity = Convert.ToInt32(Math.Ceiling(purchaseOrderRow.MainQuantity * multiBomAssemblyRow.Ratio));

                        var semifinishedSheet = ProductGroupProductTypes.SemifinishedSheets;

                        // Looks for a product with the same Code whose material type is
                        // semifinished sheets. When none exists, FirstOrDefault returns 0.
                        var semifinishedSheetProductId = dbContext.Products.Where(x => x.Code == product.Code).Where(x => !x.IsDeleted).Where(x => x.ProductGroup.Material.ProductTypeId == semifinishedSheet).Select(x => x.Id).FirstOrDefault();

                        if (!MathExtensions.IsNullOrZero(semifinishedSheetProductId))
                        {
                            // When a sheet product is found, the quantity is divided by the
                            // product of NumberOut/NumberIn over the row's routings in Sequence
                            // order, with zero counts treated as 1. For example, routings 2/1 and
                            // 3/1 give 6, so 1000 × 0.5 / 6 = 83.33, rounded up to 84. With no
                            // routings the ratio stays 1.
                            var ratio = 1m;

                            var productionOrderRowRoutings = dbContext.ProductionOrderRowRoutings.Where(x => x.ProductionOrderRowId == currentProductionOrderRow.Id).Where(x => !x.IsDeleted).Include(x => x.Machine).Include(x => x.ProductGroupOut.Material).OrderBy(x => x.Sequence).ToList();

                            foreach (var productionOrderRowRouting in productionOrderRowRoutings)
                            {
                                var currentNumberOut = (decimal)(productionOrderRowRouting.NumberOut == 0 ? 1 : productionOrderRowRouting.NumberOut);
                                var currentNumberIn = (decimal)(productionOrderRowRouting.NumberIn == 0 ? 1 : productionOrderRowRouting.NumberIn);

                                ratio *= currentNumberOut / currentNumberIn;
                            }

                            shippingQuantity = Convert.ToInt32(Math.Ceiling(purchaseOrderRow.MainQuantity * multiBomAssemblyRow.Ratio / ratio));
                        }

                        // Without a sheet product, the variable is reused for a same-code
                        // semifinished pieces product, and the quantity stays unscaled.
                        if (MathExtensions.IsNullOrZero(semifinishedSheetProductId))
                        {
                            var semifinishedPieces = ProductGroupProductTypes.SemifinishedPieces;

                            semifinishedSheetProductId = dbContext.Products.Where(x => x.Code == product.Code).Where(x => !x.IsDeleted).Where(x => x.ProductGroup.Material.ProductTypeId == semifinishedPieces).Select(x => x.Id).FirstOrDefault();
                        }

                        // When neither semifinished product exists, the assembly row's own product
                        // is shipped.
                        if (MathExtensions.IsNullOrZero(semifinishedSheetProductId))
                        {
                            semifinishedSheetProductId = multiBomAssemblyRow.ProductId;
                        }

                        currentProductionOrderRow.Deliveries.Add(new Delivery
                        {
                            Sequence = currentProductionOrderRow.Deliveries.Select(x => x.Sequence).DefaultIfEmpty(-1).Max() + 1,
                            DeliveryModeId = DeliveryModeModel.GetDefault(),
                            PlantId = plantId,
                            TransactionTypeId = transactionTypeId,
                            OriginalDate = DateTime.Today.AddDays(leadTimeDays * -1),
                            ShippingDate = DateTime.Today.AddDays(leadTimeDays * -1),
                            ProductId = semifinishedSheetProductId,
                            ShippingQuantity = shippingQuantity,
                            PurchaseOrderRow = purchaseOrderRow
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Opens its own context. First throws for an unknown id. The result is true only for a
        /// requirement that is not deleted, has a supplier and has a status in AvailableStatus.
        /// </summary>
        public static bool CanCreatePurchaseQuote(int requirementId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var requirement = dbContext.Requirements.First(x => x.Id == requirementId);

                return !requirement.IsDeleted && requirement.SupplierId.HasValue && AvailableStatus.Contains(requirement.StatusId);
            }
        }

        /// <summary>
        /// A requirementId of null or 0 goes to immediate quote creation; any other value queues
        /// quotes for that requirement.
        /// </summary>
        public static List<PurchaseQuote> CreateOrQueuePurchaseQuotes(List<int> checkedIds, ErpDatabaseContainer dbContext, int? requirementId = null)
        {
            if (!requirementId.IsNullOrZero())
            {
                return _queuePurchaseQuotes(requirementId.Value, checkedIds, dbContext);
            }

            return _createPurchaseQuotes(checkedIds, dbContext);
        }

        /// <summary>
        /// Works all or nothing: if any checked requirement lacks a supplier, the result is an
        /// empty list. Otherwise it returns one quote per distinct supplier. Ids that match no
        /// requirement are ignored, and an empty checkedIds list also gives an empty result. The
        /// quotes are returned without being added to the context.
        /// </summary>
        private static List<PurchaseQuote> _createPurchaseQuotes(List<int> checkedIds, ErpDatabaseContainer dbContext)
        {
            var purchaseQuotes = new List<PurchaseQuote>();

            var requirements = dbContext.Requirements.Where(x => checkedIds.Contains(x.Id)).ToList();
            var anyRequirementIsMissingSupplier = requirements.Any(x => !x.SupplierId.HasValue);

            if (!anyRequirementIsMissingSupplier)
            {
                var requirementsGroupedBySupplierId = requirements.GroupBy(x => x.SupplierId.Value).ToList();

                foreach (var groupBy in requirementsGroupedBySupplierId)
                {
                    // First throws when a SupplierId points to no supplier.
                    var supplier = dbContext.Suppliers.First(x => x.Id == groupBy.Key);

                    // Payment, deadline, carriage and transport defaults are copied from the
                    // supplier. UserId stays null when there is no current session.
                    var purchaseQuote = new PurchaseQuote
                    {
                        Date = DateTime.Now.Date,
                        SupplierId = supplier.Id,
                        PaymentMethodId = supplier.PaymentMethodId,
                        DeadlineId = supplier.DeadlineId,
                        CarriageTypeId = supplier.CarriageTypeId,
                        TransportTypeId = supplier.TransportTypeId,
                        UserId = SessionHandler.CurrentSession?.UserId
                    };

                    // GetCounter reports whether it assigned a counter. If it did not, the quote
                    // gets PurchaseQuoteModel.EmptyDocumentNumber instead.
                    var counterWasSet = PurchaseQuoteModel.GetCounter(purchaseQuote);

                    if (!counterWasSet)
                    {
                        purchaseQuote.DocumentNumber = PurchaseQuoteModel.EmptyDocumentNumber;
                    }

                    // Picks the requirements of the group whose key equals this supplier, which
                    // are the current group's members.
                    foreach (var currentRequirement in requirementsGroupedBySupplierId.Where(x => x.Key == supplier.Id).SelectMany(x => x).ToList())
                    {
                        // Each row gets the quote's current Id and is also attached through the
                        // PurchaseQuoteRows collection.
                        purchaseQuote.PurchaseQuoteRows.Add(_buildPurchaseQuoteRowFromRequirement(purchaseQuote.Id, currentRequirement, dbContext));
                    }

                    purchaseQuotes.Add(purchaseQuote);
                }

                return purchaseQuotes;
            }

            return new List<PurchaseQuote>();
        }

        /// <summary>
        /// Copies the product's three descriptions and the requirement's quantity, unit and price
        /// into an open row. A null InvoiceValuePerUnit becomes the type's default, and a null
        /// DeliveryDate becomes today's date.
        /// </summary>
        private static PurchaseQuoteRow _buildPurchaseQuoteRowFromRequirement(int purchaseQuoteId, Requirement requirement, ErpDatabaseContainer dbContext)
        {
            var product = dbContext.Products.FirstOrDefault(x => x.Id == requirement.ProductId);

            return new PurchaseQuoteRow
            {
                PurchaseQuoteId = purchaseQuoteId,
                ProductId = requirement.ProductId,
                Description1 = product.Description1,
                Description2 = product.Description2,
                Description3 = product.Description3,
                Quantity = requirement.MainQuantity,
                InvoiceValuePerUnit = requirement.InvoiceValuePerUnit ?? default,
                InvoiceMeasureUnitId = requirement.InvoiceMeasureUnitId,
                ShippingDate = requirement.DeliveryDate ?? DateTime.Now.Date,
                RequirementId = requirement.Id,
                IsClosed = false
            };
        }
    }
}
