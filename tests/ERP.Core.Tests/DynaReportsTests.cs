using System.Runtime.CompilerServices;
using CrystalDecisions.CrystalReports.Engine;
using ERP.Core.DynaReports.ExpectedProductionReport;
using ERP.Domain.Components.Exporter;

namespace ERP.Core.Tests;

/// <summary>
/// The DynaReports viewers put the filters into the report's SQL by swapping the template's
/// command; the viewer is made without its base constructor, as in <see cref="ReportsTests"/>.
/// </summary>
public class DynaReportsTests
{
    /// <summary>Writes a template asset where the reports read it (their paths join with '\').</summary>
    private static string Asset(string relativePath, string text)
    {
        var path = DynaAssetsManager.GetClientCrystalTemplatesPath() + relativePath;
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllText(path, text);
        return path;
    }

    [Fact]
    public void AFailedCommandSwapReachesTheViewerInsteadOfLeavingTheTemplatesQuery()
    {
        var template = Asset(@"\ExpectedProductionReport\ExpectedProductionReportCrystal.rpt", "rpt");
        Asset(@"\ExpectedProductionReport\ExpectedProductionReport.sql", "SET @ProductId = NULL");
        var report = new ReportDocument();
        report.Load(template);
        // The engine no longer holds the report, so its database cannot be checked.
        report.Close();
        var viewer = (ExpectedProductionReportCrystalViewerViewModel)RuntimeHelpers.GetUninitializedObject(typeof(ExpectedProductionReportCrystalViewerViewModel));
        viewer.ProductId = 5;

        Assert.Throws<InvalidOperationException>(() => viewer.SetSqlQuery(report));
    }
}
