/*
 * Moves barrio records between the database and an Excel workbook in both directions. Export reads
 * every barrio with its city name, plus a city lookup list, then writes the lookup to a hidden
 * "tablas" sheet and the barrios to the "Barrios" sheet. When the table is empty it adds one
 * sample row instead. Import reads that sheet back into templates and touches the database only if
 * no read problem was recorded. It then updates barrios matched by code or adds new ones, and
 * saves everything in one call. The mapper built in the constructor serves only the import
 * direction.
 */
using AutoMapper;
using Fennetix.Common.Core;
using Fennetix.Common.DataIO.Excel;
using ERP.Core.ExportImportDataV2.Templates;
using ERP.DAL.Repositories;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ERP.Core.ExportImportDataV2
{
    public class BarrioIOExcelService
    {
        #region Variables
        private UnitOfWorkEF _erpUnitOfWork;
        private IMapper _mapper;
        #endregion

        #region Constructor
        public BarrioIOExcelService(UnitOfWorkEF erpUnitOfWork)
        {
            _erpUnitOfWork = erpUnitOfWork;

            // Only the template-to-entity map is configured, because Export fills its templates by
            // hand inside the queries.
            _mapper = new MapperConfiguration(cfg =>
            {
                cfg.CreateMap<BarrioExcelTemplate, barrio>();
            }).CreateMapper();
        }
        #endregion

        #region Métodos
        public async Task<int> Export(string RutaArchivo)
        {
            // The city name is resolved inside the query, and a barrio without a city gets a null
            // CiudadNombre rather than failing.
            var BarrioList = await _erpUnitOfWork.BarrioRepo.GetQuery()
                .Include(t => t.ciudad)
                .Select(w => new BarrioExcelTemplate()
                {
                    Codigo = w.codigo,
                    Nombre = w.nombre,
                    CiudadID = w.ciudadID,
                    CiudadNombre = w.ciudad == null ? null : w.ciudad.nombre
                })
                .ToListAsync();

            var ciudadList = await _erpUnitOfWork.CiudadRepo.GetQuery()
                .Select(itCiudad => new CiudadExcelTemplate()
                {
                    Codigo = itCiudad.codigo,
                    Nombre = itCiudad.nombre
                })
                .OrderBy(c => c.Nombre)
                .ToListAsync();

            // This sample row takes the first city by name, and both city fields stay null when
            // there are no cities.
            BarrioExcelTemplate barrio = new BarrioExcelTemplate();

            #region Asignación de valores
            barrio.Codigo = "001";
            barrio.Nombre = "Barrio ejemplo";
            barrio.CiudadID = ciudadList.FirstOrDefault()?.Codigo;
            barrio.CiudadNombre = ciudadList.FirstOrDefault()?.Nombre;
            #endregion

            if (!BarrioList.Any())
            {
                BarrioList.Insert(0, barrio);
            }

            // FileMode.Create replaces any existing file at the path.
            using (var stream = new FileStream(RutaArchivo, FileMode.Create))
            {
                using (ExcelFileManager excelFile = new ExcelFileManager(stream, "Barrios"))
                {
                    excelFile.SheetsToHidden.Add("tablas");
                    excelFile.Write(ciudadList, "tablas");

                    excelFile.EndWrite(BarrioList);
                }
            }

            // The count includes the sample row, so an empty barrio table still returns 1.
            return BarrioList.Count;
        }

        public async Task<(Dictionary<string, string> problems, int recordsProcessed)> Import(string RutaArchivo, CancellationToken cancellationToken)
        {
            using var _excel = new ExcelFileManager(new FileStream(RutaArchivo, FileMode.Open), "Barrios");

            var problems = new Dictionary<string, string>();
            var alquilerElementoList = await _excel.Read<BarrioExcelTemplate>(problems);

            int recordsProcessed = 0;

            // Any read problem skips all database work, so a file with one bad row changes nothing
            // and reports 0 processed.
            if (!problems.Any())
            {
                foreach (var barrioExcel in alquilerElementoList)
                {
                    // Codigo is the lookup key: a found barrio has its mapped fields overwritten
                    // from the row, otherwise a new entity is added.
                    var barrio = await this._erpUnitOfWork.BarrioRepo.GetByIdAsync(barrioExcel.Codigo);
                    if (barrio != null)
                    {
                        _mapper.Map(barrioExcel, barrio);
                    }
                    else
                    {
                        barrio = _mapper.Map<barrio>(barrioExcel);
                        this._erpUnitOfWork.BarrioRepo.Add(barrio);
                    }
                }

                // One SaveChanges commits every update and insert together. Its result counts the
                // entities actually written, so unchanged existing rows are left out: for example,
                // 10 rows with 3 new and 2 changed barrios give 5.
                recordsProcessed = this._erpUnitOfWork.DC.SaveChanges();
            }

            return (problems, recordsProcessed);
        }
        #endregion
    }
}
