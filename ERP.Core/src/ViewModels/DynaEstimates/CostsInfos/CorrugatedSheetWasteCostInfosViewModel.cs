/*
 * Builds an info object for each estimate of the cost's estimates builder, and each info derives
 * the corrugated sheet waste for that estimate. Every value is computed again on each read.
 * Quantity walks the BOM components to get the sheet quantity for the estimate's quantity.
 * M2Quantity multiplies that by the BOM detail's m2 per sheet, and the waste entry is then looked
 * up by that area. The constructor fills the list once, so calling BuildTransportCosts again
 * appends a second info for every estimate.
 */
using System.Collections.Generic;
using ERP.Core.ViewModels.DynaEstimates.CostsInfos.Base;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.DynaEstimates.CostsInfos;

public class CorrugatedSheetWasteCostInfosViewModel : BaseCostInfosViewModel<CorrugatedSheetWasteCost>
{
    public class EstimateCorrugatedSheetWasteInfo
    {
        public EstimateModel EstimateModel { get; set; }
        public CorrugatedSheetWasteCost CorrugatedSheetWasteCost { get; set; }
        
        /// <summary>
        /// Nothing is cached, so each read queries through the cost's DbContext again, and so does
        /// every property built on top of it.
        /// </summary>
        public decimal Quantity => BomComponentModel.IterateBomComponentsAndGetQuantities(CorrugatedSheetWasteCost.DbContext, CorrugatedSheetWasteCost.Bom, EstimateModel.Entity.Quantity);
        /// <summary>
        /// For example, 1000 sheets with M2Sheet 0.5 give 500.
        /// </summary>
        public decimal M2Quantity => Quantity * CorrugatedSheetWasteCost.Bom.BomDetail.M2Sheet;
        
        public CorrugatedSheetWaste? CorrugatedSheetWaste
        {
            get
            {
                // The percentage returned by the helper is discarded; only the waste row found
                // through the out parameter is exposed, and it may be null.
                CorrugatedSheetWasteHelper.GetPercentage(M2Quantity, out var corrugatedSheetWaste);
                return corrugatedSheetWaste;
            }
        }
        
        public EstimateCorrugatedSheetWasteInfo(EstimateModel estimateModel, CorrugatedSheetWasteCost corrugatedSheetWasteCost)
        {
            EstimateModel = estimateModel;
            CorrugatedSheetWasteCost = corrugatedSheetWasteCost;
        }
    }
    private List<EstimateCorrugatedSheetWasteInfo>? _estimateCorrugatedSheetWasteInfo;
    public List<EstimateCorrugatedSheetWasteInfo> EstimateCorrugatedSheetWasteInfos => _estimateCorrugatedSheetWasteInfo ??= new List<EstimateCorrugatedSheetWasteInfo>();

    public CorrugatedSheetWasteCostInfosViewModel(CorrugatedSheetWasteCost transportCost) : base(transportCost)
    {
        BuildTransportCosts();
    }

    public void BuildTransportCosts()
    {
        foreach (var estimateModel in Cost.EstimatesBuilder.EstimateModels)
        {
            var transportCostInfo = new EstimateCorrugatedSheetWasteInfo(estimateModel, Cost);
            
            EstimateCorrugatedSheetWasteInfos.Add(transportCostInfo);
        }
    }
}
