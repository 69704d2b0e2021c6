using AutoMapper;
using Fennetix.Common.Data.Core;
using Fennetix.Common.DataIO.Excel;
using ERP.Core.ExportImportDataV2.Templates;
using ERP.DAL.Repositories;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ERP.Core.ExportImportDataV2;

public class PreciosIOExcelService
{
    public const string FiltroExcel = "Libro de Excel (*.xlsx)|*.xlsx|" +
                                          "Libro de Excel 97-2003 (*.xls)|*.xls";

    private UnitOfWorkEF _erpUnitOfWork;

    private IMapper _mapper;

    /// <summary>
    /// The import reads from this sheet name, so an exported file can be imported again.
    /// </summary>
    private string sheetName = "Precios";

    public PreciosIOExcelService(UnitOfWorkEF erpUnitOfWork)
    {
        _erpUnitOfWork = erpUnitOfWork;


        // configuracion de mappeo
        var configMapper = new MapperConfiguration(cfg =>
        {
            // de template a entitty
            cfg.CreateMap<PreciosExcelTemplate, precio>();
        });

        _mapper = configMapper.CreateMapper();
    }

    //meotod para exportar precios a un archivo EXCEL
    public async Task<int> ExportPrecios(string RutaArchivo, List<precio> precios = null)
    {
        try
        {
            List<ListPrecioTemplate> listasPreciosEmpresa =
                    await _erpUnitOfWork.ListPrecioRepo.GetQuery().OrderBy(lp => lp.nombre)
                    .Select(lp => new ListPrecioTemplate()
                    {
                        Id = lp.codigo,
                        Nombre = string.Format("{0}-{1}", lp.codigo, lp.nombre)
                    })
                    .ToListAsync();

            // Export needs at least one price list, for both the sample row and the hidden lookup
            // sheet.
            if (!listasPreciosEmpresa.Any())
                throw new Exception("No existen listas de precios disponibles.");
                        
            // lista de productos a exportar
            List<PreciosExcelTemplate> productosList = new List<PreciosExcelTemplate>();

            // The sample row keeps the exported workbook from being empty, so it can still serve
            // as an import template. It takes the first list by name, which is why an empty list
            // set throws above.
            if (precios == null || !precios.Any())
            {
                // AGREGAR REGISTRO DE EJEMPLO VACIO
                productosList.Add(new PreciosExcelTemplate()
                {
                    Codigo = "0000",
                    Detalle = "precio ejemplo",
                    PresentacionID = null,
                    Valor = 1,
                    ValorMIVA = 1,
                    PorcUtilidad = 1,
                    ListaPreciosID = listasPreciosEmpresa.First().Id,
                    ListaPrecio = listasPreciosEmpresa.First().Nombre
                });
            }
            else
            {
                // The join against the repositories runs on the in-memory price list, so each
                // repository query is enumerated per price. Prices whose article or price list no
                // longer exists are dropped, and if all are dropped the sample row is written
                // instead.
                productosList = (from p in precios
                                 join art in _erpUnitOfWork.ArticuloRepo.GetQuery() on p.articuloID equals art.codigo
                                 join lps in _erpUnitOfWork.ListPrecioRepo.GetQuery() on p.listprecioID equals lps.codigo
                                 select new { p, art, lps })
                            .Select(a => new PreciosExcelTemplate
                            {
                                Codigo = a.p.articuloID,
                                Detalle = a.art.detalle,
                                PresentacionID = a.p.presentacionID,
                                Valor = a.p.valor,
                                ValorMIVA = a.p.valormiva,
                                PorcUtilidad = a.p.putilidadauto,
                                ListaPreciosID = a.p.listprecioID,
                                ListaPrecio = (a.lps.nombre == null) ? null : a.p.listprecioID + "-" + a.lps.nombre
                            })
                            .OrderBy(a => a.Codigo)
                            .ToList();

                if (!productosList.Any())
                {
                    // AGREGAR REGISTRO DE EJEMPLO VACIO
                    productosList.Add(new PreciosExcelTemplate()
                    {
                        Codigo = "0000",
                        Detalle = "precio ejemplo",
                        PresentacionID = null,
                        Valor = 1,
                        ValorMIVA = 1,
                        PorcUtilidad = 1,
                        ListaPreciosID = listasPreciosEmpresa.First().Id,
                        ListaPrecio = listasPreciosEmpresa.First().Nombre
                    });
                }
            }

            #region Guardar en Excel

            // guardar exportacion en archivo
            using (var fileStream = new FileStream(RutaArchivo, System.IO.FileMode.Create))
            using (ExcelFileManager excelwriter = new ExcelFileManager(fileStream, sheetName))
            {
                // The price list table goes to a separate hidden sheet, and the prices are written
                // to the "Precios" sheet when the writer ends.
                excelwriter.SheetsToHidden.Add("tablas");

                excelwriter.Write<ListPrecioTemplate>(listasPreciosEmpresa, "tablas");
               
                // guardar archivo y finalizar conexion
                excelwriter.EndWrite(productosList);
            }

            #endregion

            // The returned count includes the sample row, so an export with nothing to export
            // returns 1.
            return productosList.Count;
        }
        catch
        {
            // lanzar excepcion
            throw;
        }
    }

