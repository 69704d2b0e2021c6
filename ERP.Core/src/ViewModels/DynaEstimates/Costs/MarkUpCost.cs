/*
 * Works out the mark-up on the costs above it. MarkUpCostParams carries an optional percentage
 * edited through MarkUpCostEditParams, and MarkUpCost falls back to CustomerMarkUpHelper when none
 * is entered.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.DynaEstimates.CostsEditParams;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Domain.Helpers.CatalogHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    /// <summary>
    /// The percentage entered for the mark-up (none: the customer's mark-up).
    /// </summary>
    public class MarkUpCostParams : CostParams
    {
        private decimal? _percentage;

        public decimal? Percentage
        {
            get { return _percentage; }
            set
            {
                _percentage = value;
                NotifyPropertyChanged();
            }
        }
    }

    /// <summary>
    /// The mark-up: a percentage of the costs above it, the one entered, else the customer's
    /// mark-up for the product's category, cost tier and quantity.
    /// </summary>
    public class MarkUpCost : BaseCost
    {
        private MarkUpCostParams _params;

        public MarkUpCostParams Params => _params ??= new MarkUpCostParams();

        public DynaEstimateStructureDetailModel EstimateStructureDetailModel { get; set; }

        public override bool CanEditParams => true;

        public MarkUpCost(EstimatesBuilder estimatesBuilder, DynaEstimateStructureDetailModel estimateStructureDetailModel) : base(estimatesBuilder)
        {
            EstimateStructureDetailModel = estimateStructureDetailModel;
        }

        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId,
            decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            // An entered percentage, even 0, is used as it is; only null leads to a lookup of the
            // customer's value.
            var percentage = Params.Percentage;
            if (percentage == null)
            {
                // The BOM detail's category is preferred. Without a detail, the product's own
                // category is read from the database.
                var productCategoryId = Bom.BomDetail?.ProductCategoryId
                    ?? DbContext.Products.Where(x => x.Id == Bom.ProductId).Select(x => x.ProductCategoryId).FirstOrDefault();
                // A missing category is passed as 0. When the helper finds no row, the percentage
                // stays null and the mark-up is 0.
                percentage = CustomerMarkUpHelper.GetPercentage(DbContext, costId, customerId, productCategoryId.GetValueOrDefault(), quantity)?.Percentage;
            }

            // For example, 10 percent on 2,000 gives 2,000 * 0.10 = 200.
            return currentTotalCost * (percentage.GetValueOrDefault() / 100);
        }

        public override UserControl GetEditParamsUserControl(Action<List<EstimateModel>> saveCallback)
        {
            return new MarkUpCostEditParams(this, saveCallback);
        }
    }
}
