using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// A similar requirement, and the main requirement it is compared against, of a locked order
/// that has no delivery show no first delivery date, not the default minimum date.
/// </summary>
[Collection(nameof(Databases))]
public class SimilarRequirementsTests
{
    private static Requirement LockedOrderRequirement()
    {
        DatabaseContextManager.ConnectionStringsManager.SelectedDatabase = NewCompanyDatabase();
        return new Requirement { ProductionOrderRow = new ProductionOrderRow { ProductionOrderId = 1, Order = new Order { IsLocked = true } } };
    }

    [Fact]
    public void ASimilarRequirementOfALockedOrderWithoutDeliveriesShowsNoFirstDeliveryDate()
    {
        var item = new SimilarRequirementItem { Requirement = LockedOrderRequirement() };

        Assert.Null(item.FirstDeliveryDate);
    }

    [Fact]
    public void TheMainRequirementOfALockedOrderWithoutDeliveriesShowsNoFirstDeliveryDate()
    {
        var item = new SimilarRequirementMainItem { Requirement = LockedOrderRequirement() };

        Assert.Null(item.FirstDeliveryDate);
    }
}
