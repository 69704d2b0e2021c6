/*
 * Round-trips the chart of accounts and the customer-salesperson pairs through Excel on the
 * PostgreSql database. Each test seeds rows, exports them with the service, edits the saved
 * workbook with ClosedXML, imports it back and checks the stored rows. Every step opens its own
 * unit of work, so the final read sees what the import saved rather than entities still tracked in
 * memory. Workbooks go to uniquely named temporary files that are deleted in finally, even when an
 * assertion fails.
 */
using ClosedXML.Excel;
using ERP.Core.ExportImportDataV2;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;

namespace ERP.Core.BackOffice.Tests
{
    /// <summary>
    /// Chart of accounts and customer-salesperson sheets (ExportImportDataV2) going out to Excel
    /// and coming back.
    /// </summary>
    [Collection("PostgreSql")]
    public class AccountsAndSalespeopleExcelTests
    {
        private readonly PostgreSqlDatabase _db;

        public AccountsAndSalespeopleExcelTests(PostgreSqlDatabase db)
        {
            _db = db;
        }

        /// <summary>
        /// Opens the saved workbook, lets the caller change one named sheet and saves in place. The
        /// name must match the sheet the export writes.
        /// </summary>
        private static void EditSheet(string path, string sheetName, Action<IXLWorksheet> edit)
        {
            using var book = new XLWorkbook(path);
            edit(book.Worksheet(sheetName));
            book.Save();
        }

        [Fact]
        public async Task AnAccountsFileHoldingOnlyStoredAccountsSavesTheirNewNames()
        {
            using (var uow = _db.CreateUnitOfWork())
            {
                // Both accounts are stored before the export, so every row in the file is a stored
                // account and the import only has names to update.
                uow.CuentaRepo.Add(new cuenta { codigo = "9", nombre = "Cuentas de orden", nat = "D" });
                uow.CuentaRepo.Add(new cuenta { codigo = "91", codigopadre = "9", nombre = "Deudoras", nat = "D" });
                uow.Save();
            }
            var path = Path.Combine(Path.GetTempPath(), $"cuentas-{Guid.NewGuid():N}.xlsx");
            try
            {
                using (var uow = _db.CreateUnitOfWork())
                    await new CuentaIOExcelService(uow).Export(path);

                EditSheet(path, "cuentas", sheet =>
                {
                    // Column 1 holds the account code and column 2 its name.
                    var deudoras = sheet.RowsUsed().Single(r => r.Cell(1).GetString() == "91");
                    deudoras.Cell(2).Value = "Deudoras contingentes";
                });

                using (var uow = _db.CreateUnitOfWork())
                {
                    // Import returns the problems it found plus a second value, unused here.
                    var (problems, _) = await new CuentaIOExcelService(uow).Import(path, CancellationToken.None);
                    Assert.Empty(problems);
                }

                using (var uow = _db.CreateUnitOfWork())
                    Assert.Equal("Deudoras contingentes", (await uow.CuentaRepo.GetQuery().SingleAsync(c => c.codigo == "91")).nombre);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public async Task ACustomerSalespersonPairRepeatedInTheFileIsAddedOnce()
        {
            // The cells use the "id - name" form that the import reads back to find both parties.
            const string cliente = "800900001 - Almacen Central", vendedor = "800900002 - Luis Gomez";
            using (var uow = _db.CreateUnitOfWork())
            {
                uow.TerceroRepo.Add(new tercero { id = "800900001", claseter = "N", nombre = "Almacen Central", tipoctabanco = "A", escliente = true });
                uow.TerceroRepo.Add(new tercero { id = "800900002", claseter = "N", nombre = "Luis Gomez", tipoctabanco = "A", esvendedor = true });
                uow.Save();
                // nombrecompleto is computed by the database from the name parts.
                uow.DC.Database.ExecuteSqlRaw("UPDATE dbo.tercero SET nombrecompleto = nombre WHERE id IN ('800900001', '800900002')");
            }
            var path = Path.Combine(Path.GetTempPath(), $"asesores-{Guid.NewGuid():N}.xlsx");
            try
            {
                using (var uow = _db.CreateUnitOfWork())
                    await new TerVendIOExcelService(uow).Export(path);

                EditSheet(path, "Asesores", sheet =>
                {
                    // Every exported row is cleared, so only the two rows written below are read.
                    sheet.Rows(2, sheet.LastRowUsed().RowNumber()).Clear(XLClearOptions.Contents);
                    sheet.Cell(2, 1).Value = cliente;
                    sheet.Cell(2, 2).Value = vendedor;
                    // The same pair appears in rows 2 and 3 with different values in column 3. The
                    // import adds it once and reports the repeat as its single problem, so added
                    // is 1.
                    sheet.Cell(2, 3).Value = true;
                    sheet.Cell(3, 1).Value = cliente;
                    sheet.Cell(3, 2).Value = vendedor;
                    sheet.Cell(3, 3).Value = false;
                });

                using (var uow = _db.CreateUnitOfWork())
                {
                    var (problems, added) = await new TerVendIOExcelService(uow).Import(path, CancellationToken.None);
                    Assert.Equal(1, added);
                    Assert.Single(problems);
                }

                // Exactly one stored pair confirms that the repeated row was not saved.
                using (var uow = _db.CreateUnitOfWork())
                    Assert.Equal(1, await uow.TerVendRepo.GetQuery().CountAsync(t => t.clienteID == "800900001" && t.vendedorID == "800900002"));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
