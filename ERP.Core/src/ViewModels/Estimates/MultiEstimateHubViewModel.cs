using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Estimates;

namespace ERP.Core.ViewModels.Estimates;

/// <summary>
/// The estimate hub of a multi-BOM: the hub of its main component's BOM (the first component to
/// produce, by job number) for the multi-BOM's customer; a saved estimate opens as in the hub.
/// </summary>
public class MultiEstimateHubViewModel : EstimateHubViewModel
{
    public MultiBom MultiBom { get; }

    public MultiEstimateHubViewModel(MultiBom multiBom) : base(GetMainBom(multiBom), multiBom.CustomerId)
    {
        MultiBom = multiBom;
    }

    public MultiEstimateHubViewModel(int estimateId, EstimateEditMode estimateEditMode) : base(estimateId, estimateEditMode)
    {
    }

    private static Bom GetMainBom(MultiBom multiBom)
    {
        var bomId = multiBom.MultiBomComponents.Where(x => !x.IsDeleted)
            .OrderByDescending(x => x.ShouldProduce).ThenBy(x => x.JobNumber)
            .Select(x => x.BomId).FirstOrDefault();
        using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        IQueryable<Bom> boms = dbContext.Boms;
        foreach (var include in EstimateHelper.DefaultIncludes ?? new List<string>())
        {
            boms = boms.Include(include);
        }

        return boms.AsNoTracking().FirstOrDefault(x => x.Id == bomId);
    }
}
