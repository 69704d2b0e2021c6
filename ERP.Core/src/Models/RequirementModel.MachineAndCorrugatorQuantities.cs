/*
 * Computes machine times and converted quantities for a bill of materials when requirements are
 * built. Production time converts the ordered quantity into the machine's speed measure unit, lets
 * MachineModel.CalculateSpeed adjust speed and minimum time through ref parameters, then divides
 * and applies the minimum as a floor. For corrugators the quantity is spread over the available
 * height that fits the most sheet widths, and that height is handed back through an out parameter.
 * Start-up time works from the machine's set-up time and non-production adjustments. Subcontractor
 * work produces one dictionary per component, checked against the production order row's routings
 * when their counts match.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Helpers.CatalogHelpers;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public partial class RequirementModel : ERP.Domain.BaseModel<Requirement, IGenericTable<ITableField>>
    {
        public static decimal GetMachineProductionTimeQuantity(Bom bom, BomComponent bomComponent,
                                                               decimal quantity, ErpDatabaseContainer dbContext,
                                                               AvailableHeight staticHeight, out AvailableHeight bestHeight,
                                                               int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            // First throws if the routing's MachineId has no matching machine, so every routed
            // component must point at an existing machine.
            var machine = dbContext.Machines.AsNoTracking().Where(x => x.Id == bomComponent.BomRouting.MachineId).First();
            // bestHeight is set only on the corrugator branch and stays null for every other
            // machine group.
            var quantityPerSpeedMeasureUnit = GetMachineProductionQuantityPerSpeedMeasureUnit(bom, bomComponent, machine, quantity, staticHeight, out bestHeight);
            var machineSpeed = (decimal)machine.Speed;
            var minimumTimeUsage = (decimal?)machine.MinimumProductionTime;
            // Only top-level (no parent), non-deleted production adjustments are passed, in
            // Sequence order.
            var machineAdjustments = dbContext.MachineAdjustments
                                              .Where(x => x.MachineId == machine.Id
                                                      && x.IsProductionAdjustment == true
                                                      && x.FatherMachineAdjustmentId == null
                                                      && x.IsDeleted == false)
                                              .OrderBy(x => x.Sequence)
                                              .ToList();
            // CalculateSpeed may rewrite both machineSpeed and minimumTimeUsage through ref, so
            // both are read only after this call.
            MachineModel.CalculateSpeed(bom, ref machineSpeed, ref minimumTimeUsage, machineAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment: true);
            // A zero speed gives zero time instead of a division by zero.
            var usageTime = machineSpeed == 0 ? 0 : quantityPerSpeedMeasureUnit / machineSpeed;
            // The minimum acts as a floor: 500 units at speed 250 give 2, and a minimum of 3
            // returns 3. A null minimum makes the comparison false, so the computed time is
            // returned.
            return usageTime < minimumTimeUsage ? minimumTimeUsage.Value : usageTime;
        }

        public static decimal GetMachineProductionQuantityPerSpeedMeasureUnit(Bom bom, BomComponent bomComponent, Machine machine,
                                                                              decimal quantity, AvailableHeight staticHeigh, out AvailableHeight bestHeight)
        {
            // These group and unit ids come from settings and are compared with the machine's
            // MachineGroupId and SpeedMeasureUnitId.
            var corrugator = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");
            var singleCorrugator = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:SingleCorrugator");
            var cartoneCorrugator = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:BagsCorrugator");
            var milliliters = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachinesSpeedMeasureUnits:ml");
            var pallet = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachinesSpeedMeasureUnits:Pallet");
            var sheetsOrParts = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachinesSpeedMeasureUnits:Sheets-Parts");

            // Any machine whose group and unit match none of the branches below keeps the quantity
            // unchanged.
            var requiredAmountPerSpeedMeasureUnit = quantity;
            bestHeight = null;

            if (machine.MachineGroupId == corrugator)
            {
                // The corrugator path rewrites the quantity through ref and also picks the height.
                bestHeight = CalculateCorrugatorQuantity(ref requiredAmountPerSpeedMeasureUnit, bom, staticHeigh);
            }
            else if (machine.MachineGroupId == cartoneCorrugator || machine.MachineGroupId == singleCorrugator)
            {
                // Sheet length is divided by 1000: 2000 sheets of length 1200 give 2400.
                requiredAmountPerSpeedMeasureUnit = quantity * (decimal)bom.BomDetail.SheetLength / 1000;
            }
            else
            {
                if (machine.SpeedMeasureUnitId == pallet)
                {
                    // Pallets are rounded up: 1050 units at 500 per pallet give 3. A null or zero
                    // QuantityPerPallet yields 0.
                    requiredAmountPerSpeedMeasureUnit = !MathExtensions.IsNullOrZero(bomComponent.BomRouting.QuantityPerPallet) ? Math.Ceiling(quantity / bomComponent.BomRouting.QuantityPerPallet.Value) : 0;
                }

                if (machine.SpeedMeasureUnitId == milliliters)
                {
                    var normalInsertModeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingInsertModes:Normal");

                    // The normal insert mode, or no mode at all, uses sheet width; any other mode
                    // uses sheet length.
                    requiredAmountPerSpeedMeasureUnit = (bomComponent.BomRouting.InsertModeId == normalInsertModeId || bomComponent.BomRouting.InsertModeId == null)
                                                        ? (quantity * (decimal)bom.BomDetail.SheetWidth / 1000)
                                                        : (quantity * (decimal)bom.BomDetail.SheetLength / 1000);
                }
            }

            return requiredAmountPerSpeedMeasureUnit;
        }

        /// <summary>
        /// Results are keyed by routing Sequence, so two components with the same sequence make Add
        /// throw.
        /// </summary>
        public static Dictionary<int, Dictionary<string, object>> GetMachinesStartUpTimeQuantity(Bom bom, ErpDatabaseContainer dbContext)
        {
            var corrugator = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");
            var quantities = new Dictionary<int, Dictionary<string, object>>();

            BomComponentModel.IterateReversedBomComponents(dbContext, bom, (bomComponent, machine) =>
            {
                var bomComponentQuantities = new Dictionary<string, object>();
                var time = 0M;

                // Corrugators always get zero start-up time here.
                if (machine.MachineGroupId != corrugator)
                {
                    time = GetMachineStartUpTimeQuantity(bom, bomComponent, dbContext);
                }

                bomComponentQuantities.Add("MachineId", machine.Id);
                bomComponentQuantities.Add("Time", time);

                quantities.Add(bomComponent.BomRouting.Sequence, bomComponentQuantities);
            });

            return quantities;
        }

        public static decimal GetMachineStartUpTimeQuantity(Bom bom, BomComponent bomComponent, ErpDatabaseContainer dbContext,
                                                            int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            var numberOut = bomComponent.BomRouting.NumberOut;
            var bomRouting = bomComponent.BomRouting;
            // machineSpeed starts as the machine's set-up time, not its speed, and CalculateSpeed
            // adjusts it.
            var machineSpeed = dbContext.Machines.Where(x => x.Id == bomComponent.BomRouting.MachineId).Select(x => x.SetUpTime).First();
            // The minimum starts null and is never applied to this method's result.
            decimal? minimumTimeUsage = null;
            // Only non-production adjustments count here, the opposite of the production-time
            // query.
            var machineAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == bomComponent.BomRouting.MachineId
                                                                         && x.IsProductionAdjustment == false
                                                                         && x.FatherMachineAdjustmentId == null
                                                                         && x.IsDeleted == false)
                                                                 .OrderBy(x => x.Sequence)
                                                                 .ToList();
            MachineModel.CalculateSpeed(bom, ref machineSpeed, ref minimumTimeUsage, machineAdjustments, bomComponent, dbContext, qualityId: qualityId);
            // The adjusted set-up time is divided by 60: 90 gives 1.5.
            return machineSpeed / 60;
        }

        public static AvailableHeight CalculateCorrugatorQuantity(ref decimal quantity, BomModel bomModel,
                                                                  AvailableHeight staticHeight = null)
        {
            // Unwraps the model's entity and delegates to the Bom overload.
            return CalculateCorrugatorQuantity(ref quantity, bomModel.Entity, staticHeight);
        }

        public static AvailableHeight CalculateCorrugatorQuantity(ref decimal quantity, Bom bom, AvailableHeight staticHeight = null)
        {
            // Opens its own context on the selected connection string, independent of any caller's
            // context, and disposes it on return.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                int? minimumRest = null;
                int? minimumPasses = null;

                var availableHeights = dbContext.AvailableHeights.Where(x => x.IsDeleted == false).ToList();
                AvailableHeight selectedAvailableHeight = null;
                foreach (var availableHeight in availableHeights)
                {
                    // Combinations is how many sheet widths fit in the height, rest is the
                    // leftover: height 2500 and width 800 give 3 combinations and rest 100.
                    var combinations = Convert.ToInt32(Math.Floor((decimal)(availableHeight.CombinationHeight / bom.BomDetail.SheetWidth)));
                    var rest = availableHeight.CombinationHeight - (bom.BomDetail.SheetWidth * combinations);

                    // A height equal to the caller's static height ends the search at once, and
                    // the caller's object is returned rather than the loaded one.
                    if (staticHeight != null && availableHeight.CombinationHeight == staticHeight.CombinationHeight)
                    {
                        selectedAvailableHeight = staticHeight;
                        minimumPasses = combinations;
                        break;
                    }
                    else
                    {
                        // The first height seeds the comparison whatever its rest or combination
                        // count.
                        if (!minimumRest.HasValue && !minimumPasses.HasValue)
                        {
                            minimumRest = rest;
                            minimumPasses = combinations;
                            selectedAvailableHeight = availableHeight;
                        }
                        else
                        {
                            // A height fitting at least one combination beats one fitting none.
                            // Otherwise the smallest rest wins. On an equal rest, the height fitting
                            // more combinations wins, so fewer passes are needed.
                            if ((combinations > 0 && minimumPasses.Value == 0)
                                || (rest < minimumRest.Value && (combinations > 0 || minimumPasses.Value == 0)))
                            {
                                minimumRest = rest;
                                minimumPasses = combinations;
                                selectedAvailableHeight = availableHeight;
                            }
                            else if (rest == minimumRest.Value && minimumPasses.Value < combinations)
                            {
                                minimumRest = rest;
                                minimumPasses = combinations;
                                selectedAvailableHeight = availableHeight;
                            }
                        }
                    }
                }

                // With no heights, or a winner fitting zero widths, the quantity is left untouched
                // and the return may be null.
                if (minimumPasses.HasValue && minimumPasses.Value != 0)
                {
                    // Converts to length in thousandths and splits it across passes: 3000 sheets
                    // of length 1200 over 3 combinations give 1200.
                    quantity = ((decimal)bom.BomDetail.SheetLength / 1000 * quantity) / minimumPasses.Value;
                }

                return selectedAvailableHeight;
            }
        }

        public static List<Dictionary<string, object>> GetBomRoutingSubcontractorWorkQuantity(Bom bom, ProductionOrderRow productionOrderRow, decimal quantity)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var subcontractor = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:ExternalMachine");

                var toBuildRequirements = new List<Dictionary<string, object>>();
                // These sorted components are used only for the count comparison below.
                var bomRoutings = bom.BomComponents.Where(x => x.BomRoutingId != null && x.IsDeleted == false).OrderBy(x => x.BomRouting.Sequence).ToList();
                var productionOrderRowRoutings = productionOrderRow.ProductionOrderRowRoutings.Where(x => x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();
                // Routings are matched by sequence only when both lists have the same number of
                // active entries.
                var canCheckOrder = bomRoutings.Count == productionOrderRowRoutings.Count;

                // The callback runs once per subcontractor work component, and workQuantity is the
                // quantity it is given for that component.
                BomComponentModel.IterateBomSubcontractorWorks(dbContext, bom, quantity, (bomComponent, workQuantity) =>
                {
                    // First throws if the routing's subcontractor work id has no record.
                    var subcontractorWork = dbContext.SubcontractorWorks.Where(x => x.Id == bomComponent.BomRouting.SubcontractorWorkId).First();
                    var supplierId = subcontractorWork.SupplierId;
                    var plantId = subcontractorWork.PlantId;

                    var subcontractorWorkId = bomComponent.BomRouting.SubcontractorWorkId;
                    // Components with a null or zero ProductId add no requirement.
                    var isComponent = !MathExtensions.IsNullOrZero(bomComponent.ProductId);
                    if (isComponent)
                    {
                        // Looks up today's catalog price for the supplier and work; a missing
                        // price or value becomes zero.
                        var catalogPrice = PurchaseCatalogRowHelper.GetCatalogPrice(DateTime.Now.Date, DateTime.Now.Date, supplierId.GetValueOrDefault(), bomComponent.BomRouting.SubcontractorWorkId ?? 0, 0, workQuantity, 0);
                        var valuePerUnit = catalogPrice?.CurrentValuePerUnit ?? 0;

                        if (canCheckOrder)
                        {
                            // First throws if the production order row has no routing with this
                            // sequence.
                            var productionOrderRowRouting = productionOrderRowRoutings.First(x => x.Sequence == bomComponent.BomRouting.Sequence);

                            // When the order row moved this step to another machine, an
                            // external-group machine keeps the requirement but clears supplier and
                            // work, and any other machine skips it.
                            if (productionOrderRowRouting.MachineId != bomComponent.BomRouting.MachineId)
                            {
                                var machine = dbContext.Machines.Where(x => x.Id == productionOrderRowRouting.MachineId).First();
                                if (machine.MachineGroupId == subcontractor)
                                {
                                    supplierId = null;
                                    subcontractorWorkId = null;
                                }

                                if (machine.MachineGroupId != subcontractor)
                                {
                                    // Returning exits only this component's callback; iteration
                                    // continues with the next one.
                                    return;
                                }
                            }
                        }

                        // Each requirement is a plain dictionary keyed by these field names.
                        var newRequirementRegister = new Dictionary<string, object>();
                        newRequirementRegister.Add("ProductId", bomComponent.ProductId.Value);
                        newRequirementRegister.Add("ValuePerUnit", valuePerUnit);
                        newRequirementRegister.Add("Quantity", workQuantity);
                        newRequirementRegister.Add("SupplierId", supplierId);
                        newRequirementRegister.Add("NumberIn", bomComponent.BomRouting.NumberIn);
                        newRequirementRegister.Add("NumberOut", bomComponent.BomRouting.NumberOut);
                        newRequirementRegister.Add("SubcontractorWorkId", subcontractorWorkId);
                        newRequirementRegister.Add("Sequence", bomComponent.BomRouting.Sequence);

                        toBuildRequirements.Add(newRequirementRegister);
                    }
                });

                return toBuildRequirements;
            }
        }
    }
}
