/*
 * Builds a two-sheet payroll payment workbook in memory with ExcelFileManager and checks it with
 * ClosedXML, first as written and then as read back. WriteBbvaFile is the shared path: BeginWrite,
 * then Write for the beneficiaries sheet, then EndWrite with the payments sheet, after which the
 * stream's bytes are the finished workbook. One test finds columns by their header text and checks
 * a header note and two data cells. The other test reads the beneficiaries sheet back and collects
 * row problems into a dictionary.
 */
using ClosedXML.Excel;
using Fennetix.Common.DataIO.Excel;

namespace ERP.Core.BackOffice.Tests
{
    /// <summary>
    /// The BBVA payroll payment file: a beneficiaries sheet and a payments sheet in one workbook,
    /// written as the payroll export writes them.
    /// </summary>
    public class PayrollFlatFileTests
    {
        /// <summary>
        /// Takes one beneficiary per call, and the single payment row reuses its TerceroID, so both
        /// sheets describe the same third party.
        /// </summary>
        private static byte[] WriteBbvaFile(FlatFileBBVAExcel beneficiario)
        {
            var stream = new MemoryStream();
            var file = new ExcelFileManager(stream, null, 1);
            file.BeginWrite();
            file.Write(new List<FlatFileBBVAExcel> { beneficiario }, "Beneficiarios");
            // The payments sheet is handed to EndWrite after the beneficiaries Write, and the
            // bytes are only taken once EndWrite has run.
            file.EndWrite(new List<FlatFileOrderPaymentBBVAExcel>
            {
                new FlatFileOrderPaymentBBVAExcel { TerceroID = beneficiario.TerceroID, Claseid = "01", FormaPago = 1, Año = "2024", Mes = "03", Dia = "31", Importe = 1250000.50m, Concepto1 = "Nomina marzo" },
            }, "Pagos");
            // MemoryStream.ToArray copies the whole buffer whatever the stream's position is, so
            // the stream needs no rewind.
            return stream.ToArray();
        }

        [Fact]
        public void TheBeneficiariesSheetCarriesTheBanksNotesAndThePaymentsSheetTheAmount()
        {
            var bytes = WriteBbvaFile(new FlatFileBBVAExcel { Seleccion = "OK", TerceroID = "79123456", Claseid = "01", Nomter = "Ana Perez", FormaPago = 1, CodigoBanco = "0013", TipoCuentaBancaria = "02", NumeroCuenta = "001234567", email = "ana@example.com" });

            using var book = new XLWorkbook(new MemoryStream(bytes));
            var beneficiarios = book.Worksheet("Beneficiarios");
            // Single fails if the header is missing or appears twice in row 1, so a renamed header
            // breaks the test instead of reading the wrong column.
            var seleccion = beneficiarios.Row(1).CellsUsed().Single(c => c.GetString() == "Selección");
            Assert.True(seleccion.HasComment);
            Assert.StartsWith("OK= Beneficiario seleccionado", seleccion.GetComment().Text);
            // Row 2 is the first data row under the header row.
            Assert.Equal("001234567", beneficiarios.Cell(2, beneficiarios.Row(1).CellsUsed().Single(c => c.GetString() == "No Cuenta").Address.ColumnNumber).GetString());
            var pagos = book.Worksheet("Pagos");
            Assert.Equal(1250000.50m, pagos.Cell(2, pagos.Row(1).CellsUsed().Single(c => c.GetString() == "Importe").Address.ColumnNumber).GetValue<decimal>());
        }

        [Fact]
        public async Task ABeneficiaryLeftWithoutSelectionIsReportedWhenTheFileIsReadBack()
        {
            // Only Seleccion is left empty; the other text fields hold "-" so that they add no
            // problems of their own.
            var bytes = WriteBbvaFile(new FlatFileBBVAExcel { Seleccion = null, TerceroID = "79123456", Claseid = "01", FormaPago = 3, CodigoBanco = "-", TipoCuentaBancaria = "-", NumeroCuenta = "-", email = "-" });

            var problems = new Dictionary<string, string>();
            // The row that fails validation is left out of the result and recorded in problems, so
            // the list is empty and the dictionary has exactly one message.
            var read = await new ExcelFileManager(new MemoryStream(bytes), "Beneficiarios", 1).Read<FlatFileBBVAExcel>(problems);
            Assert.Empty(read);
            Assert.Equal("El campo 'Selección' no puede estar vacío.", Assert.Single(problems).Value);
        }
    }
}
