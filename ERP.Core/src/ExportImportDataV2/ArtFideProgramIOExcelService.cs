/*
 * Exports the links between articles and loyalty programs to an Excel workbook and imports them
 * back as inserts or updates. Export loads three lists (existing links, articles, programs),
 * writes the article and program lists to a hidden "tablas" sheet and passes the links to
 * EndWrite; when no links exist it adds one sample row built from the first article and program.
 * Import reads the rows, writes nothing if any row reported a problem, and otherwise updates or
 * adds each link. It also queues webhook events for products whose programs appear in a configured
 * list, then saves everything with one SaveChanges call.
 */
using Fennetix.Common.DataIO.Excel;
using ERP.Core.ExportImportDataV2.Templates;
using ERP.DAL.Repositories;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;



namespace ERP.Core.ExportImportDataV2
{
    public class ArtFideProgramIOExcelService
    {
        private UnitOfWorkEF _erpUnitOfWork;
        private AutoMapper.IMapper _mapper;
        public ArtFideProgramIOExcelService(UnitOfWorkEF erpUnitOfWork)
        {
            this._erpUnitOfWork = erpUnitOfWork;
            // The mapper copies same-named properties from the Excel template to the entity;
            // Import uses it both to build new entities and to overwrite entities already tracked.
            var config = new AutoMapper.MapperConfiguration(cfg =>
            {
                cfg.CreateMap<ArtFideProgramaExcelTemplate, productloyaltyprogram>();
            });
            _mapper = config.CreateMapper();
        }

