/*
 * Imports articles from a spreadsheet into the catalogue, together with each article's
 * per-supplier costs and its sale prices per price list, and exports the catalogue back to a
 * spreadsheet. Import works in two phases over the parsed rows. First it groups rows by article
 * code, loads the matching articles and reference tables, and reports every problem it finds. Only
 * when no error was recorded does it create or update articles, supplier cost headers with their
 * per-city details, and prices on the unit of work. The only save call in Import is the bulk save
 * at its end, which neither validation return reaches.
 */
using Fennetix.Common.Core.FormatStrings;
using Fennetix.Common.DataIO.Excel;
using Fennetix.Common.Serialization;
using ERP.Constants;
using ERP.Core.Exceptions;
using ERP.Core.Purchase;
using ERP.DAL.Repositories;
using ERP.Entities;
using ERP.Entities.Results;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.IntegrationIO
{
    /// <summary>
    /// Import and Export override EntityDataIntegration; UoW, OC, ErrorValidations and the row
    /// counters used below come from that base.
    /// </summary>
    public class ArticleIntegrationManager : EntityDataIntegration
    {

        /// <summary>
        /// Articles already stored whose code appears in the sheet, filled at the start of Import.
        /// Every later step matches against it to choose between create and update. The entities
        /// stay tracked, so field changes made in the update loop are what the price step reads
        /// afterwards.
        /// </summary>
        private List<articulo> ArticulosExistentes;
        private List<articulo> ArticulosNuevosAImportar;
        public int ConteoCostosProveedor { get; set; }

        public int ConteoPreciosVenta { get; set; }

        /// <summary>
        /// Must be set before Import. When true, existing articles are overwritten from the sheet,
        /// existing supplier cost details are updated, and the tax rate code of existing articles
        /// is validated.
        /// </summary>
        public bool ActualizarCamposDeArticuloExistente;
        public ArticleIntegrationManager(UnitOfWorkEF UoW, Func<UnitOfWorkEF> createUoWEF) : base(UoW, createUoWEF)
        {
            ArticulosNuevosAImportar = new List<articulo>();
        }

        /// <summary>
        /// Reads the sheet, validates it completely, then applies all changes and saves them in one
        /// call; any format or validation error returns before anything is changed.
        /// </summary>
        public override async Task Import(Stream excelFileOpened)
        {
            ExcelFileManager excelFileManager = new ExcelFileManager(excelFileOpened);
            var ErrorFormat = new Dictionary<string, string>();

            // Parse errors are not thrown but collected in ErrorFormat, one entry per problem, and
            // each becomes a ValidationException message.
            var articulosExceles = await excelFileManager.Read<ArticuloExcel>(ErrorFormat);

            // A malformed sheet stops here, before any database lookup is made.
            if (ErrorFormat.Any())
            {
                foreach (var error in ErrorFormat)
                {
                    var exception = new ValidationException($"{error.Key} {error.Value}", null);
                    ErrorValidations.Add(exception);
                }
                return;
            }

            // Distinct by exact text, so the database filter below sends each code once.
            var codigosArticulosAImportar = articulosExceles.Select(t => t.codigo).Distinct().ToList();

            var idsProveedorsAImportar = articulosExceles.Where(t => !string.IsNullOrEmpty(t.provartProveedorID)).Select(t => t.provartProveedorID).Distinct().ToList();

            var ciudadesProveedorAImportar = articulosExceles.Where(t => !string.IsNullOrEmpty(t.provartCiudadID)).Select(t => t.provartCiudadID).Distinct().ToList();

            // Loads only articles whose code is in the sheet; the later in-memory matches compare
            // these codes case-insensitively after trimming the sheet side.
            this.ArticulosExistentes = await OC.articulo.Where(a => codigosArticulosAImportar.Contains(a.codigo)).ToListAsync();
            var codigosArticulosExistentes = new List<string>();
            codigosArticulosExistentes.AddRange(ArticulosExistentes.Select(a => a.codigo).ToList<string>());

            List<articulo> articulosNuevosAAdicionar = new List<articulo>();

            // Groups by exact code. For example, "ab1" and "AB1" form two groups that both match
            // one stored article through the case-insensitive lookup below.
            var ArticuloImportGroup = articulosExceles.GroupBy(t => t.codigo).Select(Group => new { Group, codigo = Group.Key }).Select(a => new { a.codigo, a.Group }).ToList();

            foreach (var artImportGroup in ArticuloImportGroup)
            {
                ArticuloExcel artImport = artImportGroup.Group.First();
                // SingleOrDefault throws if two loaded articles differ only by letter case.
                var articuloExistente = ArticulosExistentes.SingleOrDefault(t => t.codigo.ToLower() == artImportGroup.codigo.ToLower().Trim());
                if (articuloExistente == null)
                {
                    // Both branches add one to CountRowsToAdd; three distinct codes, one of them
                    // stored, give a count of 3.
                    CountRowsToAdd = CountRowsToAdd + 1;
                }
                else
                {
                    CountRowsToAdd = CountRowsToAdd + 1;
                    // Plain articles and kits stay in the import; any other stored type is dropped
                    // from it.
                    if (articuloExistente.tipo == TiposArticulo.Articulo.Codigo)
                    {
                        articulosNuevosAAdicionar.Add(articuloExistente);
                        OnMessageInformationValidation($"El articulo: {artImport.codigo}-{articuloExistente.detalle} ya existe en la base de datos. Se actualizarán o adicionará costos por proveedor y precios");
                    }
                    else if (articuloExistente.tipo == TiposArticulo.Kit.Codigo)
                    {
                        articulosNuevosAAdicionar.Add(articuloExistente);
                        OnMessageInformationValidation($"El articulo: {artImport.codigo}-{articuloExistente.detalle} ya existe en la base de datos como {TiposArticulo.Coleccion[articuloExistente.tipo].Nombre} y solo se actualizarán datos de precios de venta");
                    }
                    else if (articuloExistente.tipo != TiposArticulo.Articulo.Codigo && articuloExistente.tipo != TiposArticulo.Kit.Codigo)
                    {

                        OnMessageInformationValidation($"El articulo: {artImport.codigo}-{articuloExistente.detalle} ya existe en la base de datos como {TiposArticulo.Coleccion[articuloExistente.tipo].Nombre} y no se realizará actualización de datos");

                        // Removing the rows here matters because every later grouping is built
                        // from articulosExceles, so the code takes no further part in validation,
                        // costs or prices.
                        articulosExceles.RemoveAll(t => t.codigo == artImport.codigo);

                        codigosArticulosAImportar.Remove(artImport.codigo);
                    }
                }
            }

            // Reference tables are loaded whole and compared in memory with ToLower, so their
            // codes match regardless of case.
            var grupos = await OC.grupo.Select(g => new { g.codigo, g.nombre }).ToListAsync();

            var marcasMar = await OC.marca.Select(m => new { m.codigo, m.nombre }).ToListAsync();

            var lineas = await OC.linea.Select(l => new { l.codigo, l.nombre }).ToListAsync();

            var grupoCtas = await OC.grupoctas.Select(gc => new { gc.id, gc.nombre }).ToListAsync();

            var tarivas = await OC.tariva.Select(tariv => new { tariv.codigo, tariv.nombre, tariv.piva }).ToListAsync();

            // Only suppliers named in the sheet are loaded; their ids are compared with exact case
            // below.
            var proveedors = await OC.tercero.Where(t => idsProveedorsAImportar.Contains(t.id)).Select(ter => new { ter.id, ter.nombrecompleto }).ToListAsync();

            var ciudades = await OC.ciudad.Where(ciud => ciudadesProveedorAImportar.Contains(ciud.codigo)).Select(ciud => new { ciud.codigo, ciud.nombre }).ToListAsync();

            // The key includes the price value, so one article with one list appears once per
            // distinct value in the sheet.
            var ArticuloListPreciosImportGroups = articulosExceles.Where(t => t.precioListprecioID != null)
                .GroupBy(t => new { t.codigo, t.precioListprecioID, t.precioValor })
                .Select(Group => new { Group, Group.Key.codigo })
                .Select(a => new { a.Group, a.codigo, a.Group.Key.precioListprecioID })
                .Select(a => new { a.codigo, a.precioListprecioID, a.Group.Key.precioValor, a.Group })
                .ToList();

            // These are the list codes the sheet refers to; each is checked against the stored
            // lists further down.
            var listpreciosIds = ArticuloListPreciosImportGroups.Select(l => l.precioListprecioID).Distinct().ToList();

            // Reads every price list, without async, to check the list codes in memory.
            var listpreciosExistentes = OC.listprecio.Select(l => l).ToList();

            // Existing prices are fetched only for stored articles and for lists used in the
            // sheet.
            var preciosExistentes = await OC.precio.Where(t => listpreciosIds.Contains(t.listprecioID) && codigosArticulosExistentes.Contains(t.articuloID)).ToListAsync();

            // Rebuilt after the removals above, so dropped codes are absent from both the checks
            // and the article loop.
            var ArticuloPreciosImportGroups = articulosExceles.GroupBy(t => t.codigo).Select(Group => new { Group, codigo = Group.Key }).Select(a => new { a.codigo, a.Group }).ToList();
            foreach (var artGroup in ArticuloPreciosImportGroups)
            {

                // Reference codes are checked for items that will be created. For existing items
                // only the tax rate is checked, and only when their fields are updated later.
                if (!string.IsNullOrEmpty(artGroup.codigo))
                {
                    var existeArticulo = ArticulosExistentes.SingleOrDefault(t => t.codigo.ToLower() == artGroup.codigo.ToLower().Trim());
                    if (existeArticulo == null)
                    {

                        var artImport = artGroup.Group.First();
                        // A missing grupoID becomes null through ?. and never matches, so an empty
                        // reference code is reported as an error just like an unknown one.
                        if (!grupos.Any(t => t.codigo.ToLower() == artImport.grupoID?.ToLower()))
                        {
                            OnMessageErrorValidation($"Código de grupo {artImport.grupoID} no existe para el articulo {artGroup.codigo}, ingrese el nuevo grupo en la tabla grupo");
                        }
                        if (!marcasMar.Any(t => t.codigo.ToLower() == artImport.marcaID?.ToLower()))
                        {
                            OnMessageErrorValidation($"Código de marca {artImport.marcaID} no existe para el articulo {artGroup.codigo}, ingrese la nueva marca en la tabla marca");
                        }
                        if (!lineas.Any(t => t.codigo.ToLower() == artImport.lineaID?.ToLower()))
                        {
                            OnMessageErrorValidation($"Código de línea {artImport.lineaID} no existe para el articulo {artGroup.codigo}, ingrese la nueva línea en la tabla linea");
                        }
                        if (!grupoCtas.Any(t => t.id.ToLower() == artImport.grupoCtasID?.ToLower()))
                        {
                            OnMessageErrorValidation($"Código de grupo de cuentas {artImport.grupoCtasID} no existe para el articulo {artGroup.codigo}, ingrese el nuevo grupo de cuentas tabla grupoctas");
                        }
                        if (!tarivas.Any(t => t.codigo.ToLower() == artImport.tarivaID?.ToLower()))
                        {
                            OnMessageErrorValidation($"Código de tarifa de IVA {artImport.tarivaID} no existe para el articulo {artGroup.codigo}, ingrese la nueva tariva de IVA en la tabla tariva");
                        }
                    }
                    else if (this.ActualizarCamposDeArticuloExistente && !tarivas.Any(t => t.codigo.ToLower() == artGroup.Group.First().tarivaID?.ToLower()))
                    {
                        OnMessageErrorValidation($"Código de tarifa de IVA {artGroup.Group.First().tarivaID} no existe para el articulo {artGroup.codigo}, ingrese la nueva tariva de IVA en la tabla tariva");
                    }
                }
            }

            // Groups by code and supplier; rows without a supplier form a group of their own,
            // which both supplier loops skip.
            var ArticuloProveedorImportGroups = articulosExceles.GroupBy(t => new { t.codigo, t.provartProveedorID }).Select(Group => new { Group, Group.Key.codigo }).Select(a => new { a.Group, a.codigo }).Select(a => new { a.Group, a.codigo, a.Group.Key.provartProveedorID }).ToList();

            foreach (var artProvImportGroup in ArticuloProveedorImportGroups)
            {
                ArticuloExcel artProvImport = artProvImportGroup.Group.FirstOrDefault();

                // Supplier data is optional per row; a group whose first row has no supplier id is
                // not validated.
                if (artProvImport != null && !string.IsNullOrEmpty(artProvImport.provartProveedorID))
                {
                    // Reported once per article-supplier group, so a missing supplier used by
                    // several articles is listed once for each.
                    if (!proveedors.Any(t => t.id == artProvImport.provartProveedorID))
                    {
                        OnMessageErrorValidation($"Costos por proveedor: El id de proveedor: {artProvImport.provartProveedorID} no existe");
                    }

                    foreach (var fila in artProvImportGroup.Group)
                    {
                        // Only checked when both dates are given; an open end is later filled with
                        // the minimum or maximum date.
                        if (fila.provartFechaInicioVigencia != null && fila.provartFechaFinalVigencia != null && fila.provartFechaFinalVigencia < fila.provartFechaInicioVigencia)
                        {
                            OnMessageErrorValidation($"Costos por proveedor: La fecha de vigencia final es inferior a la fecha inicio. Articulo: {fila.codigo}, Id de proveedor: {fila.provartProveedorID}");
                        }

                        // City is optional; an empty value means the detail applies without a
                        // city.
                        if (!string.IsNullOrEmpty(fila.provartCiudadID) && !ciudades.Any(ciud => ciud.codigo == fila.provartCiudadID))
                        {
                            OnMessageErrorValidation($"Costos por proveedor: La ciudad {fila.provartCiudadID} no existe para el id de proveedor: {fila.provartProveedorID}");
                        }
                    }
                }
            }
            foreach (var lpreID in listpreciosIds)
            {
                // Exact comparison against the stored list codes.
                if (!listpreciosExistentes.Any(t => t.codigo == lpreID))
                {
                    OnMessageErrorValidation($"No existe la lista de precios {lpreID}");
                }
            }

            // Stops before any entity is added or modified when ErrorValidations holds anything,
            // whether from format or validation checks.
            if (ErrorValidations.Count > 0) return;

            if (this.CountRowsToAdd > 0) { OnMessageInformationValidation($"Articulos nuevos a importar {this.CountRowsToAdd}"); }

            if (this.CountRowsToUpdate > 0) { OnMessageInformationValidation($"Articulos a actualizar {this.CountRowsToUpdate}"); }

            // New articles are kept here so the price step can read their tax rate, since they are
            // not in ArticulosExistentes.
            List<articulo> articulosNuevosParaLuegoActualizarporBulk = new List<articulo>();

            foreach (var artImportGroup in ArticuloPreciosImportGroups.ToList())
            {
                ArticuloExcel artImport = artImportGroup.Group.First();
                if (!string.IsNullOrEmpty(artImport.codigo))
                {
                    // Only the first row of each code group supplies article fields; other rows
                    // for the same code only add costs or prices.
                    var articulo = ArticulosExistentes.SingleOrDefault(t => t.codigo.ToLower() == artImport.codigo.ToLower().Trim());
                    if (articulo == null)
                    {
                        articulo = new articulo
                        {
                            codigo = artImport.codigo,
                            detalle = artImport.detalle
                        };
                        // GetNewArticle receives the entity with its code and detail set; the
                        // sheet fields are assigned after it, so they are the values the entity
                        // ends with.
                        UoW.ArticuloRepo.GetNewArticle(articulo);
                        articulo.grupoID = artImport.grupoID;
                        articulo.esbonovalor = artImport.esBonoValor;
                        articulo.alto = artImport.alto;
                        articulo.ancho = artImport.ancho;
                        articulo.profundidad = artImport.profundidad;
                        articulo.peso = artImport.peso;
                        articulo.anexo2 = artImport.anexo2;
                        articulo.altocosto = artImport.altoCosto;
                        articulo.grupoctasID = artImport.grupoCtasID;
                        articulo.tarivaID = artImport.tarivaID;
                        articulo.lineaID = artImport.lineaID;
                        articulo.marcaID = artImport.marcaID;
                        articulo.nombrepres = artImport.presentacion;
                        articulo.refprovee = artImport.refProveedor;
                        articulo.ultcosto = artImport.ultimoCosto;
                        articulosNuevosParaLuegoActualizarporBulk.Add(articulo);
                        // Added to the unit of work only; it is persisted by the bulk save at the
                        // end.
                        UoW.ArticuloRepo.Add(articulo);
                    }
                    else if (this.ActualizarCamposDeArticuloExistente)
                    {
                        // Each field is assigned only when it differs from the stored value. Kits
                        // reach this branch too, since only other types were dropped.
                        if (articulo.detalle != artImport.detalle) { articulo.detalle = artImport.detalle; }

                        if (articulo.nombrepres != artImport.presentacion) { articulo.nombrepres = artImport.presentacion; }

                        if (articulo.anexo2 != artImport.anexo2) { articulo.anexo2 = artImport.anexo2; }

                        if (articulo.refprovee != artImport.refProveedor) { articulo.refprovee = artImport.refProveedor; }

                        if (articulo.lineaID != artImport.lineaID) { articulo.lineaID = artImport.lineaID; }

                        if (articulo.marcaID != artImport.marcaID) { articulo.marcaID = artImport.marcaID; }

                        if (articulo.grupoID != artImport.grupoID) { articulo.grupoID = artImport.grupoID; }

                        if (articulo.tarivaID != artImport.tarivaID) { articulo.tarivaID = artImport.tarivaID; }

                        if (articulo.ultcosto != artImport.ultimoCosto) { articulo.ultcosto = artImport.ultimoCosto; }

                        if (articulo.peso != artImport.peso) { articulo.peso = artImport.peso; }

                        if (articulo.profundidad != artImport.profundidad) { articulo.profundidad = artImport.profundidad; }
                        if (articulo.alto != artImport.alto) { articulo.alto = artImport.alto; }

                        if (articulo.ancho != artImport.ancho) { articulo.ancho = artImport.ancho; }

                        if (articulo.esbonovalor != artImport.esBonoValor) { articulo.esbonovalor = artImport.esBonoValor; }

                        if (articulo.altocosto != artImport.altoCosto) { articulo.altocosto = artImport.altoCosto; }

                    }
                }
            }

            // Used only for supplier headers that already exist.
            PurchaseOrderSupplierUtility compraOrdenProveedorUtility = new PurchaseOrderSupplierUtility(UoW, CreateUoWEF);

            // Headers are loaded with their details so cities can be matched in memory without
            // further queries.
            var provArtsExistentes = await OC.provart.Include(t => t.provartdetalles).Where(t => codigosArticulosExistentes.Contains(t.articuloID)).ToListAsync();

            foreach (var artProvImportGroup in ArticuloProveedorImportGroups)
            {
                ArticuloExcel artProvImport = artProvImportGroup.Group.FirstOrDefault();

                if (artProvImport != null && !string.IsNullOrEmpty(artProvImport.provartProveedorID))
                {
                    provart provArtExistente = null;
                    // A header can only exist for a stored article; for a new article a header is
                    // always created.
                    if (ArticulosExistentes.Any(t => t.codigo.ToLower() == artProvImport.codigo.ToLower().Trim()))
                    {
                        // Article code is matched ignoring case, supplier id with exact case;
                        // SingleOrDefault throws if two headers match.
                        provArtExistente = provArtsExistentes.SingleOrDefault(t => t.articuloID.ToLower() == artProvImport.codigo.ToLower().Trim() && t.proveedorID == artProvImport.provartProveedorID);
                    }

                    // Se carga nuevo costo por proveedor
                    if (provArtExistente == null)
                    {
                        provArtExistente = new provart();
                        provArtExistente.activo = true;
                        provArtExistente.articuloID = artProvImport.codigo;
                        provArtExistente.proveedorID = artProvImport.provartProveedorID;
                        // Missing dates open the range at the extremes, so a row without dates is
                        // valid for any date.
                        provArtExistente.fechadesde = artProvImport.provartFechaInicioVigencia ?? DateTimeFormats.DateFromMinimum;
                        provArtExistente.fechahasta = artProvImport.provartFechaFinalVigencia ?? DateTimeFormats.DateToMaximum;
                        // decimal.Round with two places rounds midpoints to even, so 10.125
                        // becomes 10.12 and 10.135 becomes 10.14; a missing cost becomes 0.
                        provArtExistente.vrcosto = decimal.Round(artProvImport.provartCostoUnitario ?? 0, 2);
                        provArtExistente.despachodirecto = artProvImport.provartDespachoDirecto ?? false;
                        provArtExistente.refprovee = artProvImport.provartRefProveedor;

                        // The first detail is built from the new header and takes the first row's
                        // city, which may be null.
                        provartdetalle provArtDetalle = CloneHelper.CloneTo<provartdetalle>(provArtExistente, null, null, true);
                        provArtDetalle.ciudadID = artProvImport.provartCiudadID;
                        provArtExistente.provartdetalles.Add(provArtDetalle);

                        // Adds one detail per further row with a city different from the first
                        // row's. For example, rows with cities A, B and empty give details A and
                        // B; the empty row adds none.
                        foreach (var artProvDetImport in artProvImportGroup.Group.Where(t => !string.IsNullOrEmpty(t.provartCiudadID) && t.provartCiudadID != artProvImport.provartCiudadID))
                        {
                            provartdetalle provArtDetNuevo = CloneHelper.CloneTo<provartdetalle>(provArtExistente, null, null, true);
                            DateTime fechadesde = artProvDetImport.provartFechaInicioVigencia ?? DateTimeFormats.DateFromMinimum;
                            DateTime fechahasta = artProvDetImport.provartFechaFinalVigencia ?? DateTimeFormats.DateToMaximum;
                            provArtDetNuevo.fechadesde = fechadesde;
                            provArtDetNuevo.fechahasta = fechahasta;
                            provArtDetNuevo.ciudadID = artProvDetImport.provartCiudadID;
                            provArtExistente.provartdetalles.Add(provArtDetNuevo);
                        }

                        // Details travel inside the header's collection, so adding the header adds
                        // them too.
                        UoW.ProvArtRepo.Add(provArtExistente);
                    }
                    else // el artículo está por ser actualizado
                    {
                        // Without the flag, an existing header and its details are left as stored;
                        // only the cost utility call below runs.
                        if (this.ActualizarCamposDeArticuloExistente)
                        {
                            foreach (var artProvDetImport in artProvImportGroup.Group)
                            {
                                provartdetalle provArtDetExistente = null;

                                // An empty or missing city is matched to the detail whose city is
                                // null.
                                if (!string.IsNullOrEmpty(artProvDetImport.provartCiudadID))
                                {
                                    // SingleOrDefault throws if two details of the header share
                                    // the same city.
                                    provArtDetExistente = provArtExistente.provartdetalles.SingleOrDefault(t => t.ciudadID == artProvDetImport.provartCiudadID);
                                }
                                else
                                {
                                    provArtDetExistente = provArtExistente.provartdetalles.SingleOrDefault(t => t.ciudadID == null);
                                }
                                if (provArtDetExistente == null)
                                {
                                    // se carga costo por proveedor para el detalle
                                    provArtDetExistente = CloneHelper.CloneTo<provartdetalle>(provArtExistente, null, null, true);
                                    // Reset so the new detail does not carry whatever id the clone
                                    // gave it from the stored header.
                                    provArtDetExistente.id = 0;
                                    provArtDetExistente.ciudadID = artProvDetImport.provartCiudadID;
                                    provArtExistente.provartdetalles.Add(provArtDetExistente);
                                }

                                // se actualiza el detalle - acá puede actualizar el detalle existente o el detalle nuevo que se inicializó ahorita arriba
                                DateTime fechadesde = artProvDetImport.provartFechaInicioVigencia ?? DateTimeFormats.DateFromMinimum;
                                DateTime fechahasta = artProvDetImport.provartFechaFinalVigencia ?? DateTimeFormats.DateToMaximum;
                                // Rounded as for a new header, so an unchanged cost compares equal
                                // and is not reassigned.
                                decimal vrcosto = decimal.Round(artProvDetImport.provartCostoUnitario ?? 0, 2);

                                // Each value is assigned only when it differs from the detail's
                                // current one.
                                if (provArtDetExistente.fechadesde != fechadesde)
                                {
                                    provArtDetExistente.fechadesde = fechadesde;
                                }
                                if (provArtDetExistente.fechahasta != fechahasta)
                                {
                                    provArtDetExistente.fechahasta = fechahasta;
                                }
                                if (provArtDetExistente.vrcosto != vrcosto)
                                {
                                    provArtDetExistente.vrcosto = vrcosto;
                                }
                            }
                        }

                        // Called for every existing header, whether or not the flag is set, after
                        // its details have been updated.
                        compraOrdenProveedorUtility.UpdateCurrentCostByPurchaseAgreement(provArtExistente);
                    }
                }
            }

            // The company's price settings feed PriceUtility, which derives the tax-inclusive
            // price below.
            CompanyPriceSettingResult empresaPriceSetting = UoW.EmpresaRepo.GetCompanyPriceSettingResult();
            PriceUtility priceUtility = new PriceUtility(OC, empresaPriceSetting);
            // Runs once per distinct article, list and value, after the article loop, so the tax
            // rates read here already reflect any update from the sheet.
            foreach (var artPreGroup in ArticuloListPreciosImportGroups)
            {

                string tarivaID = null;
                ERP.Entities.precio precioExistente = null;

                if (ArticulosExistentes.Any(t => t.codigo.ToLower() == artPreGroup.codigo.ToLower().Trim()))
                {
                    var articulo = ArticulosExistentes.Single(t => t.codigo.ToLower() == artPreGroup.codigo.ToLower().Trim());
                    // The stored article's tax rate; with ActualizarCamposDeArticuloExistente set,
                    // it is the sheet value assigned in the update loop.
                    tarivaID = articulo.tarivaID;
                    // Matched by list and by code ignoring case; a missing match means a new price
                    // is added below.
                    precioExistente = preciosExistentes.SingleOrDefault(t => t.articuloID.ToLower() == artPreGroup.codigo.ToLower().Trim() && t.listprecioID == artPreGroup.precioListprecioID);
                }
                else
                {
                    // Exact code match against the articles created above; Single throws if none
                    // or several match.
                    var articulo = articulosNuevosParaLuegoActualizarporBulk.Single(t => t.codigo == artPreGroup.codigo);
                    tarivaID = articulo.tarivaID;
                }

                // New prices are only attached to the unit of work here; their values are set
                // below just as for existing ones.
                if (precioExistente == null)
                {
                    precioExistente = new ERP.Entities.precio
                    {
                        articuloID = artPreGroup.codigo,
                        listprecioID = artPreGroup.precioListprecioID
                    };
                    UoW.PrecioRepo.Add(precioExistente);
                }


                // Rounded to two places with midpoints to even; a missing value becomes 0.
                decimal precioValor = decimal.Round(artPreGroup.precioValor ?? 0, 2);

                // The value is assigned only when it differs from the stored one.
                if (precioExistente.valor != precioValor)
                {
                    precioExistente.valor = precioValor;
                }

                // Single requires exactly one tax rate with this code. Like the validation
                // above, this lookup ignores case.
                var tarifaIva = tarivas
                    .Single(t => t.codigo.ToLower() == tarivaID?.ToLower());


                // valormiva is recomputed on every pass from the rounded value and the tax
                // percentage piva, even when the value is unchanged.
                precioExistente.valormiva = priceUtility.CalculatePrice(precioExistente.valor, tarifaIva.piva, 0, null, null, true, null, false);
            }

            try
            {
                // One bulk save persists every article, supplier cost and price tracked above.
                await UoW.BulkSaveChangesAsync();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Reached only after the save has completed without throwing.
            this.OnMessageInformationValidation("Proceso completado correctamente");
        }

        /// <summary>
        /// Writes the articles to a new spreadsheet, or an empty sheet of ArticuloExcel rows when
        /// AsTemplate is true.
        /// </summary>
        public override async Task Export(Stream excelFileCreate, bool AsTemplate = false)
        {
            ExcelFileManager excelFileManager = new ExcelFileManager(excelFileCreate);
            if (AsTemplate)
            {
                // The empty list goes through the same Add call as the real data, so the template
                // has the same row type as an export.
                var articulos = new List<ArticuloExcel>();

                excelFileManager.Add(articulos);
                return;
            }

            // The repository returns the rows already shaped as ArticuloExcel, so they are passed
            // to the writer unchanged.
            List<ArticuloExcel> dataArticulos = await UoW.ArticuloRepo.GetListOfArticles().ToListAsync();

            excelFileManager.Add(dataArticulos);
        }
    }
}
