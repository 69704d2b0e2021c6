using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.Tests;

/// <summary>
/// A note usage's linking rule, and a deposit shown on the warehouse terminals only
/// while it handles containers, as their edit screens save them.
/// </summary>
public class SettingsAndEmployeesTests
{
    [Fact]
    public void ALinkingRuleHasANotificationTypeOnlyWhileItNotifies()
    {
        var model = new NoteUsageLinkingRuleModel(new NoteUsageLinkingRule { Id = 4 });

        model.ShouldNotify = true;
        Assert.Equal(1, model.Entity.NotificationType);

        model.ShouldNotify = false;
        Assert.Equal(0, model.Entity.NotificationType);
    }

    [Fact]
    public void ADepositIsShownOnTheTerminalsOnlyWhileItHandlesContainers()
    {
        var model = new DepositModel(new Deposit { Id = 6 });

        model.ShowOnWMS = true;
        Assert.False(model.Entity.ShowOnWMS);

        model.IsUdcHandled = true;
        model.ShowOnWMS = true;
        Assert.True(model.Entity.ShowOnWMS);
        model.IsUdcHandled = false;
        Assert.False(model.Entity.ShowOnWMS);
    }
}
