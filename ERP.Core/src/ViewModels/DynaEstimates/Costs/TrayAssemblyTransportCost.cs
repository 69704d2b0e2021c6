/*
 * Prices tray assembly transport per piece. It runs only for BOMs marked for assembly that have a
 * non-null, non-zero supplier and a non-zero tool family from the BOM. It then fetches the
 * distance for the customer, destination and supplier and gets a rate from
 * TrayAssemblyDistanceTransportCostModel, which is multiplied by quantity.
 */
namespace ERP.Core.ViewModels.DynaEstimates.Costs;

using ERP.Core.Models;
using ERP.Core.UserControls.DynaEstimates.CostsEditParams;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System.Linq;
using System.Windows.Controls;

public class TrayAssemblyTransportCostParams : CostParams
{
}

public class TrayAssemblyTransportCost : BaseCost
{
    private TrayAssemblyTransportCostParams _params;
    public TrayAssemblyTransportCostParams Params
    {
        get
        {
            if (_params == null) _params = new();
            return _params;
        }
    }

    public TrayAssemblyTransportCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
    {
    }

    /// <summary>
    /// For example, a rate of 0.05 per piece for 2,000 pieces gives 100.
    /// </summary>
    protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, System.DateTime date, int customerId, int? destinationId, decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
    {
        // Both gates are needed before supplier.Value can be read.
        if (Bom.IsToAssembly && !trayAssemblySupplierId.IsNullOrZero())
        {
            // Get tool family ID from BOM
            int? toolFamilyId = BomModel.GetToolFamilyIdFromBom(Bom, DbContext);
            // Unlike the assembly cost, a missing or zero tool family gives no charge instead of
            // being passed on.
            if (!toolFamilyId.IsNullOrZero())
            {
                // Get distance using customer ID, destination ID and supplier ID
                decimal? distance = DistanceModel.GetDistance(customerId, destinationId, trayAssemblySupplierId.Value);
                // Get the cost using GetCost and multiply it by quantity (pieces)
                return TrayAssemblyDistanceTransportCostModel.GetCost(trayAssemblySupplierId.Value, toolFamilyId.Value, destinationId, distance, DbContext) * quantity;
            }
        }
        // Reached whenever any of the gates above fails.
        return decimal.Zero;
    }
}
