/*
 * Checks how the Crystal report viewers build their SQL command. Asset writes a template and a
 * command file under the client templates path, and the command's "SET @X = NULL" lines are then
 * rewritten with the viewer's filter values. Viewer creates each viewer model without running any
 * constructor and sets only the filter properties the test needs.
 */
using System.Runtime.CompilerServices;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportAppServer.DataDefModel;
using ERP.Core.DynaReports.PaperPrevisionsProductsDynaReport;
using ERP.Core.SolmelioReports.AgingReport;
using ERP.Domain.Components.Exporter;

namespace ERP.Core.Tests;

/// <summary>
/// A Crystal report loads its template and runs its command with the filter's values in
/// place of the command file's "SET @X = NULL" lines. The viewers' view models start a WPF timer
/// and culture hook in their base constructor, so they are made here without it, with the filter
/// set as their constructors set it.
/// </summary>
public class ReportsTests
{
    private static T Viewer<T>(Action<T> filter)
    {
        // GetUninitializedObject runs no constructor and no field initializer, so every member the
        // lambda does not set keeps its default.
        var viewer = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
        filter(viewer);
        return viewer;
    }

    /// <summary>Writes a template asset where the reports read it (their paths join with '\').</summary>
    private static string Asset(string relativePath, string text)
    {
        var path = DynaAssetsManager.GetClientCrystalTemplatesPath() + relativePath;
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllText(path, text);
        return path;
    }

    [Fact]
    public void AnAgingReportRunsItsTemplatesCommandWithTheFilter()
    {
        // The template content is a placeholder; the command the report ends up with comes from
        // the .sql file in the same folder.
        var template = Asset(@"\AgingReport\AgingReportCrystal.rpt", "rpt");
        Asset(@"\AgingReport\AgingReport.sql",
            "SET @DaysInStock = 20\nSET @ProductId = NULL\nSET @SupplierId = NULL\nSELECT 1");
        var report = new ReportDocument();
        report.Load(template);

        Viewer<AgingReportCrystalViewerViewModel>(x => { x.TemplatePath = template; x.DaysInStock = 90; x.SupplierId = 5; })
            .SetSqlQuery(report);

        var command = (CommandTable)report.ReportClientDocument.DatabaseController.Database.Tables[0];
        // A value that is set replaces its line's value, even a non-null default like 20, while
        // the unset ProductId keeps NULL.
        Assert.Equal("SET @DaysInStock = 90\nSET @ProductId = NULL\nSET @SupplierId = 5\nSELECT 1", command.CommandText);
    }

    [Fact]
    public void AnAgingTemplateRunsTheCommandOfItsKind()
    {
        foreach (var file in new[] { "AgingValueReport", "ProductionOrderRowAgingReport" })
            Asset($@"\AgingReport\{file}.sql", file + ": SET @DaysInStock = 20; SET @SupplierId = NULL");

        // The template's name decides which .sql file is read. The path here is a bare file name
        // with no .rpt written, since GetCommandText only needs the command file.
        foreach (var (template, file) in new[] { ("AgingValueReportCrystal.rpt", "AgingValueReport"), ("AgingValueGroupedByOrderCrystal.rpt", "ProductionOrderRowAgingReport") })
        {
            var viewer = Viewer<AgingReportCrystalViewerViewModel>(x => { x.TemplatePath = template; x.DaysInStock = 90; x.SupplierId = 3; });

            Assert.Equal(file + ": SET @DaysInStock = 90; SET @SupplierId = 3", viewer.GetCommandText());
        }
    }

    [Fact]
    public void PaperPrevisionsConsumeOverTheLastMonthUnlessGivenAndLeaveUngivenOrderDatesOpen()
    {
        const string command = "SET @ConsumedFrom = NULL; SET @ConsumedUntil = NULL; SET @OrderedFrom = NULL; SET @OrderedUntil = NULL";
        Asset(@"\PaperPrevisionsProductsDynaReport\PaperPrevisionsProductsDynaReport.sql", command);
        Asset(@"\PaperPrevisionsProductsDynaReport\PaperPrevisionsProductsByPaperTypeDynaReport.sql", "by paper type: " + command);
        // Dates are written as SQL Server CONVERT with style 105, dd-mm-yyyy.
        static string Date(DateTime date) => "CONVERT(datetime, '" + date.ToString("dd-MM-yyyy") + "', 105)";

        var unset = Viewer<PaperPrevisionsProductsDynaReportCrystalViewerViewModel>(x => x.TemplatePath = "PaperPrevisionsProductsDynaReportCrystal.rpt");
        var given = Viewer<PaperPrevisionsProductsDynaReportCrystalViewerViewModel>(x =>
        {
            x.TemplatePath = "PaperPrevisionsProductsByPaperTypeDynaReportCrystal.rpt";
            x.ConsumptionsFromDate = new DateTime(2024, 1, 5);
            x.ConsumptionsUntilDate = new DateTime(2024, 2, 5);
            x.PurchaseOrdersUntilDate = new DateTime(2024, 3, 1);
        });

        // With no consumption dates the window runs from a month before today to today, and unset
        // order dates stay NULL.
        Assert.Equal($"SET @ConsumedFrom = {Date(DateTime.Today.AddMonths(-1))}; SET @ConsumedUntil = {Date(DateTime.Today)}; SET @OrderedFrom = NULL; SET @OrderedUntil = NULL", unset.GetCommandText());
        // The by-paper-type template reads its own command file. Only the given order date, the
        // upper one, is filled in.
        Assert.Equal($"by paper type: SET @ConsumedFrom = {Date(new DateTime(2024, 1, 5))}; SET @ConsumedUntil = {Date(new DateTime(2024, 2, 5))}; SET @OrderedFrom = NULL; SET @OrderedUntil = {Date(new DateTime(2024, 3, 1))}", given.GetCommandText());
    }
}
