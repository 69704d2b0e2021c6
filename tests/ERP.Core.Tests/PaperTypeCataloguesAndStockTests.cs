using System.Runtime.CompilerServices;
using ERP.Core.ViewModels.PaperTypeCatalogs;
using ERP.Core.ViewModels.PaperTypeHeightStock;
using ERP.Database;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// Paper grades: the grades offered for new catalogues as active in the last year, and the stock
/// per height of a quality's layers. The view model is made without its constructor, which loads
/// the screen.
/// </summary>
[Collection(nameof(Databases))]
public class PaperTypeCataloguesAndStockTests
{
    [Fact]
    public void AGradeWhoseCatalogueIsStillValidTodayIsAddedAsActiveInTheLastYear()
    {
        using var erp = NewErp();
        var paperType = erp.PaperTypes.Add(new PaperType { Code = "T120" });
        erp.PaperTypeCatalogs.Add(new PaperTypeCatalog { PaperType = paperType, EffectiveDate = DateTime.Today.AddMonths(-2), ExpirationDate = DateTime.Today.AddMonths(1) });
        erp.SaveChanges();
        var massiveAdd = (PaperTypeCatalogMassiveAddViewModel)RuntimeHelpers.GetUninitializedObject(typeof(PaperTypeCatalogMassiveAddViewModel));
        massiveAdd.DbContext = erp;

        massiveAdd.AddPaperTypeCatalogsActiveInLastYear();

        Assert.Equal(paperType.Id, Assert.Single(massiveAdd.PaperTypeCatalogModels).Entity.PaperType.Id);
    }

    [Fact]
    public async Task AQualityWhoseLinerGradeWasDeletedStillGetsItsStockPerHeight()
    {
        using var erp = NewErp();
        var liner = erp.PaperTypes.Add(new PaperType { Code = "K125", ActualGrammage = 125, IsDeleted = true });
        erp.SaveChanges();
        var quality = erp.Qualities.Add(new Quality { Code = "Q1", OuterlinerId = liner.Id });
        erp.SaveChanges();

        var items = await PaperTypeHeightStockUtils.GetPaperTypeHeightStockItems(0, quality.Id, 500, CancellationToken.None, 1000, 1200);

        Assert.Equal("K125", Assert.Single(items).PaperTypeCode);
    }
}
