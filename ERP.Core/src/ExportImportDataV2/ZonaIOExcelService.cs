/*
 * Exports zones to a spreadsheet and imports them back, adding new zones and updating existing
 * ones. Export writes cost-center code and name rows to a hidden "tablas" sheet and the zone rows
 * to the "Zonas" sheet. Import reads the "Zonas" sheet and looks each row up by its code. It
 * either maps the row onto the stored zona or adds a new one, then saves once.
 */
using AutoMapper;
using Fennetix.Common.DataIO.Excel;
using ERP.Core.ExportImportDataV2.Templates;
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ERP.Core.ExportImportDataV2
{
    public class ZonaIOExcelService
    {
        private UnitOfWorkEF _erpUnitOfWork;
        private IMapper _mapper;

        public ZonaIOExcelService(UnitOfWorkEF erpUnitOfWork)
        {
            _erpUnitOfWork = erpUnitOfWork;
            _mapper = new MapperConfiguration(cfg =>
            {
                cfg.CreateMap<ZonaExcelTemplate, zona>();
            }).CreateMapper();
        }

        public async Task<int> Export(string RutaArchivo)
        {
            // NombreCCosto is null for a zone with no cost center; the zones are not sorted.
            var Zonas = await _erpUnitOfWork.ZonaRepo.GetQuery().Include(t => t.ccosto)
                        .Select(w => new ZonaExcelTemplate
                        {
                            Codigo = w.codigo,
                            Nombre = w.nombre,
                            CCostoID = w.ccostoID,
                            NombreCCosto = w.ccosto == null ? null : w.ccosto.nombre
                        })
                        .ToListAsync();

            var NomCCosto = await _erpUnitOfWork.CCostoRepo.GetQuery()
                        .Select(itCosto => new CCostoExcelTemplate
                        {
                            Codigo = itCosto.codigo,
                            Nombre = itCosto.nombre
                        })
                        .OrderBy(c => c.Nombre)
                        .ToListAsync();

            // The sample's cost-center fields come from the first cost center by name and stay
            // null when none exist.
            var template = new ZonaExcelTemplate
            {
                Codigo = "001",
                Nombre = "Zona ejemplo",
                CCostoID = NomCCosto.FirstOrDefault()?.Codigo,
                NombreCCosto = NomCCosto.FirstOrDefault()?.Nombre
            };

            // The sample row goes in only when there are no zones, so the returned count is 1 in
            // that case.
            if (Zonas.Any() == false) { Zonas.Insert(0, template); }
            using (var fileStream = new FileStream(RutaArchivo, mode: FileMode.Create))
            {
                using (var exFileMang = new ExcelFileManager(fileStream, "Zonas", 1))
                {
                    exFileMang.SheetsToHidden.Add("tablas");
                    exFileMang.Write(NomCCosto, sheetName: "tablas");
                    exFileMang.EndWrite(Zonas);
                }
            }

            return Zonas.Count();
        }

        public async Task<(Dictionary<string, string> Errores, int NumImportados)> Import(string RutaArchivo, CancellationToken cancellationToken)
        {
            using var ExcelStream = new FileStream(RutaArchivo, FileMode.Open);
            var exFileMang = new ExcelFileManager(ExcelStream, "Zonas", 1);
            var problems = new Dictionary<string, string>();
            var resultsZ = await exFileMang.Read<ZonaExcelTemplate>(problems);
            int rowsAffected = 0;

            if (!problems.Any())
            {
                foreach (ZonaExcelTemplate zonaExcel in resultsZ)
                {
                    // Codigo is the lookup key, so a row whose code already exists updates that
                    // zone instead of adding another.
                    var zona = await _erpUnitOfWork.ZonaRepo.GetByIdAsync(zonaExcel.Codigo);
                    if (zona != null)
                    {
                        // Mapping onto the tracked entity changes it in place, and SaveChanges
                        // below writes the update.
                        _mapper.Map(zonaExcel, zona);
                        continue;
                    }
                    zona = _mapper.Map<ERP.Entities.zona>(zonaExcel);
                    _erpUnitOfWork.ZonaRepo.Add(zona);
                }
                // rowsAffected is what SaveChanges reports: with 2 new zones and 1 changed
                // existing zone it is 3.
                rowsAffected = _erpUnitOfWork.DC.SaveChanges();
            }
            // Every reading problem is returned; when there are any, nothing is saved and
            // rowsAffected stays 0.
            return (problems, rowsAffected);
        }
    }
}
