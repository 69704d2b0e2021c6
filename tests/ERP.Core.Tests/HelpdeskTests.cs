/*
 * Drives a check-list row model built with a change callback, here List.Add, and checks that
 * turning IsChecked or IsFailed on clears the other.
 */
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.Tests;

/// <summary>
/// The rules of an intervention's check-list rows.
/// </summary>
public class HelpdeskTests
{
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

        // Turning IsFailed off leaves the count at 2, so that change does not invoke the callback.
        model.IsFailed = false;
        Assert.Equal(2, changed.Count);
    }
}
