/*
 * Builds per-routing material requirement lists for a BOM, keyed by routing Sequence, where each
 * entry is a dictionary holding ProductId, Quantity and IsUsingMainQuantity.
 * GetBomRoutingMaterialsQuantity first collects one machine quantity per routed component through
 * a BomComponentModel callback and scales it to the production order row. It then picks a formula
 * for each routing material, by product type or by CalculationBasisId, and records the result.
 * GetBomRoutingStartupQuantities returns fixed startup kilograms for colour and paint materials
 * that have an anilox type. GetRequirementListType loads a requirement with its product chain and
 * hands it to an overload. Each method opens and disposes its own database context.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace ERP.Core.Models
{
    public partial class RequirementModel : BaseModel<Requirement, IGenericTable<ITableField>>
    {       
        /// <summary>
        /// Gets the bom routing materials quantity.
        /// </summary>
        /// <param name="bomModel">The bom model.</param>
        /// <param name="typesList">The types list.</param>
        /// <param name="outputQuantity">The output quantity.</param>
        /// <param name="productionOrderRow">The production order row.</param>
        /// <returns></returns>
        public static Dictionary<int, List<Dictionary<string, object>>> GetBomRoutingMaterialsQuantity(BomModel bomModel, List<int> typesList, decimal outputQuantity, ProductionOrderRow productionOrderRow)
        {
            // The context is used only for lookups and queries. The BOM graph itself is read
            // through bomModel.Entity's navigation properties.
            using (var _dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Components without a routing and deleted ones are dropped, and the rest are
                // sorted by routing Sequence. The quantities array below is indexed in this same
                // order.
                var bomComponents = bomModel.Entity.BomComponents.Where(x => x.BomRoutingId.HasValue && !x.IsDeleted).OrderBy(x => x.BomRouting.Sequence).ToList();

                int numOfComponents = bomComponents.Count();
                int numOfColors = 0;
                int numOfPaints = 0;
                // index starts at the last slot and counts down as the callback fires.
                int index = numOfComponents - 1;
                var quantities = new decimal[numOfComponents];

                // Each callback call writes its machine quantity into the current slot and then
                // moves one slot toward the front. The first call fills slot numOfComponents - 1,
                // the next fills the slot before it, and so on. This layout relies on the
                // iteration making one call per filtered component; more calls than that would
                // write at index -1.
                BomComponentModel.IterateBomComponentsAndGetQuantities(_dbContext, bomModel.Entity, outputQuantity, false, (bomComponent, machine, machineQuantity) =>
                {
                    quantities[index] = machineQuantity;
                    --index;
                }, productionOrderRow.Order?.CustomerId);

                var requirementsDictionary = new Dictionary<int, List<Dictionary<string, object>>>();

                // These configured ids are compared with each routing material's
                // CalculationBasisId in the else branch further down. They are read once per call.
                int inkCalculationBasisType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:Ink");
                int paintCalculationBasisType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:Paint");
                int outputCalculationBasisType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:Output");
                int packetCalculationBasisType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:Packet");
                int layerCalculationBasisType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:Layer");
                int palletCalculationBasisType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:Pallet");
                int linearMeterCalculationBasisType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:LinearMeter");
                int m2CalculationBasisType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:M2");
                int outputFactorCalculationBasisType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:1000Output");
                int finishedGoodFactorCalculationBasisType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:1000FinishedGood");
                int finishedGoodCalculationBasisType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:FinishedGood");
                int inputCalculationBasisType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:Input");
                int perInkAndQuantityCalculationBasisType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:PerInkAndQuantity");
                // This is the step size for the per-ink-and-quantity basis: the quantity is
                // counted in blocks of this size, rounded up. A setting of zero makes that
                // division throw.
                int perInkAndQuantityDelta = AppSettings.GetValue<int>("ManufacturingInformations.PerInkAndQuantityCalculationBasisDeltaQuantity");

                // These product type ids come from ProductGroupProductTypes, while
                // GetBomRoutingStartupQuantities reads its colour and paint ids from AppSettings
                // keys.
                int cutterType = ProductGroupProductTypes.Cutter;
                int colorType = ProductGroupProductTypes.Color;
                int clicheType = ProductGroupProductTypes.Cliche;
                int paintType = ProductGroupProductTypes.Paint;
                              
                // Calculate ink basis
                for (int i = 0; i < numOfComponents; ++i)
                {                    
                    if (bomComponents[i].BomRoutingId.HasValue)
                    {
                        // The counts sum non-deleted colour and paint materials over all routings
                        // of the BOM, not just one step. Every routing's ink and paint bases then
                        // multiply by these BOM-wide totals.
                        numOfColors += bomComponents[i].BomRouting.BomRoutingMaterials.Where(x => !x.IsDeleted && x.Product.ProductGroup.Material.ProductTypeId == colorType).Count();
                        numOfPaints += bomComponents[i].BomRouting.BomRoutingMaterials.Where(x => !x.IsDeleted && x.Product.ProductGroup.Material.ProductTypeId == paintType).Count();
                    }
                }

                // This becomes true after the first routing with NumberOut greater than 1. It
                // switches the area used for colour and paint from the sheet size to the BOM's m2
                // unit.
                bool isFirstDone = false;
                for (int i = 0; i < numOfComponents; ++i)
                {
                    // Rescales this step's machine quantity from the BOM's output quantity to the
                    // order row quantity. For example, 1200 × 500 / 1000 gives 600. An
                    // outputQuantity of zero yields zero instead of dividing by zero.
                    quantities[i] = outputQuantity == decimal.Zero ? decimal.Zero : quantities[i] * productionOrderRow.Quantity / outputQuantity;

                    if (bomComponents[i].BomRoutingId.HasValue)
                    {
                        List<Dictionary<string, object>> bomRoutingMaterialsList = new List<Dictionary<string, object>>();
                        foreach (var bomRoutingMaterial in bomComponents[i].BomRouting.BomRoutingMaterials.Where(x => !x.IsDeleted))
                        {
                            // A null typesList lets every material through. A non-null list admits
                            // only the product types it contains, so an empty list admits none.
                            if ((typesList != null && typesList.Count > 0 && typesList.Contains(bomRoutingMaterial.Product.ProductGroup.Material.ProductTypeId)) || typesList == null)
                            {
                                // Fetch foldingCartonMaterialTypeId
                                int foldingCartonMaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:FoldingCarton");
                                // A folding-carton material is skipped when its production quality
                                // product has a non-deleted BOM of its own.
                                if (bomRoutingMaterial.MaterialTypeId == foldingCartonMaterialTypeId && !bomRoutingMaterial.ProductionQualityProductId.IsNullOrZero())
                                {
                                    if (_dbContext.Boms.Where(x => !x.IsDeleted && x.ProductId == bomRoutingMaterial.ProductionQualityProductId).Any()) continue;
                                }

                                Dictionary<string, object> parameters = new Dictionary<string, object>();
                                decimal _quantity = 0;

                                if (i + 1 < quantities.Length)
                                {
                                    _quantity = quantities[i + 1];
                                }
                                else
                                {
                                    _quantity = outputQuantity;
                                }

                                // For colour and paint, the quantity is the area per unit times
                                // this step's scaled quantity times the material quantity. For
                                // example, a 1000 × 800 sheet gives 0.8, times 600 gives 480, and
                                // times 0.005 gives 2.4 before rounding by product group.
                                if (bomRoutingMaterial.Product.ProductGroup.Material.ProductTypeId == colorType || bomRoutingMaterial.Product.ProductGroup.Material.ProductTypeId == paintType)
                                {
                                    // Until a routing with NumberOut greater than 1 has been
                                    // processed, including that routing itself, the area is sheet
                                    // length × width / 1,000,000 (so 1000 × 500 gives 0.5). After
                                    // it, the BOM's m2 unit is used.
                                    decimal m2Unit = isFirstDone == true
                                                    ? BomModel.GetM2UnitFromBom(bomModel.Entity.Id, _dbContext)
                                                    : ((decimal)bomModel.Entity.BomDetail.SheetLength * (decimal)bomModel.Entity.BomDetail.SheetWidth) / 1_000_000m;
                                    var m2QuantitiesForPrinting = m2Unit * quantities[i];
                                    parameters.Add("ProductId", bomRoutingMaterial.ProductId);
                                    parameters.Add("Quantity", (m2QuantitiesForPrinting * bomRoutingMaterial.Quantity).RoundByProductGroup(bomRoutingMaterial.ProductId));
                                }
                                else if (bomRoutingMaterial.Product.ProductGroup.Material.ProductTypeId == clicheType || bomRoutingMaterial.Product.ProductGroup.Material.ProductTypeId == cutterType)
                                {
                                    parameters.Add("ProductId", bomRoutingMaterial.ProductId);
                                    parameters.Add("Quantity", 1);
                                }
                                else
                                {
                                    // These checks are separate ifs, not else-ifs. Each configured
                                    // basis id must therefore be distinct: a second matching
                                    // branch would call Add with an existing key, and
                                    // Dictionary.Add throws. A basis matching no branch records
                                    // nothing.
                                    if (bomRoutingMaterial.CalculationBasisId == inkCalculationBasisType)
                                    {
                                        parameters.Add("ProductId", bomRoutingMaterial.ProductId);
                                        parameters.Add("Quantity", (bomRoutingMaterial.Quantity * numOfColors).RoundByProductGroup(bomRoutingMaterial.ProductId));
                                    }
                                    if (bomRoutingMaterial.CalculationBasisId == paintCalculationBasisType)
                                    {
                                        parameters.Add("ProductId", bomRoutingMaterial.ProductId);
                                        parameters.Add("Quantity", (bomRoutingMaterial.Quantity * numOfPaints).RoundByProductGroup(bomRoutingMaterial.ProductId));
                                    }
                                    // The output basis multiplies by _quantity, the next step's
                                    // quantity or the final output.
                                    if (bomRoutingMaterial.CalculationBasisId == outputCalculationBasisType)
                                    {
                                        parameters.Add("ProductId", bomRoutingMaterial.ProductId);
                                        parameters.Add("Quantity", (bomRoutingMaterial.Quantity * _quantity).RoundByProductGroup(bomRoutingMaterial.ProductId));
                                    }
                                    // This is a per-thousand rate. For example, 2 per 1000 with
                                    // _quantity 5000 gives 10.
                                    if (bomRoutingMaterial.CalculationBasisId == outputFactorCalculationBasisType)
                                    {
                                        parameters.Add("ProductId", bomRoutingMaterial.ProductId);
                                        parameters.Add("Quantity", (bomRoutingMaterial.Quantity / 1000m * _quantity).RoundByProductGroup(bomRoutingMaterial.ProductId));
                                    }
                                    // Both finished-good bases use outputQuantity as passed in,
                                    // not the order row quantity.
                                    if (bomRoutingMaterial.CalculationBasisId == finishedGoodCalculationBasisType)
                                    {
                                        parameters.Add("ProductId", bomRoutingMaterial.ProductId);
                                        parameters.Add("Quantity", (bomRoutingMaterial.Quantity * outputQuantity).RoundByProductGroup(bomRoutingMaterial.ProductId));
                                    }
                                    if (bomRoutingMaterial.CalculationBasisId == finishedGoodFactorCalculationBasisType)
                                    {
                                        parameters.Add("ProductId", bomRoutingMaterial.ProductId);
                                        parameters.Add("Quantity", (bomRoutingMaterial.Quantity / 1000m * outputQuantity).RoundByProductGroup(bomRoutingMaterial.ProductId));
                                    }
                                    if (bomRoutingMaterial.CalculationBasisId == packetCalculationBasisType)
                                    {
                                        // When this routing has no per-bundle quantity, the last
                                        // component's routing value is used. If both are null or
                                        // zero, nothing is recorded. The division is not rounded,
                                        // so 1010 / 50 gives 20.2 packets.
                                        int? quantityPerBundle = bomComponents[i].BomRouting.QuantityPerBundle.IsNullOrZero() ? bomComponents.Last().BomRouting.QuantityPerBundle : bomComponents[i].BomRouting.QuantityPerBundle;
                                        if (!quantityPerBundle.IsNullOrZero())
                                        {
                                            parameters.Add("ProductId", bomRoutingMaterial.ProductId);
                                            parameters.Add("Quantity", (bomRoutingMaterial.Quantity * (_quantity / quantityPerBundle).GetValueOrDefault()).RoundByProductGroup(bomRoutingMaterial.ProductId));
                                        }
                                    }
                                    if (bomRoutingMaterial.CalculationBasisId == layerCalculationBasisType)
                                    {
                                        // This uses the same per-bundle fallback as the packet
                                        // basis, then divides by BundlesPerLayer.
                                        int? quantityPerBundle = bomComponents[i].BomRouting.QuantityPerBundle.IsNullOrZero() ? bomComponents.Last().BomRouting.QuantityPerBundle : bomComponents[i].BomRouting.QuantityPerBundle;
                                        if (!quantityPerBundle.IsNullOrZero())
                                        {
                                            decimal layerQuantity = (_quantity / quantityPerBundle).GetValueOrDefault();
                                            // A null or zero BundlesPerLayer turns the result into 0. For
                                            // example, 1000 pieces / 50 per packet = 20 packets,
                                            // and 20 / 4 bundles per layer = 5 layers.
                                            layerQuantity = bomComponents[i].BomRouting.BundlesPerLayer.IsNullOrZero() ? decimal.Zero : (layerQuantity / bomComponents[i].BomRouting.BundlesPerLayer).GetValueOrDefault();
                                            
                                            parameters.Add("ProductId", bomRoutingMaterial.ProductId);
                                            parameters.Add("Quantity", (bomRoutingMaterial.Quantity * layerQuantity).RoundByProductGroup(bomRoutingMaterial.ProductId));
                                        }
                                    }
                                    if (bomRoutingMaterial.CalculationBasisId == palletCalculationBasisType)
                                    {
                                        int? quantityPerPallet = bomComponents[i].BomRouting.QuantityPerPallet.IsNullOrZero() ? bomComponents.Last().BomRouting.QuantityPerPallet : bomComponents[i].BomRouting.QuantityPerPallet;
                                        if (!quantityPerPallet.IsNullOrZero())
                                        {
                                            // Pallets are rounded up, unlike packets and layers.
                                            // For example, 1010 / 500 = 2.02 becomes 3 pallets,
                                            // which is then multiplied by the material quantity.
                                            var _realValue = Math.Ceiling(_quantity / quantityPerPallet ?? 0);
                                            parameters.Add("ProductId", bomRoutingMaterial.ProductId);
                                            parameters.Add("Quantity", (bomRoutingMaterial.Quantity * _realValue).RoundByProductGroup(bomRoutingMaterial.ProductId));
                                        }
                                    }
                                    if (bomRoutingMaterial.CalculationBasisId == linearMeterCalculationBasisType)
                                    {
                                        int corrugatorMachineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");
                                        int singleCorrugatorMachineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:SingleCorrugator");
                                        int bagsCorrugatorMachineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:BagsCorrugator");

                                        // This starts from this step's scaled quantity. For the
                                        // three corrugator machine groups, the value is passed by
                                        // ref so CalculateCorrugatorQuantity can replace it before
                                        // the multiplication.
                                        decimal _numberOfLinearMeters = quantities[i];
                                        if (bomComponents[i].BomRouting.Machine.MachineGroupId == corrugatorMachineGroupId || bomComponents[i].BomRouting.Machine.MachineGroupId == singleCorrugatorMachineGroupId || bomComponents[i].BomRouting.Machine.MachineGroupId == bagsCorrugatorMachineGroupId)
                                        {
                                            CalculateCorrugatorQuantity(ref _numberOfLinearMeters, bomModel, null);
                                        }
                                        parameters.Add("ProductId", bomRoutingMaterial.ProductId);
                                        parameters.Add("Quantity", (bomRoutingMaterial.Quantity * _numberOfLinearMeters).RoundByProductGroup(bomRoutingMaterial.ProductId));
                                    }
                                    if (bomRoutingMaterial.CalculationBasisId == m2CalculationBasisType)
                                    {
                                        parameters.Add("ProductId", bomRoutingMaterial.ProductId);
                                        // The m2 basis uses the BOM's m2 unit times
                                        // outputQuantity, independent of the routing step.
                                        parameters.Add("Quantity", (bomRoutingMaterial.Quantity * (BomModel.GetM2UnitFromBom(bomModel.Entity.Id, _dbContext) * outputQuantity)).RoundByProductGroup(bomRoutingMaterial.ProductId));
                                    }
                                    if (bomRoutingMaterial.CalculationBasisId == inputCalculationBasisType)
                                    {
                                        parameters.Add("ProductId", bomRoutingMaterial.ProductId);
                                        // The input basis uses this step's own scaled quantity,
                                        // not the next step's.
                                        parameters.Add("Quantity", (bomRoutingMaterial.Quantity * quantities[i]).RoundByProductGroup(bomRoutingMaterial.ProductId));
                                    }
                                    if (bomRoutingMaterial.CalculationBasisId == perInkAndQuantityCalculationBasisType)
                                    {
                                        parameters.Add("ProductId", bomRoutingMaterial.ProductId);
                                        // The quantity is counted in whole blocks of the
                                        // configured delta, then multiplied by the BOM-wide colour
                                        // count. For example, with 2500 and a delta of 1000, the
                                        // ceiling is 3, and 4 colours give 12 × the material
                                        // quantity.
                                        parameters.Add("Quantity", (bomRoutingMaterial.Quantity * Math.Ceiling(quantities[i] / perInkAndQuantityDelta) * numOfColors).RoundByProductGroup(bomRoutingMaterial.ProductId));
                                    }
                                }
                                
                                //Record
                                if (parameters.ContainsKey("ProductId") && parameters.ContainsKey("Quantity"))
                                {
                                    // Both First calls throw if no product row matches the
                                    // material's ProductId.
                                    int mainMeasureUnitId = _dbContext.Products.Where(x => x.Id == bomRoutingMaterial.ProductId).Select(x => x.MainMeasureUnitId).First();
                                    int productMeasureUnitType = _dbContext.Products.Where(x => x.Id == bomRoutingMaterial.ProductId).Select(x => x.MainMeasureUnit.Type).First();
                                    MeasureUnit measureUnit = _dbContext.MeasureUnits.Where(x => x.Id == bomRoutingMaterial.MeasureUnitId).FirstOrDefault();
                                    //Boolean key, compare if quantity is in main measure unit.
                                    parameters.Add("IsUsingMainQuantity", bomRoutingMaterial.MeasureUnitId == mainMeasureUnitId || (measureUnit != null && measureUnit.Type == productMeasureUnitType));
                                    bomRoutingMaterialsList.Add(parameters);
                                }
                            }

                        }
                        // Routings that end up with no recorded materials get no key at all. A
                        // duplicate Sequence among components would make Add throw.
                        if (bomRoutingMaterialsList.Any())
                        {
                            requirementsDictionary.Add(bomComponents[i].BomRouting.Sequence, bomRoutingMaterialsList);
                        }
                        // This is set only after the current routing has been processed, so that
                        // routing still used the sheet area.
                        if (isFirstDone == false && bomComponents[i].BomRouting.NumberOut > 1)
                        {
                            isFirstDone = true;
                        }

                    }
                }

                return requirementsDictionary;
            }
        }

        /// <summary>
        /// Gets the startup options for startup quantities
        /// </summary>
        /// <param name="bomModel">The bom model.</param>
        /// <returns></returns>
        public static Dictionary<int, List<Dictionary<string, object>>> GetBomRoutingStartupQuantities(BomModel bomModel)
        {
            // This also runs on its own context, used for the anilox lookup.
            using (var _dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Components are filtered and ordered exactly as in
                // GetBomRoutingMaterialsQuantity.
                var bomComponents = bomModel.Entity.BomComponents.Where(x => x.BomRoutingId.HasValue && !x.IsDeleted).OrderBy(x => x.BomRouting.Sequence).ToList();
                int colorType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Color");
                int paintType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Paint");

                var requirementsDictionary = new Dictionary<int, List<Dictionary<string, object>>>();

                foreach (var bomComponent in bomComponents)
                {
                    List<Dictionary<string, object>> bomRoutingMaterialsList = new List<Dictionary<string, object>>();
                    foreach (var bomRoutingMaterial in bomComponent.BomRouting.BomRoutingMaterials.Where(x => !x.IsDeleted))
                    {
                        Dictionary<string, object> parameters = new Dictionary<string, object>();

                        // Only colour and paint materials that have an anilox type can produce a
                        // startup entry. All other materials yield an empty dictionary and are
                        // dropped below.
                        if (bomRoutingMaterial.Product.ProductGroup.Material.ProductTypeId == colorType || bomRoutingMaterial.Product.ProductGroup.Material.ProductTypeId == paintType)
                        {
                            if (!bomRoutingMaterial.AniloxTypeId.IsNullOrZero())
                            {
                                int machineId = bomComponent.BomRouting.MachineId;
                                // The startup kilograms come from the row matching both the
                                // material's anilox type and this routing's machine.
                                // FirstOrDefault on a decimal gives 0 when no row exists.
                                decimal startupKg = _dbContext.AniloxTypesMachines.Where(x => !x.IsDeleted && x.AniloxTypeId == bomRoutingMaterial.AniloxTypeId && x.MachineId == machineId).Select(x => x.StartupKg).FirstOrDefault();
                                // Zero or negative startup values are not recorded.
                                if (startupKg > 0)
                                {
                                    parameters.Add("ProductId", bomRoutingMaterial.ProductId);
                                    parameters.Add("Quantity", startupKg.RoundByProductGroup(bomRoutingMaterial.ProductId));
                                    // Startup quantities are always flagged as being in the main
                                    // quantity.
                                    parameters.Add("IsUsingMainQuantity", true);
                                }
                            }
                        }

                        if (parameters.ContainsKey("ProductId") && parameters.ContainsKey("Quantity"))
                        {
                            bomRoutingMaterialsList.Add(parameters);
                        }
                    }
                    if (bomRoutingMaterialsList.Any())
                    {
                        // Keyed by routing Sequence like the material requirements, so callers can
                        // match startup entries to the same steps.
                        requirementsDictionary.Add(bomComponent.BomRouting.Sequence, bomRoutingMaterialsList);
                    }
                }

                return requirementsDictionary;
            }
        }

        /// <summary>
        /// Gets the type of the requirement list.
        /// </summary>
        /// <param name="requirementId">The requirement identifier.</param>
        /// <returns></returns>
        public static RequirementListTypeEnum GetRequirementListType(int requirementId)
        {
            using (var _dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Product, ProductGroup and Material are eager-loaded for the overload. A missing
                // id passes null to it. The overload runs before the context is disposed.
                Requirement requirement = _dbContext.Requirements.Include("Product.ProductGroup.Material").FirstOrDefault(x => x.Id == requirementId);
                return GetRequirementListType(requirement);
            }
        }
    }
}
