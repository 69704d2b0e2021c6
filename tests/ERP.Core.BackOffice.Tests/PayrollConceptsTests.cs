/*
 * Tests of the payroll fixed-concept and novelty Excel sheets, written and read back in memory
 * with ClosedXML. Each fixed-concept test writes a "PorContrato" sheet for one contract, reopens
 * it from the bytes Write left in the stream, and fills cells as a user would. It then saves to a
 * second stream, rewinds it and reads it with a new reader. The novelty test writes its sheet the
 * same way and reads it against a list of active contracts.
 */
using ClosedXML.Excel;
using ERP.Core.IntegrationIO;

namespace ERP.Core.BackOffice.Tests
{
    /// <summary>
    /// The payroll fixed-concepts sheets: one column group per payroll concept beside the contract
    /// columns, filled in by the user and read back as fixed concepts.
    /// </summary>
    public class PayrollConceptsTests
    {
        /// <summary>
        /// The one concept each sheet gets; the header written for it joins Codigo and Comentario
        /// with a hyphen, giving "SEG-Seguro de vida".
        /// </summary>
        private static readonly List<ConceptoNominaExcel> Conceptos = new()
        {
            new ConceptoNominaExcel { Codigo = "SEG", Nombre = "Seguro_de_vida", Comentario = "Seguro de vida", Orden = 2 },
        };

        /// <summary>
        /// Writes one row for contract 41 of company 1 into a new workbook; callers use only what
        /// Write put in the stream.
        /// </summary>
        private static XLWorkbook WriteContractSheet(MemoryStream stream)
        {
            var book = new XLWorkbook();
            var sheet = book.Worksheets.Add("PorContrato");
            // WithFixedValue: true adds the "Valor fijo" and "Cada" columns after "Seleccionado"
            // in the concept's group.
            new IOExcelPayRollFixedConcept<NovedadCFijoExcel>(stream, sheet.Name).Write(new List<NovedadCFijoExcel>
            {
                new NovedadCFijoExcel { ContratoID = 41, TerceroID = "79123456", NombreEmpleado = "Ana Perez", NominaID = "ADM", EmpresaID = 1 },
            }, Conceptos, book, sheet, WithFixedValue: true);
            return book;
        }

        [Fact]
        public async Task AFixedValueEnteredForAContractIsReadBackAsItsFixedConcept()
        {
            var written = new MemoryStream();
            WriteContractSheet(written);

            // Reopening from a copy of the bytes leaves the position of the written stream
            // irrelevant.
            using var book = new XLWorkbook(new MemoryStream(written.ToArray()));
            var sheet = book.Worksheet("PorContrato");
            // The concept's group starts at column 9, with its name in row 1, its column titles in
            // row 2 and the contract in row 3.
            Assert.Equal("SEG-Seguro de vida", sheet.Cell(1, 9).GetString());
            Assert.Equal(new[] { "Seleccionado", "Valor fijo", "Cada" }, new[] { 9, 10, 11 }.Select(c => sheet.Cell(2, c).GetString()));
            // An "X" under "Seleccionado" marks the concept as chosen for this contract.
            sheet.Cell(3, 9).Value = "X";
            sheet.Cell(3, 10).Value = 50000;
            sheet.Cell(3, 11).Value = 1;
            var filled = new MemoryStream();
            book.SaveAs(filled);
            // Rewound so the reader starts at the beginning of the saved workbook.
            filled.Position = 0;

            var reader = new IOExcelPayRollFixedConcept<NovedadCFijoExcel>(filled, "PorContrato");
            Assert.True(await reader.Read());
            // One selected concept on one contract yields exactly one imported row, carrying the
            // contract's and the company's ids from the written columns.
            var concepto = Assert.Single(reader.DataImport);
            Assert.Equal("SEG", concepto.conceptonominaID);
            Assert.Equal(41, concepto.contratoID);
            // The number 50000 typed into the cell comes back as a decimal.
            Assert.Equal(50000m, concepto.valorfijo);
            Assert.Equal(1, concepto.cada);
            Assert.Equal(1, concepto.empresaID);
        }

        [Fact]
        public async Task ASheetTheUserAddedToTheWorkbookIsSkippedAndTheConceptsAreStillRead()
        {
            var written = new MemoryStream();
            WriteContractSheet(written);
            using var book = new XLWorkbook(new MemoryStream(written.ToArray()));
            // Only the selection is marked here, so no fixed value or frequency is entered.
            book.Worksheet("PorContrato").Cell(3, 9).Value = "X";
            // A second sheet, unknown to the writer, which the reader is given no name for.
            book.Worksheets.Add("Hoja1").Cell(1, 1).Value = "Revisado";
            var filled = new MemoryStream();
            book.SaveAs(filled);
            filled.Position = 0;

            var reader = new IOExcelPayRollFixedConcept<NovedadCFijoExcel>(filled, "PorContrato");
            Assert.True(await reader.Read());
            Assert.Equal(41, Assert.Single(reader.DataImport).contratoID);
        }

        [Fact]
        public async Task ANoveltyWorkbookWithASheetTheUserAddedIsStillReadWithoutErrors()
        {
            var book = new XLWorkbook();
            var sheet = book.Worksheets.Add("NovedadesIngresos");
            // The write stream is a throwaway; the book itself is saved to a separate stream
            // below.
            new IOExcelPayRollNovelty<NovedadCFijoExcel>(new MemoryStream(), sheet.Name).Write(new List<NovedadCFijoExcel>
            {
                new NovedadCFijoExcel { PeriodoNominaID = 3, ContratoID = 41, NombreEmpleado = "Ana Perez", EmpresaID = 1 },
            }, Conceptos, book, sheet, false, false);
            // The amount for the one concept on the contract's row.
            sheet.Cell(3, 9).Value = 120000;
            book.Worksheets.Add("Hoja1");
            var filled = new MemoryStream();
            book.SaveAs(filled);
            filled.Position = 0;

            // No sheet name is given. The reader gets contract 41 as active, the contract the
            // written row refers to.
            var reader = new IOExcelPayRollNovelty<NovedadCFijoExcel>(filled, null) { ContratosVigentesDTO = new() { new() { id = 41, HorasTurnoLaboral = 8 } } };
            // Read returns whether the import is valid together with the errors it found.
            var (valid, errors) = await reader.Read();
            Assert.Empty(errors);
            Assert.True(valid);
            Assert.Equal(120000m, Assert.Single(reader.DataImport).valor);
        }

        [Fact]
        public async Task AFixedValueThatIsNotANumberStopsTheImportNamingTheConcept()
        {
            var written = new MemoryStream();
            WriteContractSheet(written);
            using var book = new XLWorkbook(new MemoryStream(written.ToArray()));
            var sheet = book.Worksheet("PorContrato");
            sheet.Cell(3, 9).Value = "X";
            // Text where the fixed value must be a number.
            sheet.Cell(3, 10).Value = "cincuenta mil";
            var filled = new MemoryStream();
            book.SaveAs(filled);
            filled.Position = 0;

            var failure = await Assert.ThrowsAsync<ApplicationException>(() => new IOExcelPayRollFixedConcept<NovedadCFijoExcel>(filled, "PorContrato").Read());
            // The cause is wrapped: the inner message names both the column and the concept code.
            Assert.Contains("Valor fijo", failure.InnerException.Message);
            Assert.Contains("concepto:SEG", failure.InnerException.Message);
        }
    }
}
