using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.Tests;

/// <summary>
/// A8: the rules of an intervention's form and of its check-list rows.
/// </summary>
public class HelpdeskTests
{
    [Fact]
    public void AnInterventionsTimePartsResetOutOfRangeValuesAndWriteThroughToTheEntity()
    {
        var model = new InterventionModel(new Intervention { Id = 7, RealTime = new TimeSpan(2, 30, 0) });

        Assert.Equal(2, model.RealTimeHoursPart);

        model.RealTimeHoursPart = 25;
        Assert.Equal(new TimeSpan(0, 30, 0), model.Entity.RealTime);

        model.RealTimeHoursPart = 4;
        model.RealTimeMinutesPart = 75;
        Assert.Equal(new TimeSpan(4, 0, 0), model.Entity.RealTime);
    }

    [Fact]
    public void AnInterventionsDayAndTimeOfDayAreSetApart()
    {
        var model = new InterventionModel(new Intervention { Id = 7, Date = new DateTime(2024, 3, 5, 14, 20, 10) });

        model.DateDatePart = new DateTime(2024, 4, 1);
        Assert.Equal(new DateTime(2024, 4, 1, 14, 20, 10), model.Entity.Date);

        model.DateTimePart = new DateTime(1999, 1, 1, 8, 5, 0);
        Assert.Equal(new DateTime(2024, 4, 1, 8, 5, 0), model.Entity.Date);
    }

    [Fact]
    public void ACheckListRowIsCheckedOrFailedNeverBoth()
    {
        var changed = new List<InterventionCheckListRow>();
        var model = new InterventionCheckListRowModel(new InterventionCheckListRow { Id = 2, IsFailed = true }, changed.Add);

        model.IsChecked = true;
        Assert.False(model.IsFailed);
        Assert.Single(changed);

        model.IsFailed = true;
        Assert.False(model.Entity.IsChecked);
        Assert.Equal(2, changed.Count);

        model.IsFailed = false;
        Assert.Equal(2, changed.Count);
    }
}
