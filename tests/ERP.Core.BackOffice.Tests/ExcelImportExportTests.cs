/*
 * Round-trips master data through Excel against the shared database fixture: each test exports to
 * a temp .xlsx, may edit the sheet with ClosedXML, imports it back, then checks the rows or the
 * file. Each step gets its own unit of work, so the checks read what import committed, not what
 * one context tracks. Rows other tests leave behind also reach the exports, hence the unique code
 * prefixes and the "at least" counts. The last two tests open the file exclusively after import to
 * prove the import released it.
 */
using ClosedXML.Excel;
using ERP.Core.ExportImportDataV2;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;

namespace ERP.Core.BackOffice.Tests
{
    /// <summary>
    /// Master-data import and export through Excel (ExportImportDataV2) on the stand-in database.
    /// </summary>
    [Collection("PostgreSql")]
    public class ExcelImportExportTests
    {
        /// <summary>
        /// Handed in by the "PostgreSql" collection, so rows written here outlive this test.
        /// </summary>
        private readonly PostgreSqlDatabase _db;

        public ExcelImportExportTests(PostgreSqlDatabase db)
        {
            _db = db;
        }

        /// <summary>
        /// The using disposes the workbook right after saving, so the file is free again before
        /// Import opens it; ClosedXML's Worksheet(name) throws if the export named its sheet
        /// otherwise than "grupos".
        /// </summary>
        private static void EditGroupsSheet(string path, Action<IXLWorksheet> edit)
        {
            using var book = new XLWorkbook(path);
            edit(book.Worksheet("grupos"));
            book.Save();
        }

        [Fact]
        public async Task GroupsGoOutToExcelAndComeBackUpdatedByCode()
        {
            using (var uow = _db.CreateUnitOfWork())
            {
                // XG2 points at XG1 through grupopadre, so the export must carry the parent code
                // in its third column.
                uow.GrupoRepo.Add(new grupo { codigo = "XG1", nombre = "Bebidas" });
                uow.GrupoRepo.Add(new grupo { codigo = "XG2", nombre = "Gaseosas", grupopadre = "XG1" });
                uow.Save();
            }
            // A Guid in the name keeps parallel or repeated runs from sharing a file.
            var path = Path.Combine(Path.GetTempPath(), $"grupos-{Guid.NewGuid():N}.xlsx");
            try
            {
                // The count Export returns must cover at least the two seeded groups; other groups
                // in the shared database may raise it.
                using (var uow = _db.CreateUnitOfWork())
                    Assert.True(await new GrupoIOExcelService(uow).Export(path) >= 2);

                EditGroupsSheet(path, sheet =>
                {
                    // The header order fixes the columns the edits below use: 1 code, 2 name, 3
                    // parent.
                    Assert.Equal(new[] { "Codigo", "Nombre", "Grupo padre" }, sheet.Row(1).CellsUsed().Select(c => c.GetString()));
                    var gaseosas = sheet.RowsUsed().Single(r => r.Cell(1).GetString() == "XG2");
                    Assert.Equal("XG1", gaseosas.Cell(3).GetString());
                    gaseosas.Cell(2).Value = "Refrescos";
                    // Appends one row below the last used one: XG3 "Aguas" under XG1.
                    var next = sheet.LastRowUsed().RowNumber() + 1;
                    sheet.Cell(next, 1).Value = "XG3";
                    sheet.Cell(next, 2).Value = "Aguas";
                    sheet.Cell(next, 3).Value = "XG1";
                });

                using (var uow = _db.CreateUnitOfWork())
                {
                    var (problems, saved) = await new GrupoIOExcelService(uow).Import(path, CancellationToken.None);
                    Assert.Empty(problems);
                    // At least the renamed XG2 and the new XG3 must be saved; unchanged rows may
                    // count too.
                    Assert.True(saved >= 2);
                }

                using (var uow = _db.CreateUnitOfWork())
                {
                    // Sorted by code the list is XG1, XG2, XG3, so index 2 is the added group and
                    // the names show XG1 untouched, XG2 renamed in place and XG3 inserted.
                    var grupos = await uow.GrupoRepo.GetQuery(g => g.codigo.StartsWith("XG")).OrderBy(g => g.codigo).ToListAsync();
                    Assert.Equal(new[] { "Bebidas", "Refrescos", "Aguas" }, grupos.Select(g => g.nombre));
                    Assert.Equal("XG1", grupos[2].grupopadre);
                    // The sheet has no company column, so this proves the import stamps each row
                    // with the fixture's company.
                    Assert.All(grupos, g => Assert.Equal(PostgreSqlDatabase.EmpresaID, g.empresaID));
                }
            }
            finally
            {
                // Runs even when an assertion fails, so no temp workbook is left behind.
                File.Delete(path);
            }
        }

