/*
 * Saves quality catalogs and quotes through their models and checks what reaches the database.
 * Also checks a quote row's variable cost against its estimate and the corrugator height a
 * requirement picks. Each test opens its own fresh context, and some model calls take no context
 * at all.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Data.Entity;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// A quality catalog saved again and duplicated, a quote with a row deleted, a quote row's variable
/// costs from its estimate, and the corrugator height chosen for a requirement.
/// </summary>
[Collection(nameof(Databases))]
public class QualityCatalogsQuotesRequirementsTests
{
    /// <summary>
    /// The context is disposed on return, so callers get a detached entity and use only its Id.
    /// </summary>
    private static QualityCatalog StoredCatalog()
    {
        using var erp = NewErp();
        var catalog = new QualityCatalog { Code = "Q1", Description = "Catalog", MeasureUnitId = 1, EffectiveDate = DateTime.Today, ExpirationDate = DateTime.Today };
        Assert.Same(catalog, new QualityCatalogModel(catalog, false).Save(erp));
        return catalog;
    }

    [Fact]
    public void AStoredQualityCatalogSavedAgainFromAnotherContextIsUpdatedNotCopied()
    {
        // GetEntity is given no context, so the entity comes back untracked by the context that
        // saves it below.
        var stored = new QualityCatalogModel().GetEntity(StoredCatalog().Id);
        stored.Description = "Changed";

        using var erp = OpenErp();
        Assert.Same(stored, new QualityCatalogModel(stored, false).Save(erp));
        // Exactly one row shows that Save updated the stored row rather than inserting a copy.
        Assert.Equal("Changed", erp.QualityCatalogs.AsNoTracking().Single().Description);
    }

    [Fact]
    public void AQualityCatalogIsDuplicatedWithoutAContext()
    {
        var copy = new QualityCatalogModel().Duplicate(StoredCatalog().Id);

        // An Id of 0 marks the copy as a new, unsaved entity; the Code is carried over.
        Assert.Equal(0, copy.Id);
        Assert.Equal("Q1", copy.Code);
    }

    [Fact]
    public void AQuoteWithARowIsDeletedAsASuccessAndQueuedForThatQuote()
    {
        using var erp = NewErp();
        var quote = erp.Quotes.Add(new Quote());
        quote.QuoteRows.Add(new QuoteRow());
        erp.SaveChanges();

        Assert.True(new QuoteModel().Delete(quote.Id, erp));
        // Deleting also writes a DynaConnections row that points at the deleted quote.
        Assert.Equal(quote.Id, erp.DynaConnections.AsNoTracking().Single().TableRecordId);
    }

    [Fact]
    public void AQuoteRowsVariableCostIsItsEstimatesVariableCostsNotItsFixedOnes()
    {
        using var erp = NewErp();
        var estimate = erp.Estimates.Add(new Estimate());
        // Only the VAR costs are expected to count: VARPROD 2 plus VARAVV 1 gives 3, and the fixed
        // FIXPROD 5 is left out.
        foreach (var (code, price) in new[] { ("FIXPROD", 5m), ("VARPROD", 2m), ("VARAVV", 1m) })
            estimate.EstimateDetails.Add(new EstimateDetail { Price = price, EstimateStructureDetail = new EstimateStructureDetail { Cost = new Cost { Code = code } } });
        erp.SaveChanges();

        Assert.Equal(3m, new QuoteRowModel(new QuoteRow { EstimateId = estimate.Id }).EstimateVariableCost);
    }

    [Fact]
    public void TheCorrugatorHeightIsOneTheSheetFitsEvenWhenANarrowerOneLeavesLess()
    {
        using var erp = NewErp();
        erp.AvailableHeights.Add(new AvailableHeight { CombinationHeight = 2500 });
        // A height of 50 is narrower than the 800-wide sheet, so only 2500 can hold it.
        erp.AvailableHeights.Add(new AvailableHeight { CombinationHeight = 50 });
        erp.SaveChanges();
        var bom = new Bom { BomDetail = new BomDetail { SheetWidth = 800, SheetLength = 1200 } };
        decimal quantity = 1000m;

        Assert.Equal(2500, RequirementModel.CalculateCorrugatorQuantity(ref quantity, bom).CombinationHeight);
        // The quantity is passed by ref and rewritten: 1000 becomes 400.
        Assert.Equal(400m, quantity);
    }
}
