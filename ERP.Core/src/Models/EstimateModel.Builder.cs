using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Database;

namespace ERP.Core.Models
{
    public partial class EstimateModel
    {
        /// <summary>
        /// The m2 of the lot: its quantity times the m2 of one unit of its BOM.
        /// </summary>
        public decimal M2Quantity => Entity.Quantity * _m2PerUnit(Bom);

        /// <summary>
        /// Rebuilds the estimate's details, one per row of the flattened structure, in its order:
        /// a cost row takes what its cost class computes from the lot (handed the running total of
        /// the rows above), a total the running total, a father without a cost the sum of its
        /// children, and any other row (a margin, a free cost) keeps the amount entered on it.
        /// Generated rows without a stored structure row, and rows marked to skip, get no detail.
        /// </summary>
        public void CreateEstimateDetails(List<DynaEstimateStructureDetailModel> estimateStructureDetailModels, EstimatesBuilder estimatesBuilder)
        {
            var oldDetails = Entity.EstimateDetails.Where(x => !x.IsDeleted).ToList();
            var details = new Dictionary<DynaEstimateStructureDetailModel, EstimateDetail>();
            var dynamicDetails = new List<EstimateDetail>();
            decimal runningTotal = 0;

            foreach (var estimateStructureDetailModel in estimateStructureDetailModels)
            {
                var estimateStructureDetailId = _getStructureDetailId(estimateStructureDetailModel);
                if (estimateStructureDetailId == 0 || estimateStructureDetailModel.ShouldSkip)
                {
                    continue;
                }

                var detail = new EstimateDetail { Estimate = Entity, EstimateStructureDetailId = estimateStructureDetailId };
                decimal amount = 0;
                if (estimateStructureDetailModel.IsTotal)
                {
                    amount = runningTotal;
                }
                else if (estimateStructureDetailModel.IsCost)
                {
                    if (estimateStructureDetailModel.CostClass == null)
                    {
                        estimateStructureDetailModel.CostClass = BaseCost.GetCostClass(estimateStructureDetailModel, estimatesBuilder, this, estimateStructureDetailModels);
                    }

                    var costClass = estimateStructureDetailModel.CostClass;
                    if (costClass != null)
                    {
                        costClass.Purge(this);
                        costClass.DynamicPrices.Clear();
                        amount = Math.Round(costClass.Calculate(Entity, runningTotal), 2);
                        detail.ErrorMessage = costClass.ErrorMessage;
                        foreach (var dynamicPrice in costClass.DynamicPrices)
                        {
                            dynamicDetails.Add(new EstimateDetail
                            {
                                Estimate = Entity,
                                EstimateStructureDetailId = estimateStructureDetailId,
                                DynamicTableRecordId = dynamicPrice.DynamicTableRecordId,
                                Price = dynamicPrice.Price,
                                Amount = dynamicPrice.Price
                            });
                        }
                    }

                    runningTotal += amount;
                }
                else if (!estimateStructureDetailModel.HasChildren)
                {
                    amount = oldDetails.Where(x => x.EstimateStructureDetailId == estimateStructureDetailId && !x.DynamicTableRecordId.HasValue)
                        .Select(x => x.Amount ?? x.Price).FirstOrDefault();
                    runningTotal += amount;
                }

                detail.Price = amount;
                detail.Amount = amount;
                details.Add(estimateStructureDetailModel, detail);
            }

            // Fathers without a cost of their own are summed once all their children exist.
            foreach (var father in details.Keys.Where(x => x.HasChildren && !x.IsCost && !x.IsTotal && x.Entity.Id != 0).ToList())
            {
                var amount = details.Where(x => x.Key.Entity.FatherEstimateStructureDetailId == father.Entity.Id)
                    .Select(x => x.Value.Price).DefaultIfEmpty(0).Sum();
                details[father].Price = amount;
                details[father].Amount = amount;
            }

            foreach (var oldDetail in oldDetails)
            {
                if (oldDetail.IsNew)
                {
                    Entity.EstimateDetails.Remove(oldDetail);
                }
                else
                {
                    oldDetail.IsDeleted = true;
                }
            }

            foreach (var detail in details.Values.Concat(dynamicDetails))
            {
                Entity.EstimateDetails.Add(detail);
            }

            _setUnitValues(estimateStructureDetailModels, estimatesBuilder.Bom);
        }

        /// <summary>
        /// The amount of the edited line changed by the difference given.
        /// </summary>
        public void UpdateEstimateDetailsFromTotal(List<DynaEstimateStructureDetailModel> estimateStructureDetailModels, EstimateDetailModel changedEstimateDetailModel, decimal difference, EstimatesBuilder estimatesBuilder)
        {
            _updateEstimateDetailsFrom(estimateStructureDetailModels, changedEstimateDetailModel, difference, estimatesBuilder);
        }

