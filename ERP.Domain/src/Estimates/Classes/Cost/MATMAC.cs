/*
 * Computes one material cost entry for each dynamic item of an estimate structure item, choosing
 * the formula by the material product type of the product group that the item points to. Glue,
 * paint and ink groups are priced from per-machine cost-per-m² parameters when any exist, and
 * paint and ink then fall back to bill-of-materials figures. Failing these, and for every other
 * group, the amounts of the machine materials tied to that group are summed. When the assigned
 * percentage is below 1, most formulas scale the cost by it, some only for machines up to
 * FirstSequenceWithNumberOut. Paint and ink are priced by a formula at most once per call, tracked
 * by two local flags.
 */
using ERP.Database;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using CatalogHelpers = ERP.Domain.Helpers.CatalogHelpers;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Domain.Estimates.Classes.Cost
{
    public static class MATMAC
    {
        /// <summary>
        /// Returns a list with exactly one entry per dynamic item, in the order of DynamicItems.
        /// Every branch below adds exactly one value, so positions line up with the structure's
        /// items.
        /// </summary>
        public static List<decimal?> GetAmounts(CatalogHelpers.CostType costType, EstimateResultItem estimateResultItem, EstimateStructureItem estimateStructureItem)
        {
            // The three product type ids come from application settings and are compared with
            // Material.ProductTypeId. A group that matches none of them goes to the generic
            // branches at the end of the loop.
            var inkMaterial = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Color");
            var paintMaterial = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Paint");
            var glueMaterial = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Glue");
            var itemsList = new List<decimal?>();

            //per non riprendere la stessa vernice (può capitare che sia presente ad ogni giro)
            bool inkDone = false;
            // Both flags are local, so each call starts with paint and ink unpriced; they only
            // affect later items within this same loop.
            bool paintDone = false;
            foreach (var dynamicEstimateStructureItem in estimateStructureItem.DynamicItems)
            {
                // First throws if no product group has the dynamic item's id. Material is included
                // because its product type drives the branch choice.
                var productGroup = estimateResultItem.Params.DbContext.ProductGroups
                    .Where(x => x.Id == dynamicEstimateStructureItem.DynamicItemId)
                    .Include(x => x.Material)
                    .First();

                // Glue has no once-only flag, so each glue item in the list computes and adds its
                // own full glue total.
                if (productGroup.Material.ProductTypeId == glueMaterial)
                {
                    // Only machine parameters with a non-null, non-zero glue cost per m² take
                    // part. If none qualify, the per-unit fallback is used instead.
                    var res = estimateResultItem.Params.MachineParams
                        .Where(x => !((decimal?)x.GlueCostPerM2).IsNullOrZero())
                        .ToList();

                    if (res.Any())
                    {
                        decimal totalGlueCost = default;
                        foreach (var machineParam in res)
                        {
                            // Example: OutputM2Unit 0.5, UnitQuantity 1000 and GlueCostPerM2 0.2
                            // give 100. With AssignedPercentage 0.6 and a Sequence not past
                            // FirstSequenceWithNumberOut this becomes 60, while a later-sequence
                            // machine keeps its full cost.
                            var calculatedGlueCost = machineParam.OutputM2Unit * machineParam.UnitQuantity * machineParam.GlueCostPerM2;
                            //se c'è almeno un prodotto ad imballaggio devo recuperare uno spoglio delle quantità (assegnate) per semila
                            if (estimateResultItem.Params.AssignedPercentage < 1)
                            {
                                if (machineParam.Sequence <= estimateResultItem.Params.FirstSequenceWithNumberOut)
                                {
                                    calculatedGlueCost *= estimateResultItem.Params.AssignedPercentage;
                                }
                            }

                            totalGlueCost += calculatedGlueCost;
                        }

                        itemsList.Add(totalGlueCost);
                    }
                    else
                    {
                        // This fallback is the estimate quantity times the glue cost per unit, and
                        // it is not scaled by the assigned percentage.
                        var calculteGlueCost = estimateResultItem.Params.Quantity * estimateResultItem.Params.GlueCostPerUnit;
                        itemsList.Add(calculteGlueCost);
                    }
                }

                else if (productGroup.Material.ProductTypeId == paintMaterial && !paintDone)
                {
                    // valuto solo una volta in quanto questa risulta presente 
                    // più volte per il calcolo corretto del trasporto in base ai palet
                    var res = estimateResultItem.Params.MachineParams
                        .Where(x => !((decimal?)x.PaintCostPerM2).IsNullOrZero())
                        .ToList();

                    // Once paintDone is true this whole branch is skipped, so a later paint item
                    // drops past the ink test to the generic machine-material branches at the end
                    // and still adds an entry there.
                    if (res.Any())
                    {
                        decimal totalPaintCost = default;
                        foreach (var machineParam in res)
                        {
                            // PaintCoverage is read as a percentage. For example, 2 m² output per
                            // unit, 500 units, coverage 40 and 0.1 per m² give 2 × 500 × 0.4 × 0.1
                            // = 40.
                            var calculatedPaintCost = machineParam.OutputM2Unit * machineParam.UnitQuantity * (machineParam.PaintCoverage / 100) * machineParam.PaintCostPerM2;

                            //se c'è almeno un prodotto ad imballaggio devo recuperare uno spoglio delle quantità (assegnate) per semila
                            if (estimateResultItem.Params.AssignedPercentage < 1)
                            {
                                if (machineParam.Sequence <= estimateResultItem.Params.FirstSequenceWithNumberOut)
                                {
                                    calculatedPaintCost *= estimateResultItem.Params.AssignedPercentage;
                                }
                            }

                            totalPaintCost += calculatedPaintCost;
                        }

                        itemsList.Add(totalPaintCost);
                        // The flag is set only by the three formula branches. The machine-material
                        // branches below leave it false, so a later paint item is evaluated again.
                        paintDone = true;
                    }

                    else if (!estimateResultItem.Params.Bom.BomDetail.M2Paint.IsNullOrZero())
                    {
                        // Painted area per unit times the estimate's paint cost per m² and
                        // quantity, e.g. 0.3 × 2 × 1000 = 600. It is scaled by the assigned
                        // percentage below 1 with no sequence check.
                        var calculatedPaintCost = estimateResultItem.Params.Bom.BomDetail.M2Paint * estimateResultItem.Params.M2PaintCost * estimateResultItem.Params.Quantity;
                        if (estimateResultItem.Params.AssignedPercentage < 1)
                        {
                            calculatedPaintCost *= estimateResultItem.Params.AssignedPercentage;
                        }

                        itemsList.Add(calculatedPaintCost);
                        paintDone = true;
                    }

                    else if (!estimateResultItem.Params.Bom.BomDetail.PaintCoverage.IsNullOrZero())
                    {
                        // The result is M2Sheet / 100 × PaintCoverage × M2Unit × Quantity, e.g.
                        // 1.2 / 100 × 50 × 0.8 × 1000 = 480, then scaled by the assigned
                        // percentage below 1.
                        var calculatedM2CoverageCalc = estimateResultItem.Params.Bom.BomDetail.M2Sheet / 100;
                        var calculatedM2CoverageCalc2 = calculatedM2CoverageCalc * estimateResultItem.Params.Bom.BomDetail.PaintCoverage;
                        var calculatedM2CoverageCalc3 = calculatedM2CoverageCalc2 * estimateResultItem.Params.Bom.BomDetail.M2Unit * estimateResultItem.Params.Quantity;
                        if (estimateResultItem.Params.AssignedPercentage < 1)
                        {
                            calculatedM2CoverageCalc3 *= estimateResultItem.Params.AssignedPercentage;
                        }

                        itemsList.Add(calculatedM2CoverageCalc3);
                        paintDone = true;
                    }

                    else if (estimateResultItem.Params.AssignedPercentage < 1)
                    {
                        // Only detail rows whose Sequence is not past FirstSequenceWithNumberOut
                        // are summed, each scaled by the assigned percentage; later-sequence rows
                        // are left out entirely rather than counted in full. DefaultIfEmpty makes
                        // the sum 0 when the group has no materials or no matching rows.
                        var assignedPercentage = estimateResultItem.Params.MachineMaterials.Where(x => x.ProductGroupId == productGroup.Id)
                            .SelectMany(x => x.Details)
                            .Where(x => x.Sequence <= estimateResultItem.Params.FirstSequenceWithNumberOut)
                            .Select(x => x.Amount * estimateResultItem.Params.AssignedPercentage).DefaultIfEmpty(decimal.Zero).Sum();

                        itemsList.Add(assignedPercentage);
                    }

                    else
                    {
                        // With full assignment the header Amount of each machine material for this
                        // group is summed, giving 0 when there are none.
                        var amount = estimateResultItem.Params.MachineMaterials.Where(x => x.ProductGroupId == productGroup.Id).Select(x => x.Amount).DefaultIfEmpty(decimal.Zero).Sum();
                        itemsList.Add(amount);
                    }
                }

                else if (productGroup.Material.ProductTypeId == inkMaterial && !inkDone)
                {
                    //costi applicazioni
                    var res = estimateResultItem.Params.MachineParams
                        .Where(x => !((decimal?)x.InkCostPerM2).IsNullOrZero())
                        .ToList();

                    if (res.Any())
                    {
                        decimal totalInkCost = default;
                        foreach (var machineParam in res)
                        {
                            // Same pattern as paint, with coverage as a percentage: 1.5 m², 200
                            // units, coverage 25 and 0.4 per m² give 1.5 × 200 × 0.25 × 0.4 = 30.
                            var calculatedInkCost = machineParam.OutputM2Unit * machineParam.UnitQuantity * (machineParam.InkCoverage / 100) * machineParam.InkCostPerM2;
                            //se c'è almeno un prodotto ad imballaggio devo recuperare uno spoglio delle quantità (assegnate) per semila
                            if (estimateResultItem.Params.AssignedPercentage < 1)
                            {
                                if (machineParam.Sequence <= estimateResultItem.Params.FirstSequenceWithNumberOut)
                                {
                                    calculatedInkCost *= estimateResultItem.Params.AssignedPercentage;
                                }
                            }

                            totalInkCost += calculatedInkCost;
                        }

                        itemsList.Add(totalInkCost);
                        inkDone = true;
                    }

                    else if (!estimateResultItem.Params.Bom.BomDetail.M2Ink.IsNullOrZero())
                    {
                        // M2Ink per unit times M2InkCost times quantity. It is scaled by the
                        // assigned percentage below 1 regardless of sequence.
                        var calculatedInkCost = estimateResultItem.Params.Bom.BomDetail.M2Ink * estimateResultItem.Params.M2InkCost * estimateResultItem.Params.Quantity;
                        if (estimateResultItem.Params.AssignedPercentage < 1)
                        {
                            calculatedInkCost *= estimateResultItem.Params.AssignedPercentage;
                        }

                        itemsList.Add(calculatedInkCost);
                        inkDone = true;
                    }

                    else if (!estimateResultItem.Params.Bom.BomDetail.InkCoverage.IsNullOrZero())
                    {
                        // This coverage fallback uses M2Unit rather than M2Sheet and multiplies in
                        // M2InkCost: 0.8 / 100 × 30 × 1000 × 0.5 = 120.
                        var calculatedM2CoverageCalc = estimateResultItem.Params.Bom.BomDetail.M2Unit / 100;
                        var calculatedM2CoverageCalc2 = calculatedM2CoverageCalc * estimateResultItem.Params.Bom.BomDetail.InkCoverage;
                        var calculatedM2CoverageCalc3 = calculatedM2CoverageCalc2 * estimateResultItem.Params.Quantity;
                        var calculatedInkAmount = calculatedM2CoverageCalc3 * estimateResultItem.Params.M2InkCost;
                        if (estimateResultItem.Params.AssignedPercentage < 1)
                        {
                            calculatedInkAmount *= estimateResultItem.Params.AssignedPercentage;
                        }

                        itemsList.Add(calculatedInkAmount);
                        inkDone = true;
                    }

                    else if (estimateResultItem.Params.AssignedPercentage < 1)
                    {
                        // Reached when no ink formula applies. inkDone stays false here, so the
                        // next ink item is evaluated again.
                        var assignedPercentage = estimateResultItem.Params.MachineMaterials.Where(x => x.ProductGroupId == productGroup.Id)
                            .SelectMany(x => x.Details)
                            .Where(x => x.Sequence <= estimateResultItem.Params.FirstSequenceWithNumberOut)
                            .Select(x => x.Amount * estimateResultItem.Params.AssignedPercentage).DefaultIfEmpty(decimal.Zero).Sum();

                        itemsList.Add(assignedPercentage);
                    }
                    else
                    {
                        var amount = estimateResultItem.Params.MachineMaterials.Where(x => x.ProductGroupId == productGroup.Id).Select(x => x.Amount).DefaultIfEmpty(decimal.Zero).Sum();
                        itemsList.Add(amount);
                    }
                }
                else if (estimateResultItem.Params.AssignedPercentage < 1)
                {
                    // These generic branches serve groups of any other product type, and also
                    // paint or ink items after their flag is set. The rules match the
                    // machine-material branches above.
                    var assignedPercentage = estimateResultItem.Params.MachineMaterials.Where(x => x.ProductGroupId == productGroup.Id)
                        .SelectMany(x => x.Details)
                        .Where(x => x.Sequence <= estimateResultItem.Params.FirstSequenceWithNumberOut)
                        .Select(x => x.Amount * estimateResultItem.Params.AssignedPercentage).DefaultIfEmpty(decimal.Zero).Sum();

                    itemsList.Add(assignedPercentage);
                }
                else
                {
                    var amount = estimateResultItem.Params.MachineMaterials.Where(x => x.ProductGroupId == productGroup.Id).Select(x => x.Amount).DefaultIfEmpty(decimal.Zero).Sum();
                    itemsList.Add(amount);
                }
            }

            // The list is empty when the structure item has no dynamic items.
            return itemsList;
        }
    }
}
