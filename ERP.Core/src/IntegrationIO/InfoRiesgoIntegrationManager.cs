/*
 * Builds Excel exports of credit-risk reporting data into a stream the caller supplies. Each
 * export method creates its own ExcelFileManager over that stream with header row index 1, turns
 * its input into a list of row objects, and passes the whole list to a single Write call. The
 * DataCredito and Cifin exports first read a company-specific number format through a
 * SpecialCompanySettings built from UoW, and keep that object in a property. Input rows are kept
 * only when their reporta flag is true, and missing values are replaced by defaults before
 * writing.
 */
using Fennetix.Common.DataIO.Excel;
using ERP.Core.ExportImportData.CentralesDeRiesgo;
using ERP.Core.ExportImportData.InfoRiesgo.DataCredito;
using ERP.DAL.Repositories;
using ERP.Entities;
using ERP.Entities.Results;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ERP.Core.IntegrationIO
{
    public class InfoRiesgoIntegrationManager : EntityDataIntegration
    {
        /// <summary>
        /// Both arguments go straight to the base class, and this class adds no setup of its own.
        /// </summary>
        public InfoRiesgoIntegrationManager(UnitOfWorkEF UoW, Func<UnitOfWorkEF> createUoWEF)
            : base(UoW, createUoWEF) { }

        /// <summary>
        /// Set anew by each DataCredito or Cifin export and read only within that same call. The
        /// template export leaves it unchanged.
        /// </summary>
        private SpecialCompanySettings SpecialSettings { get; set; }

        /// <summary>
        /// Writes a DataCredito-layout sheet that acts as a template. With WithCustomers it writes
        /// one row per joined tercero/cliente pair. Without it, it writes one sample row so the
        /// column layout still appears.
        /// </summary>
        public void ExportFromInfoRiesgoResultsAsTemplate(Stream excelFileStream, Entities.inforiesgo InfoRiesgoResult, bool WithCustomers)
        {
            List<InfoRiesgoDataCreditoExcel> Registros = null;
            ExcelFileManager ManagerExcel = new ExcelFileManager(excelFileStream, fileRowIndexHeader: 1);
            Registros = new List<InfoRiesgoDataCreditoExcel>();
            if (WithCustomers)
            {
                // This is an inner join on id, so a tercero with no matching cliente row produces
                // no template row. Results are sorted by nombrecompleto.
                var clientes = from t in OC.tercero
                               join cli in OC.cliente on t.id equals cli.id
                               where InfoRiesgoResult.id == InfoRiesgoResult.id
                               orderby t.nombrecompleto
                               select new { t, cli };
                // Only TipoIdentificacion is filled from claseid, and every other column keeps its
                // default value.
                Registros = clientes.Select(h => new InfoRiesgoDataCreditoExcel()
                {
                    TipoIdentificacion = h.t.claseid,
                }).ToList();
            }
            else
            {
                //Generar template solo con una fila
                Registros.Add(new InfoRiesgoDataCreditoExcel() { TipoIdentificacion = "1", });
            }

            // Write receives either the customer list or the one-row list. In neither branch is
            // Registros null by this point.
            ManagerExcel.Write<InfoRiesgoDataCreditoExcel>(Registros);
        }

        public void ExportFromDataCreditoResults(Stream excelFileStream, List<DataCredito_Result> dataCreditoResults)
        {
            List<InfoRiesgoDataCreditoExcel> Registros = new List<InfoRiesgoDataCreditoExcel>();
            ExcelFileManager ManagerExcel = new ExcelFileManager(excelFileStream, fileRowIndexHeader: 1);

            // The plain number format is applied to the manager before Write, so it affects every
            // numeric cell in this export.
            SpecialSettings = new SpecialCompanySettings(UoW);
            ManagerExcel.NumberFormatPlainExcel = SpecialSettings.NumberFormatPlainExcel.Value;

            // GetValueOrDefault makes a null reporta count as false, so those rows are dropped. An
            // empty input list writes a sheet with headers and no data rows.
            Registros =
                (from t in dataCreditoResults
                 where t.reporta.GetValueOrDefault() == true
                 select t).ToList().Select(t => new InfoRiesgoDataCreditoExcel()
                 {
                     // Text and date fields are copied as they are, so nulls stay null. Nullable
                     // numeric and code fields become their type's default when null. For example,
                     // a null CuotasEnMora is written as 0 and a null ValorSaldoDeuda as 0.
                     TipoIdentificacion = t.TipoIdentificacion,
                     NumeroIdentificacion = t.NumeroIdentificacion,
                     NombreCompleto = t.NombreCompleto,
                     NumeroCuenta = t.NumeroCuenta,
                     FechaApertura = t.FechaApertura,
                     FechaVencimiento = t.FechaVencimiento,
                     Responsable = t.Responsable,
                     Novedad = t.Novedad,
                     EstadoOrigenCuenta = t.EstadoOrigenCuenta.GetValueOrDefault(),
                     ValorInicial = t.ValorInicial.GetValueOrDefault(),
                     ValorSaldoDeuda = t.ValorSaldoDeuda.GetValueOrDefault(),
                     ValorDisponible = t.ValorDisponible.GetValueOrDefault(),
                     ValorCuotaMensual = t.ValorCuotaMensual.GetValueOrDefault(),
                     ValorSaldoEnMora = t.ValorSaldoEnMora.GetValueOrDefault(),
                     TotalCuotas = t.TotalCuotas.GetValueOrDefault(),
                     CuotasCanceladas = t.CuotasCanceladas.GetValueOrDefault(),
                     CuotasEnMora = t.CuotasEnMora.GetValueOrDefault(),
                     FechaLimiteDePago = t.FechaLimiteDePago,
                     FechaDePago = t.FechaDePago,
                     CiudadCorrespondencia = t.CiudadCorrespondencia,
                     DireccionDeCorrespondencia = t.DireccionDeCorrespondencia,
                     CorreoElectronico = t.CorreoElectronico,
                     Celular = t.Celular,
                     SituacionTitular = t.SituacionTitular.GetValueOrDefault(),
                     EdadDeMora = t.EdadDeMora.GetValueOrDefault(),
                     FormaDePago = t.FormaDePago.GetValueOrDefault(),
                     FechaEstadoOrigen = t.FechaEstadoOrigen,
                     EstadoDeCuenta = t.EstadoDeCuenta,
                     FechaEstadoCuenta = t.FechaEstadoCuenta,
                     Adjetivo = t.Adjetivo,
                     FechaAdjetivo = t.FechaAdjetivo,
                     ClausulaPermanencia = t.ClausulaPermanencia,
                     FechaClausulaPermanencia = t.FechaClausulaPermanencia
                 }).ToList();

            // Only rows that passed the reporta filter reach the sheet, and they keep their input
            // order.
            ManagerExcel.Write<InfoRiesgoDataCreditoExcel>(Registros);
        }

        public void ExportFromCifinResults(Stream excelFileStream, List<InfRiesgoDet_Result> InfRiesgoDetResults)
        {
            // Cifin rows use InfoRiesgoCifinExcel, a different layout from the DataCredito
            // exports. The list is always replaced by the query result before it is written.
            List<InfoRiesgoCifinExcel> Registros = null;
            ExcelFileManager ManagerExcel = new ExcelFileManager(excelFileStream, fileRowIndexHeader: 1);

            SpecialSettings = new SpecialCompanySettings(UoW);
            ManagerExcel.NumberFormatPlainExcel = SpecialSettings.NumberFormatPlainExcel.Value;

            // As in the DataCredito export, a null or false reporta excludes the row, and the
            // order of the surviving rows is kept.
            Registros = (from reg in InfRiesgoDetResults
                         where reg.reporta.GetValueOrDefault() == true
                         select reg).ToList().Select(reg => new InfoRiesgoCifinExcel()
                         {
                             // A null claseid defaults to "1", which matches the template's sample
                             // row. Dates are written as yyyyMMdd text, so an opening date of 5
                             // March 2024 becomes "20240305", and a null date stays null through
                             // ?.. Missing counts and amounts become 0, while calificacion and
                             // telefono become empty strings instead of null.
                             TipoIDE = reg.claseid ?? "1",
                             NitCC = reg.terceroID,
                             Nombre = reg.nomter,
                             NumeroObligacion = reg.numexterno,
                             CodigoSucursal = reg.sucursalID,
                             Calidad = reg.responsabilidad,
                             Calificacion = (reg.calificacion == null ? "" : reg.calificacion),
                             EstadoDeObligacion = reg.estado,
                             EdadMora = reg.edadmora,
                             FechaCorte = reg.fechacorte?.ToString("yyyyMMdd"),
                             FechaInicio = reg.fechaapertura?.ToString("yyyyMMdd"),
                             FechaTerminacion = reg.fechaven?.ToString("yyyyMMdd"),
                             FechaDePago = reg.fechapago?.ToString("yyyyMMdd"),
                             ModoExtincion = reg.modoextincion,
                             TipoDePago = reg.tipopago,
                             Periocidad = reg.periocidadpago,
                             NumeroDeCuotasPagadas = reg.cuotascanceladas ?? 0,
                             NumeroDeCuotasPactadas = reg.totcuotas ?? 0,
                             CuotasEnMora = reg.cuotasmora ?? 0,
                             ValorInicial = reg.vrinicial ?? 0,
                             ValorDeMora = reg.saldomora ?? 0,
                             ValorDelSaldo = reg.saldodeuda ?? 0,
                             ValorDeLaCuota = reg.vrcuota ?? 0,
                             ValorDeCargoFijo = reg.cargofijo ?? 0,
                             LineaDeCredito = reg.lineacredito,
                             TipoDeContrato = reg.tipocontrato,
                             EstadoDeContrato = reg.estadocontrato,
                             TerminoOVigenciaDelContrato = reg.vigcontrato,
                             ObligacionReestructurada = reg.oblreestructurada,
                             Plazo = reg.plazo ?? 0,
                             DireccionCasaTercero = reg.direccion,
                             TelefonoCasaDelTercero = (reg.telefono ?? ""),
                             CodigoCiudadCasaDelTercero = reg.ciudadID,
                             CiudadCasaTercero = reg.nomciudad,
                             CodigoDepartamentoDelTercero = reg.dptoID,
                             DepartamentoCasaDelTercero = reg.nomdep,
                         }).ToList();

            // Writing happens in a single call after the whole list is built, so a failure while
            // mapping leaves nothing written by this method.
            ManagerExcel.Write<InfoRiesgoCifinExcel>(Registros);
        }
    }
}
