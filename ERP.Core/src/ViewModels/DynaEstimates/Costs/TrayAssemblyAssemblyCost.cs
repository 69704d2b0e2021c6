/*
 * Prices tray assembly per piece. When the BOM is marked for assembly and a non-null, non-zero
 * assembly supplier is given, it looks up that supplier's assembly rate for the customer, tool
 * family, product and date and multiplies it by quantity. Otherwise the cost is zero, and the
 * parameter class carries no values.
 */
namespace ERP.Core.ViewModels.DynaEstimates.Costs;

using ERP.Core.Models;
using ERP.Core.UserControls.DynaEstimates.CostsEditParams;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System.Windows.Controls;

public class TrayAssemblyAssemblyCostParams : CostParams
{
}

public class TrayAssemblyAssemblyCost : BaseCost
{
    /// <summary>
    /// Created empty on first read of Params; it holds no settings.
    /// </summary>
    private TrayAssemblyAssemblyCostParams _params;
    public TrayAssemblyAssemblyCostParams Params
    {
        get
        {
            if (_params == null) _params = new();
            return _params;
        }
    }

    public TrayAssemblyAssemblyCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
    {
    }

    protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, System.DateTime date, int customerId, int? destinationId, decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
    {
        // A null or zero supplier ID skips the lookup, so the .Value read below cannot fail.
        if (Bom.IsToAssembly && !trayAssemblySupplierId.IsNullOrZero())
        {
            // The tool family ID may be null here; it is passed on without a check, unlike in the
            // transport cost.
            int? toolFamilyId = BomModel.GetToolFamilyIdFromBom(Bom, DbContext);
            // For example, a rate of 0.12 for 1,000 pieces gives 120.
            return TrayAssemblyCostModel.GetAssemblyCost(trayAssemblySupplierId.Value, customerId, toolFamilyId, Bom.ProductId, DbContext, date) * quantity;
        }
        return decimal.Zero;
    }
}
