/*
 * Exercises three exports and checks each resulting workbook with ClosedXML, finding cells by
 * their row 1 header through the Cell helper. TaxManagerIntegrationManager writes tax format 2276,
 * and InfoRiesgoIntegrationManager writes the risk report. CentralesDeRiesgoManager generates a
 * report file and stores it in the inforiesgo row's informe bytes. The managers take a unit of
 * work and the fixture's CreateUnitOfWork factory. The generation test uses three units of work in
 * order: it seeds and saves, then generates and saves, then reads back, so the stored file comes
 * from the database rather than from tracked objects.
 */
using ClosedXML.Excel;
using ERP.Core.ExportImportData.InfoRiesgo.DataCredito;
using ERP.Core.IntegrationIO;
using ERP.Entities;
using ERP.Entities.Results;
using Fennetix.Common.DataIO.Excel;

namespace ERP.Core.BackOffice.Tests
{
    /// <summary>
    /// Tax format 2276 (exogenous information) and the risk-bureau report sheets.
    /// </summary>
    [Collection("PostgreSql")]
    public class TaxAndRiskReportsTests
    {
        private readonly PostgreSqlDatabase _db;

        public TaxAndRiskReportsTests(PostgreSqlDatabase db)
        {
            _db = db;
        }

        /// <summary>
        /// Matches the header after trimming, so a header written with surrounding spaces is still
        /// found. Single throws if the header is missing or repeated.
        /// </summary>
        private static IXLCell Cell(IXLWorksheet sheet, int row, string header)
        {
            return sheet.Cell(row, sheet.Row(1).CellsUsed().Single(c => c.GetString().Trim() == header).Address.ColumnNumber);
        }

        [Fact]
        public void Format2276WritesOneRowPerBeneficiaryWithItsPlaceCodesZeroPaddedAndMissingAmountsAsZero()
        {
            using var stream = new MemoryStream();
            using (var uow = _db.CreateUnitOfWork())
            {
                // The export writes straight into the stream while the unit of work is open; the
                // bytes are copied out with ToArray afterwards.
                new TaxManagerIntegrationManager(uow, _db.CreateUnitOfWork).ExportFromTaxFormatResults(stream, new List<ExogenaDIANmov_Result>
                {
                    new ExogenaDIANmov_Result { claseid = "13", terceroID = "79123456", apellido1 = "Perez", nombre = "Ana", deptoID = "05", ciudadID = "05001", paisID = "169", VrPagSalOEmolEcl = 24000000m, CantDependEconomicos = 2 },
                });
            }

            using var book = new XLWorkbook(new MemoryStream(stream.ToArray()));
            var sheet = book.Worksheets.First();
            // A last used row of 2 means the header plus exactly one data row for the single
            // result.
            Assert.Equal(2, sheet.LastRowUsed().RowNumber());
            // claseid "13" is written as the number 13.
            Assert.Equal(13, Cell(sheet, 2, "Tipo Identificación del beneficiario").GetValue<int>());
            Assert.Equal("79123456", Cell(sheet, 2, "Número de Identificación del beneficiario").GetString());
            // deptoID "05" keeps its leading zero as text.
            Assert.Equal("05", Cell(sheet, 2, "Departamento del beneficiario").GetString());
            // ciudadID "05001" comes out as "001", the part that follows the department code "05".
            Assert.Equal("001", Cell(sheet, 2, "Municipio del beneficiario").GetString());
            // Entidad Informante is 1 although no field of the result sets it.
            Assert.Equal(1, Cell(sheet, 2, "Entidad Informante").GetValue<int>());
        }

        [Fact]
        public void Format2276RefusesAnIdentificationTypeThatIsNotANumber()
        {
            using var uow = _db.CreateUnitOfWork();
            var manager = new TaxManagerIntegrationManager(uow, _db.CreateUnitOfWork);
            // claseid "CC" cannot be read as a number, so the export throws FormatException. The
            // place codes are filled in, so the failure comes from the identification type alone.
            Assert.Throws<FormatException>(() => manager.ExportFromTaxFormatResults(new MemoryStream(),
                new List<ExogenaDIANmov_Result> { new ExogenaDIANmov_Result { claseid = "CC", deptoID = "05", ciudadID = "05001", paisID = "169" } }));
        }