    // metodo para importar Precions desde un archivo excel y retonamdo cantidad de precios importados y problemas
    public async Task<(Dictionary<string, string> problemas, int cantAgregados, int cantModificados)> ImportPrecios(string RutaArchivo, CancellationToken cancellationToken)
    {
        // diccionario con los problemas de productos importados
        Dictionary<string, string> problemas = new Dictionary<string, string>();

        int cantAdd = 0, cantEdit = 0;

        List<PreciosExcelTemplate> preciosImportados;

        try
        {
            using (var ExcelStream = new FileStream(RutaArchivo, FileMode.Open))
            {
                ExcelFileManager excelReader = new ExcelFileManager(ExcelStream, sheetName);

                // leer archivo de excel
                preciosImportados = await excelReader.Read<PreciosExcelTemplate>(problemas);

                // si hay problemas al leer el archivo de excel
                if (problemas.Count > 0)
                {
                    // The workbook is validated in stages: read errors, then duplicate keys, then
                    // unknown relations. Each stage returns before touching the database context,
                    // so the counts come back as zero.
                    return (problemas, cantAdd, cantEdit);
                }

                // validar repetidos
                ValidarDuplicados(preciosImportados, problemas);
                if (problemas.Count > 0)
                {
                    return (problemas, cantAdd, cantEdit);
                }

                // <<<<< VALIDAR RELACIONES >>>>>
                bool empresaManeListpreNULL = _erpUnitOfWork.PrecioRepo.GetQuery().Any(pre => pre.listprecioID == null);
                // These are loaded untracked because they are only looked up, never edited. The
                // prices loaded below are tracked so that mapping onto them is saved.
                var listasDePrecios = _erpUnitOfWork.ListPrecioRepo.GetQuery().AsNoTracking().ToList();
                var presentaciones = _erpUnitOfWork.PresentacionRepo.GetQuery().AsNoTracking().ToList();

                ValidarExistenciaRelaciones(preciosImportados, empresaManeListpreNULL, listasDePrecios, presentaciones, problemas);
                if (problemas.Count() > 0)
                {
                    return (problemas, cantAdd, cantEdit);
                }

                // obtenemos todos los codigos de los articulos que existen o se van a crear en el excel
                // esto es con el fin de obtener todos los precios existentes de dichos articulos
                var codigosArticulos = preciosImportados.Select(t => t.Codigo.Trim()).Distinct().ToList();
                // This loads every stored price of the imported articles once, so the loop matches
                // rows in memory and makes no query per row.
                var preciosArticulosEmpresa = _erpUnitOfWork.PrecioRepo.GetQuery() // todos los precios de la empresa
                                                                  .Where(pre => codigosArticulos.Contains(pre.articuloID)) // que esten en la lista de codigos obtenida en excel
                                                                  .ToList();

                // Article existence is checked here and not in ValidarExistenciaRelaciones, so a
                // missing article surfaces only after the relation checks pass.
                var articulosEmpresa = _erpUnitOfWork.ArticuloRepo.GetQuery().Select(a => a.codigo).ToList();

                // Se recorre cada precio en el array del archivo Excel
                foreach (PreciosExcelTemplate prenuevo in preciosImportados)
                {
                    // Only the article code is trimmed. The list and presentation values are
                    // compared as they are read.
                    string articuloId = prenuevo.Codigo.Trim();

                    //Validar articulo existe en la empresa
                    if (!articulosEmpresa.Contains(articuloId))
                    {
                        // Only the first missing article of a given code is reported, because
                        // TryAdd keeps the first entry for a key. The loop continues so every
                        // missing code is listed.
                        problemas.TryAdd("Articulo " + articuloId, "El artículo " + articuloId + " NO existe.");
                        continue;
                    }

                    // This filters the in-memory list loaded before the loop. Prices added in this
                    // loop are not in it, which is why duplicate rows are rejected before this
                    // point.
                    var q = preciosArticulosEmpresa.Where(pre => pre.articuloID == articuloId);

                    if (!string.IsNullOrEmpty(prenuevo.ListaPreciosID))
                    {
                        string lispreId = prenuevo.ListaPreciosID.Trim();
                        // The list filter uses the trimmed id, but the key used for duplicate and
                        // relation checks is the untrimmed cell value, so padded ids can pass
                        // validation and still match here.
                        q = q.Where(pre => pre.listprecioID == lispreId);
                    }
                    else
                    {
                        q = q.Where(pre => string.IsNullOrEmpty(pre.listprecioID));
                    }
                    if (prenuevo.PresentacionID != null)
                    {
                        q = q.Where(pre => pre.presentacionID == prenuevo.PresentacionID);
                    }
                    else
                    {
                        // A null presentation only matches prices stored without a presentation.
                        // It never matches every presentation of the article.
                        q = q.Where(pre => pre.presentacionID == null);
                    }

                    // Single throws if more than one stored price matches. An empty list id only
                    // matches prices stored without a list.
                    if (q.Any())
                    {
                        // obtengo el precio a modificar
                        var preedit =
                        q.Single();

                        // si existe se modifica con lo guardado en la instancia del Excel
                        _mapper.Map(prenuevo, preedit);

                        cantEdit++;
                    }
                    else
                    {
                        // no existe se crea una instancia nueva y se agregar al dbset
                        var precioAdd =
                        _mapper.Map<precio>(prenuevo);

                        _erpUnitOfWork.PrecioRepo.Add(precioAdd);

                        cantAdd++;
                    }
                }

                // Nothing is saved when any article is missing. Edits already mapped onto tracked
                // entities and rows already added stay pending in the shared unit of work.
                if (problemas.Count <= 0)
                    await _erpUnitOfWork.DC.SaveChangesAsync(cancellationToken);


                return (problemas, cantAdd, cantEdit);
            }

        }
        catch
        {
            throw;
        }
    }

