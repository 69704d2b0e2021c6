/*
 * Computes a waste surcharge as a percentage of the corrugated sheet cost already present in the
 * same estimate structure. The constructor finds that sheet cost among the builder's plain
 * structure detail models. _calculate takes the waste percentage from Params. When that is null or
 * zero, it looks one up from the total sheet area. It then applies the percentage to the sheet
 * cost's own Calculate result. Params holds the manual percentage edited through the edit-params
 * control, and the infos control shows details.
 */
#region

using ERP.Core.Components;
using ERP.Core.UserControls.DynaEstimates.CostsEditParams;
using ERP.Core.UserControls.DynaEstimates.CostsInfos;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Database;
using ERP.Domain.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Domain.Utilities.MathExtensions;

#endregion

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    public class CorrugatedSheetWasteCost : BaseCost
    {
        public CorrugatedSheetCost CorrugatedSheetCost { get; set; }

        private CorrugatedSheetWasteCostParams _params;
        /// <summary>
        /// Created on first read, so Params is never null and a fresh cost starts with no manual
        /// percentage.
        /// </summary>
        public CorrugatedSheetWasteCostParams Params => _params ?? (_params = new CorrugatedSheetWasteCostParams());


        public override bool CanOpenInfos => true;

        public override bool CanEditParams => true;

        public CorrugatedSheetWasteCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
        {
            // The match is on the exact runtime type, so subclasses of CorrugatedSheetCost are not
            // picked. If none is found the property stays null and _calculate returns zero.
            CorrugatedSheetCost = EstimatesBuilder.PlainEstimateStructureDetailModels.Where(x => x.CostClass != null && x.CostClass.GetType() == typeof(CorrugatedSheetCost)).Select(x => x.CostClass).FirstOrDefault() as CorrugatedSheetCost;
        }

        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId,
            decimal currentTotalCost = Decimal.Zero, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            if (CorrugatedSheetCost != null && CorrugatedSheetCost.ShouldCalculate(isMarketed, Bom, DbContext, qualityId))
            {
                // Total quantity across the BOM components multiplied by the sheet area per unit
                // gives the total square metres used for the percentage lookup.
                decimal totalQuantity = BomComponentModel.IterateBomComponentsAndGetQuantities(DbContext, Bom, quantity, true);
                decimal bomM2Sheet = totalQuantity * Bom.BomDetail.M2Sheet;
                decimal out1 = 0;
                decimal? wastePercentage = Params.WastePercentage;
                // A manual percentage of null or 0 means "not set", so the helper derives one from
                // the total area instead.
                if (wastePercentage.IsNullOrZero())
                {
                    CorrugatedSheetWaste corrugatedSheetWaste;
                    wastePercentage = CorrugatedSheetWasteHelper.GetPercentage(bomM2Sheet, out corrugatedSheetWaste);
                }
                // If the lookup also yields null or zero, no waste cost is charged and the method
                // falls through to zero.
                if (!wastePercentage.IsNullOrZero())
                {
                    decimal correctedCorrugatedSheetPrice = CorrugatedSheetCost.Calculate(isMarketed, costId, quantity, date, customerId, destinationId, currentTotalCost, isReversed, qualityId);
                    // Example: a sheet cost of 200 with a 5 percent waste gives 200 * 5 / 100 =
                    // 10.
                    return correctedCorrugatedSheetPrice * wastePercentage.Value / 100;
                }
            }
            return Decimal.Zero;
        }

        public override UserControl GetEditParamsUserControl(Action<List<EstimateModel>> saveCallback)
        {
            return new CorrugatedSheetWasteCostEditParams(this, saveCallback);
        }

        public override UserControl GetInfosUserControl()
        {
            return new CorrugatedSheetWasteCostInfos(this);
        }
    }

    /// <summary>
    /// Parameters for the waste cost. The change notification lets a bound edit control refresh
    /// when the percentage is set.
    /// </summary>
    public class CorrugatedSheetWasteCostParams : CostParams
    {
        private decimal? _wastePercentage;
        public decimal? WastePercentage
        {
            get
            {
                return _wastePercentage;
            }
            set
            {
                _wastePercentage = value;
                NotifyPropertyChanged();
            }
        }
    }
}
