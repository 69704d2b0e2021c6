/*
 * Converts exogenous-information query results into Format2276Excel rows and writes them as a
 * spreadsheet to the given stream. Each result row maps to one Excel row, with nullable amounts
 * defaulting to zero. The company's special settings are loaded on each export and supply the
 * file's number format before anything is written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fennetix.Common.DataIO;
using Fennetix.Common.Serialization;
using ERP.Core.ExportImportData;
using ERP.Core.ExportImportData.TaxReports;
using ERP.Core.ExportImportData.TaxReports.Colombia;
using ERP.Core.ExportImportData.TaxReports.Colombia.ExogenousInformation;
using ERP.DAL.Repositories;
using ERP.Entities.Results;
using Fennetix.Common.DataIO.Excel;

namespace ERP.Core.IntegrationIO
{
    public class TaxManagerIntegrationManager : EntityDataIntegration
    {
        public TaxManagerIntegrationManager(UnitOfWorkEF UoW, Func<UnitOfWorkEF> createUoWEF) : base(UoW, createUoWEF)
        {
        }

        /// <summary>
        /// Reassigned on every export call, so it reflects the settings read by the most recent
        /// call on this instance.
        /// </summary>
        private SpecialCompanySettings SpecialSettings { get; set; }

        public void ExportFromTaxFormatResults(Stream excelFileStream, List<ExogenaDIANmov_Result> ExogenaDIANmov_Results)
        {
            var documents = new List<Format2276Excel>();

            var file = new ExcelFileManager(excelFileStream, null, 1);

            SpecialSettings = new SpecialCompanySettings(UoW, null, false);
            // Assigned before Write so the setting is already on the file manager when the rows
            // are written.
            file.NumberFormatPlainExcel = SpecialSettings.NumberFormatPlainExcel.Value;

            // Each nullable amount falls back to 0, and depec becomes 0 when the dependant count
            // is null. Convert.ToInt32 on claseid or paisID throws if the text is not an integer.
            // mun drops the first two characters, so "05001" gives "001". A null ciudadID stays
            // null, but a one-character value throws. identfc, tdocpcc and nitpcc are always left
            // null.
            documents = ExogenaDIANmov_Results.Select(t => new Format2276Excel
            {
                entinfo = 1,
                tdocb = Convert.ToInt32(t.claseid),
                nitb = t.terceroID,
                pap = t.apellido1,
                sap = t.apellido2,
                pno = t.nombre,
                ono = t.nombre2,
                dir = t.direccion,
                dpto = t.deptoID,
                mun = t.ciudadID?.Substring(2),
                pais = Convert.ToInt32(t.paisID),
                pasa = t.VrPagSalOEmolEcl ?? 0,
                paec = 0,
                paho = t.VrPagHonorarios ?? 0,
                pase = t.VrPagServicios ?? 0,
                paco = t.VrPagComisiones ?? 0,
                papre = t.VrPagPrestSocial ?? 0,
                pavia = t.VrPagViaticos ?? 0,
                paga = t.VrPagGasRepre ?? 0,
                patra = t.VrPagCompensacion ?? 0,
                potro = t.VrPagOtrosPAgos ?? 0,
                cein = t.VrPagCesantias ?? 0,
                peju = t.VrPagPension ?? 0,
                tingbtp = t.VrTotalIngresos_36_47 ?? 0,
                apos = t.VrAporSalud ?? 0,
                aofpsp = t.VrAporFonSolPen ?? 0,
                cvrais = t.VrAporRAIS ?? 0,
                apov = t.VrAporPension ?? 0,
                apafc = t.VrAporAFC ?? 0,
                apavc = t.VrAhorroVolContractual ?? 0,
                vare = t.VrAporRteftePorIngrePen ?? 0,
                pabo = t.VrPagBonEleChEtc ?? 0,
                apecofpe = t.VrApoyEconNoReemb ?? 0,
                pagamuvt = t.VrPagPorAlimMayor41UVT ?? 0,
                pagahuvt = t.VrPagPorAlimHasta41UVT ?? 0,
                depec = Convert.ToInt32(t.CantDependEconomicos ?? 0),


                identfc = null,
                tdocpcc = null,
                nitpcc = null,

            }).ToList().ToList();

            // Writes every mapped row in one call. An empty result list still reaches Write, with
            // no rows.
            file.Write(documents, null);
        }
    }
}