    /// <summary>
    /// Verifica que no se repitan artículos en las importaciones
    /// </summary>
    /// <param name="preciosImportados"></param>
    /// <param name="problems"></param>
    private void ValidarDuplicados(List<PreciosExcelTemplate> preciosImportados, Dictionary<string, string> problems)
    {
        // Seleccionar duplicados en la lista preciosImportados para codigos de productos
        var productCodeDuplicados = preciosImportados
            .GroupBy(p => new { p.Codigo, p.PresentacionID, p.ListaPreciosID })
            .Where(g => g.Count() > 1)
            .ToList();

        foreach (var productCode in productCodeDuplicados)
        {
            // The key holds only the article code, so several duplicate groups of one article
            // produce a single message.
            problems.TryAdd("Duplicado " + productCode.Key.Codigo, $"El artículo {productCode.Key.Codigo} tiene más de un registro para la lista de precios {productCode.Key.ListaPreciosID} y presentación {productCode.Key.PresentacionID}.");
        }
    }

    private void ValidarExistenciaRelaciones(List<PreciosExcelTemplate> preciosImportados, bool empresaManeListpreNULL, List<listprecio> listasDePrecios, List<presentacion> presentaciones, Dictionary<string, string> problems)
    {
        foreach (PreciosExcelTemplate preciosImp in preciosImportados)
        {

            // si se especificó una presentación que no existe
            if (!presentaciones.Any(p => p.id == preciosImp.PresentacionID)
                && preciosImp.PresentacionID != null)
            {
                // Messages are keyed by value, so each unknown presentation or list is reported
                // only once however many rows use it.
                problems.TryAdd(
                    $"Presentacion {preciosImp.PresentacionID}",
                    $"El producto con presentación {preciosImp.PresentacionID} NO existe.");
            }

            // si la empresa NO maneja precios sin lista de precios
            if (!empresaManeListpreNULL && string.IsNullOrEmpty(preciosImp.ListaPreciosID))
            {
                problems.TryAdd("ListPrecioVacio", "No se especificó lista de precios.");
            }

            // si se especificó una lista de precios
            if (!string.IsNullOrEmpty(preciosImp.ListaPreciosID)
                && !listasDePrecios.Any(lp => lp.codigo == preciosImp.ListaPreciosID))
            {
                problems.TryAdd("ListPrecio " + preciosImp.ListaPreciosID, $"Esta lista de precios NO existe.");
            }
        }
    }
}
