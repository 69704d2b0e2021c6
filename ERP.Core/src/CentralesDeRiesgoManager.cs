/*
 * Produces the DataCredito credit-bureau report file for an inforiesgo record. GenerateDataCredito
 * can first detach tracked InfoRiesgo entities, then hands off to the private generator. The
 * generator reloads the record by id, maps the detail lines flagged to report into spreadsheet
 * rows and writes them as an Excel workbook in memory. The bytes go into both the reloaded entity
 * and the caller's object, all through the unit of work given to the constructor.
 */
using ERP.DAL.Repositories;
using ERP.Entities;
using System;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using Fennetix.Common.Core;
using Fennetix.Common.Data.Core.Repositories;
using Fennetix.Common.Serialization;
using System.Xml.Serialization;
using ERP.DAL;
using ERP.DAL.Core;
using ERP.Constants;
using ERP.Core.ExportImportData.InfoRiesgo.DataCredito;
using Fennetix.Common.DataIO.Excel;
using System.IO;

namespace ERP.Core
{
    public class CentralesDeRiesgoManager
    {
        #region Propiedades de contexto y APIControler
        private DAL.Core.ERPContext DC { get; set; }

        public UnitOfWorkEF UoW { get; set; } = null;
        /// <summary>
        /// UoW must not be null, since its DC context is read here straight away.
        /// </summary>
        public CentralesDeRiesgoManager(UnitOfWorkEF UoW)
        {
            this.UoW = UoW;
            DC = UoW.DC;

        }
        #endregion
        #region Data Credito
        /// <summary>
        /// Writes the report's lines marked to report into its file (informe), each column taken
        /// from the line as the Cifin report takes its own; the other columns keep the layout's
        /// constants. Nothing is saved here.
        /// </summary>
        private async Task GenerateDataCreditoInternal(inforiesgo currentInforiesgo)
        {
            var informe = await UoW.InfoRiesgoRepo.GetByIdAsync(currentInforiesgo.id);
            // A line whose reporta is null counts as not reported. Missing values fall back to
            // fixed codes or zero: a null claseid becomes "1", and a null responsable or adjetivo
            // becomes "00". FechaLimiteDePago is one day before fechaven. ValorDisponible is
            // rounded to a whole number with Math.Round's default to-even rule, so 2.5 becomes 2.
            var registros = informe.inforiesgodets.Where(d => d.reporta.GetValueOrDefault()).Select(d => new InfoRiesgoDataCreditoExcel
            {
                TipoIdentificacion = d.claseid ?? "1",
                NumeroIdentificacion = d.terceroID,
                NombreCompleto = d.nomter,
                NumeroCuenta = d.numexterno,
                FechaApertura = d.fechaapertura?.ToString("yyyyMMdd"),
                FechaVencimiento = d.fechaven?.ToString("yyyyMMdd"),
                FechaDePago = d.fechapago?.ToString("yyyyMMdd"),
                FechaEstadoCuenta = d.fechacorte?.ToString("yyyyMMdd"),
                TotalCuotas = d.totcuotas ?? 0,
                CuotasCanceladas = d.cuotascanceladas ?? 0,
                CuotasEnMora = d.cuotasmora ?? 0,
                ValorInicial = d.vrinicial ?? 0,
                ValorSaldoEnMora = d.saldomora ?? 0,
                ValorSaldoDeuda = d.saldodeuda ?? 0,
                CiudadCorrespondencia = d.nomciudad,
                DireccionDeCorrespondencia = d.direccion,
                Novedad = d.novedad,
                ValorDisponible = Math.Round(d.cupodisponible ?? 0),
                ValorCuotaMensual = d.vrcuota ?? 0,
                FechaLimiteDePago = d.fechaven?.AddDays(-1).ToString("yyyyMMdd"),
                EdadDeMora = Convert.ToInt32(d.edadmora),
                FormaDePago = Convert.ToInt32(d.formapago),
                EstadoDeCuenta = d.estado,
                Responsable = d.responsable ?? "00",
                Adjetivo = d.adjetivo ?? "00",
            }).ToList();

            using var stream = new MemoryStream();
            // Row 1 is the header row, and the number format comes from company settings read
            // through the same UoW.
            var file = new ExcelFileManager(stream, fileRowIndexHeader: 1) { NumberFormatPlainExcel = new SpecialCompanySettings(UoW).NumberFormatPlainExcel.Value };
            file.Write(registros);
            // The reloaded informe may be a separate instance from currentInforiesgo, so the bytes
            // are copied to both to keep the caller's object current.
            informe.informe = stream.ToArray();
            currentInforiesgo.informe = informe.informe;
        }
        /// <summary>
        /// Detaching first, by default, drops tracked InfoRiesgo entities so stale tracked copies
        /// are not reused during generation.
        /// </summary>
        public async Task GenerateDataCredito(inforiesgo currentInforiesgo,bool detachEntries = true)
        {
           
           if (detachEntries) { UoW.InfoRiesgoRepo.DetachEntries(); };
           await GenerateDataCreditoInternal(currentInforiesgo);
        }



        #endregion
    }
}
