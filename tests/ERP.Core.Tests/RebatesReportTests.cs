using System.Runtime.CompilerServices;
using ERP.Core.ViewModels;
using ERP.Database;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// The rebates report splits a recurring rebate into its periods up to today; a rebate that
/// begins after today keeps its own row. The report is made without its base constructor.
/// </summary>
[Collection(nameof(Databases))]
public class RebatesReportTests
{
    [Theory]
    [InlineData(RebateRecurringEffectivenessEnum.Weekly, 0, 10)]
    [InlineData(RebateRecurringEffectivenessEnum.Monthly, 2, 0)]
    [InlineData(RebateRecurringEffectivenessEnum.Yearly, 12, 0)]
    public async Task ARecurringRebateThatBeginsAfterTodayKeepsItsOwnDates(RebateRecurringEffectivenessEnum recurrence, int monthsAhead, int daysAhead)
    {
        var effectiveDate = DateTime.Today.AddMonths(monthsAhead).AddDays(daysAhead);
        using (var erp = NewErp())
        {
            erp.Rebates.Add(new Rebate { EffectiveDate = effectiveDate, ExpirationDate = effectiveDate.AddYears(1), RebateRecurringEffectivenessType = recurrence });
            erp.SaveChanges();
        }
        var report = (RebatesReportViewModel)RuntimeHelpers.GetUninitializedObject(typeof(RebatesReportViewModel));

        var rebate = Assert.Single(await report.GetQueryResults(CancellationToken.None));

        Assert.Equal((effectiveDate, effectiveDate.AddYears(1)), (rebate.EffectiveDate, rebate.ExpirationDate));
    }
}