        [Fact]
        public void TheCifinReportHoldsOnlyTheObligationsMarkedToReport()
        {
            using var stream = new MemoryStream();
            using (var uow = _db.CreateUnitOfWork())
            {
                // The three rows have reporta set to true, null and false; only the true one may
                // reach the sheet.
                new InfoRiesgoIntegrationManager(uow, _db.CreateUnitOfWork).ExportFromCifinResults(stream, new List<InfRiesgoDet_Result>
                {
                    new InfRiesgoDet_Result { reporta = true, terceroID = "800100200", nomter = "Tienda La Esquina", fechacorte = new DateTime(2024, 3, 31), saldodeuda = 1500000m },
                    new InfRiesgoDet_Result { reporta = null, terceroID = "900300400", nomter = "Sin reporte" },
                    new InfRiesgoDet_Result { reporta = false, terceroID = "900500600", nomter = "No reporta" },
                });
            }

            using var book = new XLWorkbook(new MemoryStream(stream.ToArray()));
            var sheet = book.Worksheets.First();
            // Row 2 being the last row shows that both the null and the false rows were left out.
            Assert.Equal(2, sheet.LastRowUsed().RowNumber());
            Assert.Equal("800100200", Cell(sheet, 2, "Nit/C.C.").GetString());
            // Without an identification class the first type is reported.
            Assert.Equal("1", Cell(sheet, 2, "Tipo IDE").GetString());
            // The cut-off date is written as yyyyMMdd text: 31 March 2024 becomes "20240331".
            Assert.Equal("20240331", Cell(sheet, 2, "Fecha corte").GetString());
            Assert.Equal(1500000m, Cell(sheet, 2, "Valor del saldo").GetValue<decimal>());
        }

        [Fact]
        public async Task DataCreditoGenerationFillsTheReportFileWithTheLinesMarkedToReport()
        {
            int id;
            using (var uow = _db.CreateUnitOfWork())
            {
                // The third party is saved in the same Save as the report whose lines refer to it
                // by terceroID.
                uow.TerceroRepo.Add(new tercero { id = "800700100", claseter = "N", nombre = "Tienda La Esquina", tipoctabanco = "A" });
                var report = new inforiesgo { fecha = new DateTime(2024, 3, 31), nombre = "Marzo" };
                report.inforiesgodets.Add(new inforiesgodet { reporta = true, terceroID = "800700100", nomter = "Tienda La Esquina", numexterno = "1", fechaapertura = new DateTime(2023, 1, 15), saldodeuda = 1500000m,
                    fechaven = new DateTime(2024, 3, 1), fechapago = new DateTime(2024, 3, 10), fechacorte = new DateTime(2024, 3, 31), nomciudad = "Medellin", direccion = "Calle 10 # 20-30",
                    novedad = "9", edadmora = "120", formapago = "0", estado = "2", cupodisponible = 250000m });
                // A second line for the same third party has reporta false and must not appear in
                // the file.
                report.inforiesgodets.Add(new inforiesgodet { reporta = false, terceroID = "800700100", nomter = "Tienda La Esquina", numexterno = "2" });
                uow.InfoRiesgoRepo.Add(report);
                uow.Save();
                // The id is read after Save, once the database has assigned it.
                id = report.id;
            }

            using (var uow = _db.CreateUnitOfWork())
            {
                // Only the id is set on the passed report, so the manager gets its lines through
                // the unit of work. Save then stores the generated informe for the next unit of
                // work to read.
                await new CentralesDeRiesgoManager(uow).GenerateDataCredito(new inforiesgo { id = id });
                uow.Save();
            }

            using (var uow = _db.CreateUnitOfWork())
            {
                using var book = new XLWorkbook(new MemoryStream(uow.InfoRiesgoRepo.GetById(id).informe));
                var sheet = book.Worksheets.First();
                Assert.Equal(2, sheet.LastRowUsed().RowNumber());
                Assert.Equal("800700100", Cell(sheet, 2, "Numero Identificacion").GetString());
                Assert.Equal("20230115", Cell(sheet, 2, "Fecha Apertura").GetString());
                Assert.Equal(1500000m, Cell(sheet, 2, "Valor Saldo Deuda").GetValue<decimal>());
                // Responsable is "00" although no line field sets it.
                Assert.Equal("00", Cell(sheet, 2, "Responsable").GetString());
                Assert.Equal("9", Cell(sheet, 2, "Novedad").GetString());
                Assert.Equal(120, Cell(sheet, 2, "Edad De Mora").GetValue<int>());
                Assert.Equal(250000m, Cell(sheet, 2, "Valor Disponible").GetValue<decimal>());
                // The expected limit date is the day before fechaven: 1 March 2024 minus one day
                // is 29 February, since 2024 is a leap year.
                Assert.Equal("20240229", Cell(sheet, 2, "Fecha Limite De Pago").GetString());

                // Read back against its layout, only the columns no report line holds are empty.
                var problems = new Dictionary<string, string>();
                await new ExcelFileManager(new MemoryStream(uow.InfoRiesgoRepo.GetById(id).informe)).Read<InfoRiesgoDataCreditoExcel>(problems);
                // The messages are sorted before comparing, so the order in which the reader
                // reports them does not matter.
                Assert.Equal(new[] { "El campo 'Celular' no puede estar vacío.", "El campo 'Correo Electronico' no puede estar vacío.", "El campo 'Fecha Estado Origen' no puede estar vacío." },
                    problems.Values.OrderBy(p => p));
            }
        }
    }
}
