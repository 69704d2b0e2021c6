using System.Runtime.CompilerServices;
using ERP.Core.IntegrationIO;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Logs;

namespace ERP.Core.Tests;

/// <summary>
/// The master data import and export's manager for an entity it does not handle, the inventory's
/// scanned codes of a file ending with a newline, and the audit screens' JSON text. The screens
/// are made without their constructors, which start a WPF timer or need a unit of work.
/// </summary>
public class ImportScanAndAuditTextTests
{
    private static T Screen<T>() => (T)RuntimeHelpers.GetUninitializedObject(typeof(T));

    private class RecordingManager : EntityDataIntegration
    {
        public int Runs;

        private RecordingManager() : base(null, null) { }

        public static RecordingManager New()
        {
            var manager = Screen<RecordingManager>();
            manager.ErrorValidations = new();
            manager.MessageValidations = new();
            return manager;
        }

        public override Task Import(Stream excelFileOpened)
        {
            Runs++;
            return Task.CompletedTask;
        }

        public override Task Export(Stream excelFileCreate, bool AsTemplate = false)
        {
            Runs++;
            return Task.CompletedTask;
        }
    }

    [Fact]
    public async Task AnEntityTheMasterDataScreenDoesNotHandleIsNeitherImportedNorExportedByTheEarlierManager()
    {
        var path = Path.GetTempFileName();
        try
        {
            var screen = Screen<ImportExportMasterDataMainViewModel>();
            screen.Log = new();
            screen.PathFileName = path;
            screen.EntityImportExportSelected = EntityImportExport.Price;

            var earlier = RecordingManager.New();
            screen.EntityDataIntegration = earlier;
            await screen.ExecuteImport();
            screen.EntityDataIntegration = earlier;
            await screen.ExecuteExport();

            Assert.Equal(0, earlier.Runs);
            Assert.Null(screen.EntityDataIntegration);
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void AScanFileEndingWithANewlineGivesNoEmptyCode()
    {
        var screen = Screen<InventoryAddViewModel>();
        screen.FileContent = "A\r\nB\r\nA\r\n";

        Assert.Equal(new[] { "A", "B" }, screen.ScannedSsccs);
    }

    [Fact]
    public void TheAuditScreensKeepTheQuotesOfTheJson()
    {
        const string json = "{ \"Name\" : \"a, b\", \"Code\" : \"\" }";

        var viewer = Screen<AuditViewerViewModel>().formattingJson(json);
        var manager = Screen<AuditManagerViewModel>().formattingJson(json);

        Assert.Equal("{\n\t\"Name\" : \"a, b\",\n\t\"Code\" : \"\"}", viewer);
        Assert.Equal(viewer, manager);
    }
}
