using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.Tests;

/// <summary>
/// A5: a garbage collection's add form starts a planned collection of today, its number drawn at
/// the save; the forms set its effective date and time in two pickers.
/// </summary>
public class GarbageCollectionTests
{
    [Fact]
    public void ANewCollectionIsPlannedForTodayWithItsNumberToDraw()
    {
        var model = new GarbageCollectionModel(new GarbageCollection());

        Assert.Equal("#######", model.Entity.DocumentNumber);
        Assert.Equal(DateTime.Today, model.Entity.EffectiveDate);
        Assert.Equal((int)GarbageCollectionStatus.Planned, model.Entity.Status);
    }

    [Fact]
    public void TheDatePickerKeepsTheTimeAndTheTimePickerKeepsTheDate()
    {
        var model = new GarbageCollectionModel(new GarbageCollection());
        model.Entity.EffectiveDate = new DateTime(2024, 3, 10, 14, 30, 15, 500);

        model.EffectiveDateDatePart = new DateTime(2024, 5, 2);
        Assert.Equal(new DateTime(2024, 5, 2, 14, 30, 15), model.Entity.EffectiveDate);

        model.EffectiveDateTimePart = new DateTime(2000, 1, 1, 7, 5, 9);
        Assert.Equal(new DateTime(2024, 5, 2, 7, 5, 9), model.Entity.EffectiveDate);
    }
}