        /// <summary>
        /// The price per unit of the edited line changed by the difference given (times the quantity).
        /// </summary>
        public void UpdateEstimateDetailsFromPricePerUnit(List<DynaEstimateStructureDetailModel> estimateStructureDetailModels, EstimateDetailModel changedEstimateDetailModel, decimal difference, EstimatesBuilder estimatesBuilder)
        {
            _updateEstimateDetailsFrom(estimateStructureDetailModels, changedEstimateDetailModel, difference * Entity.Quantity, estimatesBuilder);
        }

        /// <summary>
        /// The price per m2 of the edited line changed by the difference given (times the lot's m2).
        /// </summary>
        public void UpdateEstimateDetailsFromPricePerM2Unit(List<DynaEstimateStructureDetailModel> estimateStructureDetailModels, EstimateDetailModel changedEstimateDetailModel, decimal difference, EstimatesBuilder estimatesBuilder)
        {
            _updateEstimateDetailsFrom(estimateStructureDetailModels, changedEstimateDetailModel, difference * Entity.Quantity * _m2PerUnit(estimatesBuilder.Bom), estimatesBuilder);
        }

        /// <summary>
        /// The price per kg of the edited line changed by the difference given (times the lot's kg).
        /// </summary>
        public void UpdateEstimateDetailsFromPricePerKg(List<DynaEstimateStructureDetailModel> estimateStructureDetailModels, EstimateDetailModel changedEstimateDetailModel, decimal difference, EstimatesBuilder estimatesBuilder)
        {
            _updateEstimateDetailsFrom(estimateStructureDetailModels, changedEstimateDetailModel, difference * Entity.Quantity * _kgPerUnit(estimatesBuilder.Bom), estimatesBuilder);
        }

        /// <summary>
        /// Only amounts entered by hand (margins without children) can change: an edited margin
        /// takes the difference, any other line hands it to the last margin at or above it; the
        /// details are then rebuilt, so the totals below follow.
        /// </summary>
        private void _updateEstimateDetailsFrom(List<DynaEstimateStructureDetailModel> estimateStructureDetailModels, EstimateDetailModel changedEstimateDetailModel, decimal amountDifference, EstimatesBuilder estimatesBuilder)
        {
            if (amountDifference == 0)
            {
                return;
            }

            var index = estimateStructureDetailModels.FindIndex(x => !x.ShouldSkip && _getStructureDetailId(x) == changedEstimateDetailModel.Entity.EstimateStructureDetailId);
            if (index < 0)
            {
                return;
            }

            var margin = estimateStructureDetailModels.Take(index + 1).LastOrDefault(x => x.IsMargin && !x.HasChildren && !x.ShouldSkip && _getStructureDetailId(x) != 0);
            if (margin == null)
            {
                return;
            }

            var marginId = _getStructureDetailId(margin);
            var marginDetail = Entity.EstimateDetails.FirstOrDefault(x => !x.IsDeleted && x.EstimateStructureDetailId == marginId && !x.DynamicTableRecordId.HasValue);
            if (marginDetail == null)
            {
                return;
            }

            marginDetail.Amount = (marginDetail.Amount ?? marginDetail.Price) + amountDifference;
            marginDetail.Price = marginDetail.Amount.Value;
            CreateEstimateDetails(estimateStructureDetailModels, estimatesBuilder);
        }

        /// <summary>
        /// Each detail's amount per unit, per m2 and per kg of the lot.
        /// </summary>
        private void _setUnitValues(List<DynaEstimateStructureDetailModel> estimateStructureDetailModels, Bom bom)
        {
            var quantity = Entity.Quantity;
            var m2 = quantity * _m2PerUnit(bom);
            var kg = quantity * _kgPerUnit(bom);
            foreach (var detail in Entity.EstimateDetails.Where(x => !x.IsDeleted))
            {
                var amount = detail.Amount ?? detail.Price;
                detail.PricePerUnit = quantity == 0 ? 0 : amount / quantity;
                detail.PricePerM2Unit = m2 == 0 ? 0 : amount / m2;
                detail.PricePerKg = kg == 0 ? 0 : amount / kg;
            }
        }

        private static int _getStructureDetailId(DynaEstimateStructureDetailModel estimateStructureDetailModel)
        {
            return estimateStructureDetailModel.Entity.Id != 0 ? estimateStructureDetailModel.Entity.Id : estimateStructureDetailModel.SpecialEstimateStructureDetailId;
        }

        private static decimal _m2PerUnit(Bom bom) => bom?.BomDetail?.M2Unit ?? 0;

        private static decimal _kgPerUnit(Bom bom) => (bom?.BomDetail?.ConaiWeight ?? 0) / 1000;
    }
}
