/*
 * Works out an extra corrugated-sheet charge for one of four cost tiers (A–D) by multiplying a
 * per-m² rate by the BOM's area. The constructor copies the four tier rates from the estimate
 * structure line into a lazily created parameter object. CanEditParams is true, and
 * GetEditParamsUserControl hands that object's owner to an edit control together with the save
 * callback. _calculate picks the rate whose tier ID equals costId and charges only when
 * CorrugatedSheetCost.ShouldCalculate allows it.
 */
namespace ERP.Core.ViewModels.DynaEstimates.Costs;

using ERP.Core.Models;
using ERP.Core.UserControls.DynaEstimates.CostsEditParams;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Windows.Controls;

public class CorrugatedSheetExtraCost : BaseCost
{
    /// <summary>
    /// Set only by the Params getter; the constructor reads Params at once, so it is non-null from
    /// construction on.
    /// </summary>
    private CorrugatedSheetExtraCostParams _params;
    public CorrugatedSheetExtraCostParams Params
    {
        get
        {
            if (_params == null) _params = new(EstimatesBuilder);
            return _params;
        }
    }

    public override bool CanEditParams => true;

    public CorrugatedSheetExtraCost(EstimatesBuilder estimatesBuilder, EstimateStructureDetail estimateStructureDetail) : base(estimatesBuilder)
    {
        // Seeds the tier rates; any of them may be null, which _calculate turns into a zero
        // charge.
        _populateDefaultParams(estimateStructureDetail);
    }

    private void _populateDefaultParams(EstimateStructureDetail estimateStructureDetail)
    {
        Params.CostPerM2A = estimateStructureDetail.FreeCostValuePerM2A;
        Params.CostPerM2B = estimateStructureDetail.FreeCostValuePerM2B;
        Params.CostPerM2C = estimateStructureDetail.FreeCostValuePerM2C;
        Params.CostPerM2D = estimateStructureDetail.FreeCostValuePerM2D;
    }

    /// <summary>
    /// Result is the m² of the BOM components for the given quantity × Bom.BomDetail.M2Sheet × the
    /// tier rate; for example 500 m² × 1.2 × 0.05 gives 30.
    /// </summary>
    protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, System.DateTime date, int customerId, int? destinationId, decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
    {
        // Determine the appropriate cost per square meter based on costId
        decimal? costPerM2 = default;
        // The four checks are independent; a costId that matches no tier ID leaves costPerM2 null,
        // so the method returns zero.
        if (costId == CostModel.CostAId) costPerM2 = Params.CostPerM2A;
        if (costId == CostModel.CostBId) costPerM2 = Params.CostPerM2B;
        if (costId == CostModel.CostCId) costPerM2 = Params.CostPerM2C;
        if (costId == CostModel.CostDId) costPerM2 = Params.CostPerM2D;

        // Check if corrugated sheet should be calculated
        if (CorrugatedSheetCost.ShouldCalculate(isMarketed, Bom, DbContext, qualityId))
        {
            // Ensure costPerM2 is valid, then return zero if null or zero
            if (costPerM2.IsNullOrZero()) return decimal.Zero;
            else
            {
                // Calculate area in meter squared
                decimal meterSquared = BomComponentModel.IterateBomComponentsAndGetQuantities(DbContext, Bom, quantity, quantityAsMeterSquared: true);
                // Calculate corrugate cost for the given area
                if (!costPerM2.IsNullOrZero()) return meterSquared * Bom.BomDetail.M2Sheet * costPerM2.Value;
            }
        }
        // Reached when ShouldCalculate says the corrugated sheet is not part of this estimate.
        return decimal.Zero;
    }

    /// <summary>
    /// Builds the control that edits the tier rates, giving it this cost and the caller's save
    /// callback.
    /// </summary>
    public override UserControl GetEditParamsUserControl(System.Action<List<EstimateModel>> saveCallback)
    {
        return new CorrugatedSheetExtraCostEditParams(this, saveCallback);
    }
}

/// <summary>
/// The extra cost per m² of each cost tier (A-D), seeded from the estimate structure line.
/// </summary>
public class CorrugatedSheetExtraCostParams : CostParams
{
    private decimal? _costPerM2A;
    private decimal? _costPerM2B;
    private decimal? _costPerM2C;
    private decimal? _costPerM2D;

    public EstimatesBuilder EstimatesBuilder { get; set; }

    /// <summary>
    /// Each setter raises NotifyPropertyChanged for its own property after storing the value.
    /// </summary>
    public decimal? CostPerM2A { get { return _costPerM2A; } set { _costPerM2A = value; NotifyPropertyChanged(); } }
    public decimal? CostPerM2B { get { return _costPerM2B; } set { _costPerM2B = value; NotifyPropertyChanged(); } }
    public decimal? CostPerM2C { get { return _costPerM2C; } set { _costPerM2C = value; NotifyPropertyChanged(); } }
    public decimal? CostPerM2D { get { return _costPerM2D; } set { _costPerM2D = value; NotifyPropertyChanged(); } }

    public CorrugatedSheetExtraCostParams(EstimatesBuilder estimatesBuilder)
    {
        EstimatesBuilder = estimatesBuilder;
    }
}
