using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.Tests;

/// <summary>
/// A note usage's linking rule as its edit screen saves it.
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
}
