/*
 * Exports and imports service articles of one service type between the database and an Excel
 * workbook. The constructor fixes the unit of work, an AutoMapper mapping from
 * ServicioExcelTemplate to articulo, and the service type code. That code filters the export and
 * is stamped on new rows during import. ExportService loads the lookup tables and the services,
 * writes the lookups to a hidden sheet and then writes the services as the main data.
 * ImportService reads the same template back and saves the adds and edits in one SaveChanges call,
 * passing ExcelFileManager the same label from GetTypeService that the export used.
 */
using AutoMapper;
using Fennetix.Common.DataIO.Excel;
using ClosedXML.Excel;
using ERP.Constants;
using ERP.Core.ExportImportDataV2.Templates;
using ERP.DAL;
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
    public class ServicioIOExcelService
    {
        /// <summary>
        /// Dialog filter string made of pipe-separated description|pattern pairs, offering .xlsx
        /// and .xls.
        /// </summary>
        public const string FiltroExcel = "Libro de Excel (*.xlsx)|*.xlsx|Libro de Excel 97-2003 (*.xls)|*.xls";
        private UnitOfWorkEF _erpUnitOfWork;
        private IMapper _mapper;
        /// <summary>
        /// Service type code. It is compared against TiposServicioArt.Venta.Codigo, filters the
        /// exported articles and is assigned to new imported articles.
        /// </summary>
        private string TipoServ { get; set; }
        public ServicioIOExcelService(UnitOfWorkEF erpUnitOfWork, string tipoServ)
        {
            this._erpUnitOfWork = erpUnitOfWork;
            // AutoMapper copies properties by matching names. Only the template-to-articulo
            // direction is configured, which is the only direction ImportService uses.
            this._mapper = new MapperConfiguration(cfg =>
            {
                cfg.CreateMap<ServicioExcelTemplate, articulo>();
            }).CreateMapper();
            this.TipoServ = tipoServ;
        }
        private string GetTypeService(string type)
        {
            // Any code other than the sale code, including null, yields the purchase label.
            if (type != TiposServicioArt.Venta.Codigo)
                return "ServicoCompra";
            return "ServicioVenta";
        }

        public async Task<int> ExportService(string RutaArchivo)
        {
            // Each lookup list pairs a code with a display name "codigo-nombre"; for example, code
            // 01 with name Aseo gives "01-Aseo". The lists are sorted by name, not by code.
            var grupoList = await this._erpUnitOfWork.GrupoRepo.GetQuery()
                .OrderBy(grupo => grupo.nombre)
                .Select(grupo => new GrupoServTemplate
                {
                    Id = grupo.codigo,
                    Nombre = $"{grupo.codigo}-{grupo.nombre}"
                })
                .ToListAsync();
            // Only articles of the service kind whose tiposerv equals the current service type are
            // exported.
            var servicios = await this._erpUnitOfWork.ArticuloRepo.GetQuery(a => a.tipo == TiposArticulo.Servicio.Codigo && a.tiposerv == TipoServ)
                .ToListAsync();
            // Group names come from a linear search of grupoList for each service. An unknown
            // grupoID leaves GrupoNombre null, and a null navigation leaves the matching name null
            // in the same way.
            var exportedDataList = servicios.Select(serv => new ServicioExcelTemplate
            {
                Codigo = serv.codigo,
                Detalle = serv.detalle,
                CtaInvenID = serv.ctainvenID,
                CtaInvenNombre = serv.cuenta == null ? null : serv.cuenta.codigo + "-" + serv.cuenta.nombre,
                TarivaID = serv.tarivaID,
                TarivaNombre = serv.tariva == null ? null : serv.tariva.codigo + "-" + serv.tariva.nombre,
                CCostoID = serv.ccostoID,
                CCostoNombre = serv.ccosto == null ? null : serv.ccosto.codigo + "-" + serv.ccosto.nombre,
                LineaID = serv.lineaID,
                LineaNombre = serv.linea == null ? null : serv.linea.codigo + "-" + serv.linea.nombre,
                GrupoID = serv.grupoID,
                GrupoNombre = grupoList.FirstOrDefault(g => g.Id == serv.grupoID)?.Nombre
            })
            .OrderBy(a => a.Codigo)
            .ToList();

            var ctasTemplateList = await this._erpUnitOfWork.CuentaRepo.GetQuery()
                .OrderBy(cta => cta.nombre)
                .Select(cta => new CtaServTemplate
                {
                    Id = cta.codigo,
                    Nombre = $"{cta.codigo}-{cta.nombre}"
                })
                .ToListAsync();

            var tarifaIvaTemplateList = await this._erpUnitOfWork.TarIvaRepo.GetQuery()
                .OrderBy(tv => tv.nombre)
                .Select(tv => new TarivaServTemplate
                {
                    Id = tv.codigo,
                    Nombre = $"{tv.codigo}-{tv.nombre}"
                })
                .ToListAsync();

            var CCostoTemplateList = await this._erpUnitOfWork.CCostoRepo.GetQuery()
                .OrderBy(cc => cc.nombre)
                .Select(cc => new CCostoServTemplate
                {
                    Id = cc.codigo,
                    Nombre = $"{cc.codigo}-{cc.nombre}"
                })
                .ToListAsync();

            var LineaTemplateList = await this._erpUnitOfWork.LineaRepo.GetQuery()
                .OrderBy(lin => lin.nombre)
                .Select(lin => new LineaServTemplate
                {
                    Id = lin.codigo,
                    Nombre = $"{lin.codigo}-{lin.nombre}"
                })
                .ToListAsync();
            // Every lookup table must have at least one row, even when services exist. These
            // checks also guarantee that the First() calls in the example row below find an
            // element.
            if (!ctasTemplateList.Any()) throw new Exception("No existen cuentas disponibles.");
            if (!tarifaIvaTemplateList.Any()) throw new Exception("No existen tarifas de iva disponibles.");
            if (!CCostoTemplateList.Any()) throw new Exception("No existen centros de costo disponibles.");
            if (!LineaTemplateList.Any()) throw new Exception("No existen líneas disponibles.");
            if (!grupoList.Any()) throw new Exception("No existen grupos disponibles.");

            // Si el reporte no tiene ningun registro mostrado. Muestro una linea con datos de ejemplo.
            if (!exportedDataList.Any())
                exportedDataList.Insert(0,
                    new ServicioExcelTemplate
                    {
                        Codigo = "0000",
                        Detalle = $"Servicio ejemplo",
                        CtaInvenID = ctasTemplateList.First().Id,
                        CtaInvenNombre = ctasTemplateList.First().Nombre,
                        TarivaID = tarifaIvaTemplateList.First().Id,
                        TarivaNombre = tarifaIvaTemplateList.First().Nombre,
                        CCostoID = CCostoTemplateList.First().Id,
                        CCostoNombre = CCostoTemplateList.First().Nombre,
                        LineaID = LineaTemplateList.First().Id,
                        LineaNombre = LineaTemplateList.First().Nombre,
                        GrupoID = grupoList.First().Id,
                        GrupoNombre = grupoList.First().Nombre
                    }
                );

            // FileMode.Create replaces any existing file at the path.
            using (var ExcelStream = new FileStream(RutaArchivo, FileMode.Create))
            using (var GEXcel = new ExcelFileManager(ExcelStream, GetTypeService(TipoServ)))
            {
                // All five lookup lists go to the same hidden sheet in this order, before EndWrite
                // writes the service rows.
                GEXcel.SheetsToHidden.Add("tablas");
                GEXcel.Write(ctasTemplateList, "tablas");
                GEXcel.Write(tarifaIvaTemplateList, "tablas");
                GEXcel.Write(CCostoTemplateList, "tablas");
                GEXcel.Write(LineaTemplateList, "tablas");
                GEXcel.Write(grupoList, "tablas");
                GEXcel.EndWrite(exportedDataList);
            }
            // The count includes the example row, so an empty service table returns 1.
            return exportedDataList.Count;
        }

        public async Task<(Dictionary<string, string> Problems, int cantAdd, int cantEdit)> ImportService(string RutaArchivo, CancellationToken cancellationToken)
        {            
            // FileMode.Open throws if the file does not exist.
            using (var ExcelStream = new FileStream(RutaArchivo, FileMode.Open))
            {
                try
                {
                    int cantAdd = 0, cantEdit = 0;
                    ExcelFileManager XLManager = new ExcelFileManager(ExcelStream, GetTypeService(TipoServ));
                    Dictionary<string, string> problems = new Dictionary<string, string>();
                    // Read records row errors into problems. If any exist, no row is applied,
                    // nothing is saved and both counts return 0.
                    List<ServicioExcelTemplate> servList = await XLManager.Read<ServicioExcelTemplate>(problems);
                    if (!problems.Any())
                    {
                        foreach (var servCompraExcel in servList)
                        {
                            // Rows are matched on Codigo as the article key. An existing article
                            // is updated in place by the mapper, and this code sets neither tipo
                            // nor tiposerv on it. Otherwise a new article is built, marked as a
                            // service and added.
                            var serv = await this._erpUnitOfWork.ArticuloRepo.GetByIdAsync(servCompraExcel.Codigo);
                            if (serv != null)
                            {
                                this._mapper.Map(servCompraExcel, serv);
                                cantEdit++;

                            }
                            else
                            {
                                serv = this._mapper.Map<articulo>(servCompraExcel);
                                serv.tipo = TiposArticulo.Servicio.Codigo;
                                this._erpUnitOfWork.ArticuloRepo.GetNewService(serv);
                                // tiposerv is assigned after GetNewService, so the current service
                                // type is the value that remains on the new article.
                                serv.tiposerv = TipoServ;
                                this._erpUnitOfWork.ArticuloRepo.Add(serv);
                                cantAdd++;
                            }
                        }
                        if (!problems.Any())
                        {
                            // A single SaveChanges commits all adds and edits together, and only
                            // after every row has been processed.
                            _erpUnitOfWork.DC.SaveChanges();
                        }
                    }
                    return (problems, cantAdd, cantEdit);
                }
                catch
                {
                    throw;
                }
            }
        }
    }
}
