using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Tests;

/// <summary>
/// A5 and A26: a note usage's linking rule and an employee's department assignment as their edit
/// screens save them.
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

    private class RefusingValidator : AbstractValidator<BaseModel<EmployeeDepartment, IGenericTable<ITableField>>>
    {
        public RefusingValidator() => RuleFor(x => x.Entity.DatabaseId).GreaterThan(0);
    }

    [Fact]
    public void AnEmployeeDepartmentPassesItsOwnRulesButAValidatorSetBeforehandIsKept()
    {
        Assert.True(new EmployeeDepartmentModel(new EmployeeDepartment { Id = 3 }).Validate());

        var model = new EmployeeDepartmentModel(new EmployeeDepartment { Id = 3 }) { Validator = new RefusingValidator() };
        Assert.False(model.Validate());
    }
}