        [Fact]
        public async Task ARowWithoutItsRequiredNameStopsTheWholeImport()
        {
            var path = Path.Combine(Path.GetTempPath(), $"grupos-{Guid.NewGuid():N}.xlsx");
            try
            {
                using (var uow = _db.CreateUnitOfWork())
                    await new GrupoIOExcelService(uow).Export(path);
                EditGroupsSheet(path, sheet =>
                {
                    // YG1 is complete but YG2 has a code and no name; the check below shows the
                    // valid YG1 is not saved either.
                    var next = sheet.LastRowUsed().RowNumber() + 1;
                    sheet.Cell(next, 1).Value = "YG1";
                    sheet.Cell(next, 2).Value = "Lacteos";
                    sheet.Cell(next + 1, 1).Value = "YG2";
                });

                using (var uow = _db.CreateUnitOfWork())
                {
                    var (problems, saved) = await new GrupoIOExcelService(uow).Import(path, CancellationToken.None);
                    // The import collects its problems in a keyed collection and returns them
                    // instead of throwing.
                    Assert.Contains(problems.Values, p => p.Contains("'Nombre' no puede estar vacío"));
                    Assert.Equal(0, saved);
                }
                using (var uow = _db.CreateUnitOfWork())
                    Assert.False(await uow.GrupoRepo.GetQuery(g => g.codigo.StartsWith("YG")).AnyAsync());
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public async Task ACustomerImportLeavesItsFileFree()
        {
            using (var uow = _db.CreateUnitOfWork())
            {
                // The cliente shares the tercero's id, so the customer export has at least one
                // full row to write and read back.
                uow.TerceroRepo.Add(new tercero { id = "800300400", claseter = "N", nombre = "Tienda Norte", tipoctabanco = "A", escliente = true });
                uow.clienteRepo.Add(new cliente { id = "800300400", plazo = 30, califica = "A" });
                uow.Save();
            }
            var path = Path.Combine(Path.GetTempPath(), $"clientes-{Guid.NewGuid():N}.xlsx");
            try
            {
                using (var uow = _db.CreateUnitOfWork())
                {
                    await new ClienteIOExcelService(uow).Export(path);
                    var (problems, _) = await new ClienteIOExcelService(uow).Import(path, CancellationToken.None);
                    Assert.Empty(problems);
                }
                // The file can be had alone again, as for a second import.
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public async Task ANeighbourhoodImportLeavesItsFileFree()
        {
            var path = Path.Combine(Path.GetTempPath(), $"barrios-{Guid.NewGuid():N}.xlsx");
            try
            {
                using (var uow = _db.CreateUnitOfWork())
                {
                    await new BarrioIOExcelService(uow).Export(path);
                    // The import's result is ignored: only whether the file handle is released
                    // matters here.
                    await new BarrioIOExcelService(uow).Import(path, CancellationToken.None);
                }
                // The file can be had alone again, as for a second import.
                Assert.Null(Record.Exception(() => new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose()));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