        public async Task<int> Export(string RutaArchivo)
        {
            try
            {
                // Display names join code and text, so productId 15 with detalle "Mesa" becomes
                // "15-Mesa"; rows are ordered by the article's description.
                var productoLoyaltyPrograms = await _erpUnitOfWork.DC.productloyaltyprogram
                    .OrderBy(prodLP => prodLP.articulo.detalle)
                    .Select(prodLP => new ArtFideProgramaExcelTemplate
                    {
                        Id = prodLP.Id,
                        ProductId = prodLP.productId,
                        ArticuloNombre = $"{prodLP.productId}-{prodLP.articulo.detalle}",
                        LoyaltyprogramId = prodLP.loyaltyprogramId,
                        FideProgramNombre = $"{prodLP.fideprograma.codigo}-{prodLP.fideprograma.nombre}"
                    })
                    .ToListAsync();

                var articulos = await _erpUnitOfWork.ArticuloRepo.GetQuery()
                                    .OrderBy(art => art.detalle)
                                    .Select(art => new ArticuloFideProgramExcelTemplate
                                    {
                                        Id = art.codigo,
                                        Nombre = $"{art.codigo}-{art.detalle}",
                                    }).ToListAsync();

                var programas = await _erpUnitOfWork.FideProgramaRepo.GetQuery()
                                    .OrderBy(fp => fp.nombre)
                                    .Select(fp => new FideProgramaTemplate
                                    {
                                        Id = fp.id,
                                        Nombre = $"{fp.codigo}-{fp.nombre}"
                                    }).ToListAsync();

                // Both lists must be non-empty because the sample row below reads their first
                // element, and First() throws on an empty list.
                if (!articulos.Any())
                {
                    throw new Exception("No existen articulos disponibles para asociar.\nPuede crearlos en Catalogos -> Inventarios -> Articulos");
                }

                if (!programas.Any())
                {
                    throw new Exception("No existen programas de fidelizacion disponibles para asociar.\nPuede crearlos en Catalogos -> Inventarios -> Articulos");
                }

                // The sample row keeps its Id at the default, so a later Import finds no link with
                // that Id and adds it as new.
                if (!productoLoyaltyPrograms.Any())
                {
                    var prodLP = new ArtFideProgramaExcelTemplate();
                    prodLP.ProductId = articulos.First().Id;
                    prodLP.ArticuloNombre = articulos.First().Nombre;
                    prodLP.LoyaltyprogramId = programas.First().Id;
                    prodLP.FideProgramNombre = programas.First().Nombre;
                    productoLoyaltyPrograms.Insert(0, prodLP);
                }

                using FileStream excelStream = new FileStream(RutaArchivo, FileMode.Create);
                // The stream and the manager are disposed when the method returns, after EndWrite
                // has run.
                using var s = new ExcelFileManager(excelStream, "FideProgramas");
                s.SheetsToHidden.Add("tablas");
                s.Write(articulos, "tablas");
                s.Write(programas, "tablas");
                s.EndWrite(productoLoyaltyPrograms);

                // The count includes the sample row when one was inserted.
                return productoLoyaltyPrograms.Count;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public async Task<(Dictionary<string, string> problems, int cantAdd, int cantEdit)> Import(
            string RutaArchivo, CancellationToken cancellationToken)

        {
            // The stream is opened before the try so the finally block can always dispose it,
            // since the manager here is not in a using statement.
            FileStream ExcelStream = new FileStream(RutaArchivo, FileMode.Open);
            try
            {
                var s = new ExcelFileManager(ExcelStream, "FideProgramas");
                Dictionary<string, string> problems = new Dictionary<string, string>();
                List<ArtFideProgramaExcelTemplate> resultsArticulo =
                    await s.Read<ArtFideProgramaExcelTemplate>(problems);

                int cantAdd = 0, cantEdit = 0;
                // A single problem skips all writes, so the counts returned stay at zero.
                if (!problems.Any())
                {
                    foreach (var artFideProgramExcel in resultsArticulo)
                    {
                        // One query runs per row; a matched entity is tracked, so the values
                        // copied into it by Map are saved later.
                        var artFideprograma = await _erpUnitOfWork.DC.productloyaltyprogram
                            .FirstOrDefaultAsync(p => p.Id == artFideProgramExcel.Id);
                        if (artFideprograma != null)
                        {
                            _mapper.Map(artFideProgramExcel, artFideprograma);
                            cantEdit++;
                        }
                        else
                        {
                            artFideprograma = _mapper.Map<productloyaltyprogram>(artFideProgramExcel);
                            // The key is reset to zero so EF treats it as unset instead of
                            // inserting the Id taken from the sheet.
                            artFideprograma.Id = 0;
                            _erpUnitOfWork.DC.productloyaltyprogram.Add(artFideprograma);
                            cantAdd++;
                        }
                    }

                    var specialCompanySetting = new SpecialCompanySettings(_erpUnitOfWork);
                    // Rows are grouped by product, so rows (5,A), (5,B), (7,C) give one group for
                    // product 5 and one for product 7.
                    var events = resultsArticulo.GroupBy(x=>x.ProductId).ToList();
                    foreach (var artFide in events)
                    {
                        var eventosPendiente = artFide.Select(x => x.LoyaltyprogramId.ToString()).ToArray();
                        // The setting is a comma-separated list compared as strings against
                        // program ids; "3, 8" becomes ["3","8"], so a product linked to program 8
                        // matches.
                        var specialCompanyProgramas = specialCompanySetting.ProgramasFidelizaReportarWebHookValePro.Value.Split(',').Select(x=>x.Trim()).ToArray();
                        foreach (var program in specialCompanyProgramas)
                        {
                            // The break limits each product to at most one queued event, even when
                            // several of its programs match.
                            if (eventosPendiente.Contains(program))
                            {
                                await Task.Delay(300);
                                // The event carries only the serialized product id as its content
                                // and starts with status 0.
                                var webhookEventStatus = new WebhookEventStatus()
                                {
                                    ChangeOperation = "I", TenantId = 0, CreatedAt = DateTime.Now,
                                    TableId =1 /* CAMBIO PRODUCTO*/, Status = 0,
                                    ResponseContent = JsonSerializer.Serialize(artFide.Key),
                                    WebhookUrl = specialCompanySetting.EndPointNotificacionCRUDProductoServicioWebHook.Value
                                };
                                _erpUnitOfWork.DC.WebhookEventStatus.Add(webhookEventStatus);
                                break;
                            }
                        }
                    }
                    // Updates, new links and queued events are all written in this one synchronous
                    // call.
                    _erpUnitOfWork.DC.SaveChanges();
                }

                return (problems, cantAdd, cantEdit);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                ExcelStream.Dispose();
            }
        }
    }
}
