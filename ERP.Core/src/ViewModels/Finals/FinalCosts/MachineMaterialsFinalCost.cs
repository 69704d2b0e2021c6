/*
 * Computes the material cost of a production order row one product group at a time. For each
 * product group id returned for the row, it loads the row's non-deleted transaction rows in that
 * group and prices each one by the group's final management type. Each group's subtotal is
 * appended to DynamicPrices under the group id, and the sum of all subtotals is returned.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.ViewModels.Finals.FinalCosts.Base;
using ERP.Core.Models;

namespace ERP.Core.ViewModels.Finals.FinalCosts
{
    public class MachineMaterialsFinalCost : BaseFinalCost
    {
        public DynaEstimateStructureDetailModel EstimateStructureDetailModel { get; set; }

        public MachineMaterialsFinalCost(EstimateModel estimateModel, int productionOrderRowId,
            DynaEstimateStructureDetailModel estimateStructureDetailModel)
            : base(estimateModel, productionOrderRowId)
        {
            EstimateStructureDetailModel = estimateStructureDetailModel;
        }

        public override decimal Calculate(decimal quantity, int customerId, decimal currentTotalCost = 0)
        {
            var calculatedCost = default(decimal);
            foreach (var productGroupId in
                FinalModel.GetFinalMaterialProductGroupsIds(ProductionOrderRowId))
            {
                // Include loads the product group eagerly, so the FinalManagementId checks below
                // read it without a further query per row.
                var productTransactionRows = DbContext.ProductTransactionRows
                    .Where(x => x.ProductionOrderRowId == ProductionOrderRowId && !x.IsDeleted &&
                                x.Product.ProductGroupId == productGroupId)
                    .Include(x => x.Product.ProductGroup).ToList();

                var groupCurrentCost = default(decimal);
                foreach (var productTransactionRow in productTransactionRows)
                {
                    if (productTransactionRow.Product.ProductGroup.FinalManagementId == ProductGroupModel.ProductGroupFinalManagementTypesEstimated)
                    {
                        // Estimated groups take the estimate detail price that matches this
                        // structure detail and this group id, or zero when none matches. The price
                        // is added once per transaction row, so a group with three rows adds it
                        // three times.
                        groupCurrentCost += EstimateModel.Entity.EstimateDetails.Where(x =>
                            x.EstimateStructureDetailId == EstimateStructureDetailModel.Entity.Id && x.DynamicTableRecordId == productGroupId).Select(x => x.Price).FirstOrDefault();
                    }

                    if (productTransactionRow.Product.ProductGroup.FinalManagementId == ProductGroupModel.ProductGroupFinalManagementTypesReal)
                    {
                        // Real groups use the absolute quantity, so a row of -5 units at a cost of
                        // 2 per unit adds 10. A missing unit cost counts as zero.
                        groupCurrentCost += Math.Abs(productTransactionRow.MainQuantity) * productTransactionRow.CostPerUnit.GetValueOrDefault();
                    }

                    if (productTransactionRow.Product.ProductGroup.FinalManagementId == ProductGroupModel.ProductGroupFinalManagementTypesNotManaged)
                    {
                        groupCurrentCost += 0;
                    }
                }
                // One entry is added per group, even when the group has no rows and its subtotal
                // is zero.
                DynamicPrices.Add(new DynamicPrice { DynamicTableRecordId = productGroupId, Price = groupCurrentCost });
                calculatedCost += groupCurrentCost;
            }

            return calculatedCost;
        }
    }
}
