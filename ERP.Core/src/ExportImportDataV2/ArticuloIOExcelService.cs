/*
 * Moves articles between the database and an Excel workbook in two column layouts: a basic one,
 * and a wider one with premium class and attribute columns. Each export queries lookup lists and
 * stops with a message if a required list is empty. It then writes the lookups to a "tablas" sheet
 * and the article rows to an "Articulos" sheet. Each import reads the "Articulos" sheet into
 * template objects, finds an IVA tariff for each row, and updates or adds articles through the
 * unit of work, saving once at the end. The AutoMapper map built in the constructor covers only
 * one template type, so the constructor flag must match the import method that is later called.
 */
using System.Collections.Generic;
using System.Linq;
using Fennetix.Common.DataIO.Excel;
using System.Threading.Tasks;
using System.IO;
using ERP.Core.ExportImportDataV2.Templates;
using ERP.DAL.Repositories;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using System.Threading;
using System;
using AutoMapper;
using System.Text.Json;
using ERP.Constants;
namespace ERP.Core.ExportImportDataV2
{
    public class ArticuloIOExcelService
    {
        /// <summary>
        /// Shared by every method for repositories and the DC context. Entities changed by an
        /// import stay tracked here until SaveChanges is called.
        /// </summary>
        UnitOfWorkEF _erpUnitOfWork;
        /// <summary>
        /// Set once in the constructor. It holds a single map from one template type to articulo,
        /// and only the import methods use it.
        /// </summary>
        IMapper _mapper;

        /// <summary>
        /// formatoCyrivik selects which template type the mapper can read: true for
        /// ArticuloExcelCyrivikTemplate, false for ArticuloExcelTemplate. AutoMapper copies
        /// properties whose names match. If a service built with one flag calls the other import,
        /// Map is asked for a type pair that was never configured, and AutoMapper throws at that
        /// point.
        /// </summary>
        public ArticuloIOExcelService(UnitOfWorkEF erpUnitOfWork,bool formatoCyrivik)
        {
            _erpUnitOfWork = erpUnitOfWork;

            if(formatoCyrivik)
            {
                _mapper = new MapperConfiguration(cfg =>
                {
                    cfg.CreateMap<ArticuloExcelCyrivikTemplate, Entities.articulo>();

                }).CreateMapper();
            }
            else
            {
                _mapper = new MapperConfiguration(cfg =>
                {
                    cfg.CreateMap<ArticuloExcelTemplate, Entities.articulo>();

                }).CreateMapper();
            }
        }

        /// <summary>
        /// Returns the number of rows handed to the article sheet. That number is 1 when there are
        /// no articles, because a sample row is added. FileMode.Create replaces any existing file
        /// at the path.
        /// </summary>
        public async Task<int> Export(string RutaArchivo)
        {

            // Id is the group codigo and Nombre joins codigo and nombre, so codigo "05" with
            // nombre "Camisas" gives "05-Camisas". The same list feeds the lookup sheet and the
            // GrupoNombre column below, so both show identical text.
            var grupoList = await _erpUnitOfWork.GrupoRepo.GetQuery().OrderBy(grupo => grupo.nombre).Select(grupo => new GrupoArtTemplate
            {
                Id = grupo.codigo,
                Nombre = $"{grupo.codigo}-{grupo.nombre}"
            }).ToListAsync();

            // Only rows whose tipo equals the Articulo code are included. The list is materialised
            // first, so the projection below runs in memory and can search grupoList.
            var articuloList = await _erpUnitOfWork.ArticuloRepo.GetQuery(a=> a.tipo == TiposArticulo.Articulo.Codigo).ToListAsync();
            // GrupoNombre is taken from grupoList by grupoID rather than from the navigation, so
            // it matches the "codigo-nombre" text of the lookup sheet. A null grupoimptoID becomes
            // 0. Codigo is a string, so sorting puts "100" before "20".
            var list = articuloList.Select(art => new ArticuloExcelTemplate
            {
                    Codigo = art.codigo,
                    Detalle= art.detalle,
                    RefProveedor = art.refprovee,
                    GrupoCtasID= art.grupoctasID,
                    GrupoCtasNombre = art.grupoctas == null ? null : art.grupoctas.nombre,
                    LineaID = art.lineaID,
                    LineaNombre = art.linea == null ? null : art.linea.nombre,
                    MarcaID=art.marcaID,
                    MarcaNombre= art.marca.nombre,
                    GrupoID = art.grupoID,
                    GrupoNombre = art.grupo == null ? null : grupoList.First(g => g.Id == art.grupoID).Nombre,
                    GrupoImptoID = art.grupoimptoID ?? 0,
                    GrupoImptoNombre = art.grupoimpto == null ? null : art.grupoimpto.nombre,
                    vrunitibua = art.vrunitibua,
                    VrUltCosto = art.ultcosto,
                    Peso= art.peso,
                    Profundidad = art.profundidad,
                    Ancho =art.ancho,
                    Alto = art.alto
            }).OrderBy(a => a.Codigo).ToList();

            // Only accounting groups of these four classes are offered as choices for articles.
            var clasesGrupoCtas = new string[] { ClaseGrupoCtas.MercanciasNoFabricadasEmpresa.Codigo, ClaseGrupoCtas.MateriasPrimas.Codigo,
                                                ClaseGrupoCtas.ArticuloNoinventariable.Codigo,ClaseGrupoCtas.ProductosManufacturadosEmpresa.Codigo};

            // Filtered and sorted by name in the query. The second OrderBy on Nombre keeps that
            // same order.
            var Gcuentas = await _erpUnitOfWork.GrupoCtasRepo.GetQuery().Where(gCtas=> clasesGrupoCtas.Contains(gCtas.clase)).OrderBy(gCtas => gCtas.nombre)
                                                      .Select(gCtas => new GrupoCtasArtTemplate
                                                      {
                                                          Id = gCtas.id,
                                                          Nombre = gCtas.nombre
                                                      }).OrderBy(z=>z.Nombre).ToListAsync();

            // Id is the line codigo, not a database id, and the list is ordered by name.
            var lineasPro = await _erpUnitOfWork.LineaRepo.GetQuery().OrderBy(lin => lin.nombre)
                                                  .Select(lin => new LineaArtTemplate
                                                  {
                                                      Id = lin.codigo,
                                                      Nombre = lin.nombre
                                                  }).ToListAsync();

            // Brands follow the same codigo and name shape as lines.
            var marcas = await _erpUnitOfWork.MarcaRepo.GetQuery().OrderBy(mar => mar.nombre)
                                                 .Select(mar => new MarcaArtTemplate
                                                 {
                                                     Id = mar.codigo,
                                                     Nombre = mar.nombre
                                                 }).ToListAsync();


            // Tax groups use their numeric Id. Import later relies on that Id to find the IVA
            // tariff.
            var GImptos = await _erpUnitOfWork.GrupoImptoRepo.GetQuery().OrderBy(gImp => gImp.nombre)
                                                        .Select(gImp => new GrupoImptoArtTemplate
                                                        {
                                                            Id = gImp.Id,
                                                            Nombre = gImp.nombre
                                                        }).ToListAsync();

            // These checks run after every lookup query and before the file is opened, so a
            // failure leaves no file on disk. Each message points the user to the catalogue screen
            // that needs an entry.
            if (!Gcuentas.Any())
            {
                throw new Exception("No existen modelos contables disponibles para asociar a articulos.\nPuede crearlos en Catalogos -> Modelos de contabilizacion");
            }

            if (!lineasPro.Any())
            {
                throw new Exception("No existen lineas disponibles para asociar a articulos.\nPuede crearlos en Catalogos -> Inventarios -> Lineas");
            }

            if (!marcas.Any())
            {
                throw new Exception("No existen marcas disponibles para asociar a articulos.\nPuede crearlos en Catalogos -> Inventarios -> Marcas");
            }

            if (!grupoList.Any())
            {
                throw new Exception("No existen grupos disponibles para asociar a articulos.\nPuede crearlos en Catalogos -> Inventarios -> Grupos");
            }
            if (!GImptos.Any())
            {
                throw new Exception("No existen Grupos de impuestos disponibles para asociar a articulos.\nPuede crearlos en Catalogos -> Inventarios -> Lineas");

            }

            // With no articles, a sample row is built from the first entry of each lookup list.
            // The workbook then shows one row whose ids all exist. Insert at index 0 places it
            // first.
            if (!list.Any())
            {
                var element = new ArticuloExcelTemplate();
                element.Codigo = "12345";
                element.Detalle = "Articulo de ejemplo";
                element.RefProveedor = "abc123";
                element.GrupoCtasID = Gcuentas.First().Id;
                element.GrupoCtasNombre = Gcuentas.First().Nombre;
                element.LineaID = lineasPro.First().Id;
                element.LineaNombre = lineasPro.First().Nombre;
                element.MarcaID = marcas.First().Id;
                element.MarcaNombre = marcas.First().Nombre;
                element.GrupoID = grupoList.First().Id;
                element.GrupoNombre = grupoList.First().Nombre;
                element.GrupoImptoID = GImptos.First().Id;
                element.GrupoImptoNombre = GImptos.First().Nombre;
                list.Insert(0, element);
            }
            // The main sheet is named "Articulos", the same name both import methods read from.
            using (var exceFileMana = new ExcelFileManager(new FileStream(RutaArchivo, FileMode.Create), "Articulos"))
            {
                // "tablas" is put in SheetsToHidden before anything is written to it.
                exceFileMana.SheetsToHidden.Add("tablas");
                
                // The five lookup lists are appended to the same "tablas" sheet in this order.
                // EndWrite gets the article rows last.
                exceFileMana.Write(Gcuentas, "tablas");
                exceFileMana.Write(lineasPro, "tablas");
                exceFileMana.Write(marcas, "tablas");
                exceFileMana.Write(grupoList, "tablas");
                exceFileMana.Write(GImptos, "tablas");

                exceFileMana.EndWrite(list);
            }

            // Includes the sample row when one was added.
            return list.Count;
        }

        /// <summary>
        /// Follows the same steps as Export and adds six premium classes and eight attribute lists:
        /// color, genero, manga, marca, opción, otros, talla and tipo. The attribute lists are read
        /// synchronously through DC and the repository before the async queries.
        /// </summary>
        public async Task<int> ExportFormatCyrivik(string RutaArchivo)
        {
            // Premium classes are not read from the database. They are built from this fixed
            // array.
            var listAtriClasePremio = new List<AtributoArtClasePremioTemplate>();
            var clasesPremio = new string[] { "NEQUI", "DAVIPLATA", "SERVICIOS PÚBLICOS Y PRIVADOS(SUPER PAGOS)", "PRODUCTO FÍSICO", "BNOS QUANTUM",
                "RECARGAS DE TIEMPO AL AIRE Y PAQUETES DE DATOS" };

            // Ids run from 1 to 6 in array order through clasesPremio[i-1], so Id 1 is "NEQUI" and
            // Id 6 is the last name. The bound 7 matches the six names, so adding a name means
            // raising the bound.
            for (int i = 1; i < 7; i++)
            {
                var atributoClasePremio = new AtributoArtClasePremioTemplate { Id = i, Nombre = clasesPremio[i-1] };
                listAtriClasePremio.Add(atributoClasePremio);
            }

            // The attribute type is found by its lowercased name and must exist, otherwise reading
            // .id on the null result throws. Its option values are sorted by text, each giving Id
            // as the option row id and Nombre as its text.
            int idTipo = _erpUnitOfWork.DC.arttipoatributo.FirstOrDefault(t => t.nombre.ToLower() == "color").id;
            var listAtributosColor = _erpUnitOfWork.ArtOpcionesValorTipoAtributoRepo.GetArtOpcionesValorTextoTipoatributoResults1(idTipo).OrderBy(z => z.valortexto).Select(aColor => new AtributoArtColorTemplate()
            {
                Id = aColor.id,
                Nombre = aColor.valortexto

            }).ToList();

            // An empty list gets a placeholder with Id 0 and "Ninguno", so the lookup sheet always
            // has a row. ImportFormatCyrivik treats an attribute id of 0 as "clear this
            // attribute".
            if (!listAtributosColor.Any())
            {
                listAtributosColor.Add(new AtributoArtColorTemplate() { Id = 0, Nombre = "Ninguno" });

            }

            // idTipo is reused for each attribute type in turn, with the same lookup and
            // placeholder steps as color.
            idTipo = _erpUnitOfWork.DC.arttipoatributo.FirstOrDefault(t => t.nombre.ToLower() == "genero").id;
            var listAtributoGenero = _erpUnitOfWork.ArtOpcionesValorTipoAtributoRepo.GetArtOpcionesValorTextoTipoatributoResults1(idTipo).OrderBy(z => z.valortexto).Select(aGenero => new AtributoArtGeneroTemplate()
            {
                Id = aGenero.id,
                Nombre = aGenero.valortexto

            }).ToList();

            if (!listAtributoGenero.Any())
            {
                listAtributoGenero.Add(new AtributoArtGeneroTemplate() { Id = 0, Nombre = "Ninguno" });

            }

           
            // Here the whole type row is kept and .id is read inside the call, so a missing
            // "manga" row also throws.
            var idAtributoTipo = _erpUnitOfWork.DC.arttipoatributo.FirstOrDefault(t => t.nombre.ToLower() == "manga");
            var listAtributoManga = _erpUnitOfWork.ArtOpcionesValorTipoAtributoRepo.GetArtOpcionesValorTextoTipoatributoResults1(idAtributoTipo.id).OrderBy(z => z.valortexto).Select(aManga => new AtributoArtMangaTemplate()
            {
                Id = aManga.id,
                Nombre = aManga.valortexto

            }).ToList();

            if (!listAtributoManga.Any())
            {
                listAtributoManga.Add(new AtributoArtMangaTemplate() { Id = 0, Nombre = "Ninguno" });

            }

            
            idTipo = _erpUnitOfWork.DC.arttipoatributo.FirstOrDefault(t => t.nombre.ToLower() == "marca").id;
            var listAtributoMarca = _erpUnitOfWork.ArtOpcionesValorTipoAtributoRepo.GetArtOpcionesValorTextoTipoatributoResults1(idTipo).OrderBy(z => z.valortexto).Select(aMarca => new AtributoArtMarcaTemplate()
            {
                Id = aMarca.id,
                Nombre = aMarca.valortexto

            }).ToList();

            if (!listAtributoMarca.Any())
            {
                listAtributoMarca.Add(new AtributoArtMarcaTemplate() { Id = 0, Nombre = "Ninguno" });

            }


            // The type name carries an accent, and ToLower does not remove accents, so the stored
            // name must be spelled "opción".
            idTipo = _erpUnitOfWork.DC.arttipoatributo.FirstOrDefault(t => t.nombre.ToLower() == "opción").id;
            var listAtributoOpcion = _erpUnitOfWork.ArtOpcionesValorTipoAtributoRepo.GetArtOpcionesValorTextoTipoatributoResults1(idTipo).OrderBy(z => z.valortexto).Select(aOpcion => new AtributoArtOpcionTemplate()
            {
                Id = aOpcion.id,
                Nombre = aOpcion.valortexto

            }).ToList();

            if (!listAtributoOpcion.Any())
            {
                listAtributoOpcion.Add(new AtributoArtOpcionTemplate() { Id = 0, Nombre = "Ninguno" });

            }

            
            idTipo = _erpUnitOfWork.DC.arttipoatributo.FirstOrDefault(t => t.nombre.ToLower() == "otros").id;
            var listAtributoOtros = _erpUnitOfWork.ArtOpcionesValorTipoAtributoRepo.GetArtOpcionesValorTextoTipoatributoResults1(idTipo).OrderBy(z => z.valortexto).Select(aOtros => new AtributoArtOtrosTemplate()
            {
                Id = aOtros.id,
                Nombre = aOtros.valortexto

            }).ToList();

            if (!listAtributoOtros.Any())
            {
                listAtributoOtros.Add(new AtributoArtOtrosTemplate() { Id = 0, Nombre = "Ninguno" });

            }

            
            idTipo = _erpUnitOfWork.DC.arttipoatributo.FirstOrDefault(t => t.nombre.ToLower() == "talla").id;
            var listAtributoTalla = _erpUnitOfWork.ArtOpcionesValorTipoAtributoRepo.GetArtOpcionesValorTextoTipoatributoResults1(idTipo).OrderBy(z => z.valortexto).Select(aTalla => new AtributoArtTallaTemplate()
            {
                Id = aTalla.id,
                Nombre = aTalla.valortexto

            }).ToList();

            if (!listAtributoTalla.Any())
            {
                listAtributoTalla.Add(new AtributoArtTallaTemplate() { Id = 0, Nombre = "Ninguno" });

            }

            idTipo = _erpUnitOfWork.DC.arttipoatributo.FirstOrDefault(t => t.nombre.ToLower() == "tipo").id;
            var listAtributoTipo = _erpUnitOfWork.ArtOpcionesValorTipoAtributoRepo.GetArtOpcionesValorTextoTipoatributoResults1(idTipo).OrderBy(z => z.valortexto).Select(aTipo => new AtributoArtTipoTemplate()
            {
                Id = aTipo.id,
                Nombre = aTipo.valortexto

            }).ToList();

            if (!listAtributoTipo.Any())
            {
                listAtributoTipo.Add(new AtributoArtTipoTemplate() { Id = 0, Nombre = "Ninguno" });

            }



            // Groups, articles and the other lookups are read exactly as in Export.
            var grupoList = await _erpUnitOfWork.GrupoRepo.GetQuery().OrderBy(grupo => grupo.nombre).Select(grupo => new GrupoArtTemplate
            {
                Id = grupo.codigo,
                Nombre = $"{grupo.codigo}-{grupo.nombre}"
            }).ToListAsync();

            var articuloList = await _erpUnitOfWork.ArticuloRepo.GetQuery(a => a.tipo == TiposArticulo.Articulo.Codigo).ToListAsync();
            // Each article stores its attribute as text, and that text is matched by exact,
            // case-sensitive equality with the option Nombre to recover the id. For example,
            // atributotalla "M" with option (12, "M") gives AtributoTallaID 12 and AtributoTalla
            // "M". A stored "m" matches nothing and gives 0 and null, and a null attribute also
            // gives 0 and null. clasepremio is kept only if it is 1 to 6; otherwise it becomes 0
            // with a null name.
            var list = articuloList.Select(art => new ArticuloExcelCyrivikTemplate
            {
                Codigo = art.codigo,
                Detalle = art.detalle,
                NombreCorto = art.nombrecorto,
                Anexo = art.anexo,
                ObsGarantia = art.obsgarantia,
                RefProveedor = art.refprovee,
                GrupoCtasID = art.grupoctasID,
                GrupoCtasNombre = art.grupoctas == null ? null : art.grupoctas.nombre,
                LineaID = art.lineaID,
                LineaNombre = art.linea == null ? null : art.linea.nombre,
                MarcaID = art.marcaID,
                MarcaNombre = art.marca.nombre,
                GrupoID = art.grupoID,
                GrupoNombre = art.grupo == null ? null : grupoList.First(g => g.Id == art.grupoID).Nombre,
                GrupoImptoID = art.grupoimptoID ?? 0,
                GrupoImptoNombre = art.grupoimpto == null ? null : art.grupoimpto.nombre,
                vrunitibua = art.vrunitibua,
                UltCosto = art.ultcosto,
                Peso = art.peso,
                Profundidad = art.profundidad,
                Ancho = art.ancho,
                Alto = art.alto,
                clasepremio = art.clasepremio == null ? 0 : listAtriClasePremio.FirstOrDefault(l => l.Id == art.clasepremio)?.Id ?? 0,
                AtributoClasePremioNombre = art.clasepremio == null ? null : listAtriClasePremio.FirstOrDefault(l => l.Id == art.clasepremio.Value)?.Nombre,

                AtributoColorID = art.atributocolor == null ? 0 : listAtributosColor.FirstOrDefault(l => l.Nombre == art.atributocolor)?.Id ?? 0,
                AtributoColor = art.atributocolor == null ? null : listAtributosColor.FirstOrDefault(l => l.Nombre== art.atributocolor)?.Nombre,

                AtributoGeneroID = art.atributogenero == null ? 0 : listAtributoGenero.FirstOrDefault(g => g.Nombre == art.atributogenero)?.Id ?? 0,
                AtributoGenero = art.atributogenero == null ? null : listAtributoGenero.FirstOrDefault(g => g.Nombre == art.atributogenero)?.Nombre,
                AtributoMangaID = art.atrinutomanga == null ? 0 : listAtributoManga.FirstOrDefault(m => m.Nombre == art.atrinutomanga)?.Id ?? 0,
                AtributoManga = art.atrinutomanga == null ? null : listAtributoManga.FirstOrDefault(m => m.Nombre == art.atrinutomanga)?.Nombre,
                AtributoMarcaID = art.atributomarca == null ? 0 : listAtributoMarca.FirstOrDefault(m => m.Nombre == art.atributomarca)?.Id ?? 0,
                AtributoMarca = art.atributomarca == null ? null : listAtributoMarca.FirstOrDefault(m => m.Nombre == art.atributomarca)?.Nombre,
                AtributoOpcionID = art.atributoopcion == null ? 0 : listAtributoOpcion.FirstOrDefault(o => o.Nombre == art.atributoopcion)?.Id ?? 0,
                AtributoOpcion = art.atributoopcion == null ? null : listAtributoOpcion.FirstOrDefault(o => o.Nombre == art.atributoopcion)?.Nombre,
                AtributoOtrosID = art.atributootros == null ? 0 : listAtributoOtros.FirstOrDefault(o => o.Nombre == art.atributootros)?.Id ?? 0,
                AtributoOtros = art.atributootros == null ? null : listAtributoOtros.FirstOrDefault(o => o.Nombre == art.atributootros)?.Nombre,
                AtributoTallaID = art.atributotalla == null ? 0 : listAtributoTalla.FirstOrDefault(t => t.Nombre == art.atributotalla)?.Id ?? 0,
                AtributoTalla = art.atributotalla == null ? null : listAtributoTalla.FirstOrDefault(t => t.Nombre == art.atributotalla)?.Nombre,
                AtributoTipoID = art.atributotipo == null ? 0 : listAtributoTipo.FirstOrDefault(t => t.Nombre == art.atributotipo)?.Id ?? 0,
                AtributoTipo = art.atributotipo == null ? null : listAtributoTipo.FirstOrDefault(t => t.Nombre == art.atributotipo)?.Nombre,
            }).OrderBy(a => a.Codigo).ToList();

            // These are the same four allowed classes as in Export.
            var clasesGrupoCtas = new string[] { ClaseGrupoCtas.MercanciasNoFabricadasEmpresa.Codigo, ClaseGrupoCtas.MateriasPrimas.Codigo,
                                                ClaseGrupoCtas.ArticuloNoinventariable.Codigo,ClaseGrupoCtas.ProductosManufacturadosEmpresa.Codigo};

            var Gcuentas = await _erpUnitOfWork.GrupoCtasRepo.GetQuery().Where(gCtas => clasesGrupoCtas.Contains(gCtas.clase)).OrderBy(gCtas => gCtas.nombre)
                                                      .Select(gCtas => new GrupoCtasArtTemplate
                                                      {
                                                          Id = gCtas.id,
                                                          Nombre = gCtas.nombre
                                                      }).OrderBy(z => z.Nombre).ToListAsync();

            var lineasPro = await _erpUnitOfWork.LineaRepo.GetQuery().OrderBy(lin => lin.nombre)
                                                  .Select(lin => new LineaArtTemplate
                                                  {
                                                      Id = lin.codigo,
                                                      Nombre = lin.nombre
                                                  }).ToListAsync();

            var marcas = await _erpUnitOfWork.MarcaRepo.GetQuery().OrderBy(mar => mar.nombre)
                                                 .Select(mar => new MarcaArtTemplate
                                                 {
                                                     Id = mar.codigo,
                                                     Nombre = mar.nombre
                                                 }).ToListAsync();


            var GImptos = await _erpUnitOfWork.GrupoImptoRepo.GetQuery().OrderBy(gImp => gImp.nombre)
                                                        .Select(gImp => new GrupoImptoArtTemplate
                                                        {
                                                            Id = gImp.Id,
                                                            Nombre = gImp.nombre
                                                        }).ToListAsync();

            // These checks run after the attribute and article queries above, but still before any
            // file is created.
            if (!Gcuentas.Any())
            {
                throw new Exception("No existen modelos contables disponibles para asociar a articulos.\nPuede crearlos en Catalogos -> Modelos de contabilizacion");
            }

            if (!lineasPro.Any())
            {
                throw new Exception("No existen lineas disponibles para asociar a articulos.\nPuede crearlos en Catalogos -> Inventarios -> Lineas");
            }

            if (!marcas.Any())
            {
                throw new Exception("No existen marcas disponibles para asociar a articulos.\nPuede crearlos en Catalogos -> Inventarios -> Marcas");
            }

            if (!grupoList.Any())
            {
                throw new Exception("No existen grupos disponibles para asociar a articulos.\nPuede crearlos en Catalogos -> Inventarios -> Grupos");
            }
            if (!GImptos.Any())
            {
                throw new Exception("No existen Grupos de impuestos disponibles para asociar a articulos.\nPuede crearlos en Catalogos -> Inventarios -> Lineas");

            }

            // The sample row also gets the first premium class, Id 1. Its attribute fields are
            // left unset.
            if (!list.Any())
            {
                var element = new ArticuloExcelCyrivikTemplate();
                element.Codigo = "12345";
                element.Detalle = "Articulo de ejemplo";
                element.RefProveedor = "abc123";
                element.GrupoCtasID = Gcuentas.First().Id;
                element.GrupoCtasNombre = Gcuentas.First().Nombre;
                element.LineaID = lineasPro.First().Id;
                element.LineaNombre = lineasPro.First().Nombre;
                element.MarcaID = marcas.First().Id;
                element.MarcaNombre = marcas.First().Nombre;
                element.GrupoID = grupoList.First().Id;
                element.GrupoNombre = grupoList.First().Nombre;
                element.GrupoImptoID = GImptos.First().Id;
                element.GrupoImptoNombre = GImptos.First().Nombre;
                // listAtriClasePremio always has six entries, so First is always found here.
                element.clasepremio = listAtriClasePremio.First().Id;
                element.AtributoClasePremioNombre = listAtriClasePremio.First().Nombre;

                list.Insert(0, element);
            }

            using (var exceFileMana = new ExcelFileManager(new FileStream(RutaArchivo, FileMode.Create), "Articulos"))
            {
                exceFileMana.SheetsToHidden.Add("tablas");

                exceFileMana.Write(Gcuentas, "tablas");
                exceFileMana.Write(lineasPro, "tablas");
                exceFileMana.Write(marcas, "tablas");
                exceFileMana.Write(grupoList, "tablas");
                exceFileMana.Write(GImptos, "tablas");
                // Nine extra lists follow the five shared lookups on "tablas"; color is written
                // after otros, not in the order it was queried.
                exceFileMana.Write(listAtriClasePremio, "tablas");
                exceFileMana.Write(listAtributoGenero, "tablas");
                exceFileMana.Write(listAtributoManga, "tablas");
                exceFileMana.Write(listAtributoMarca, "tablas");
                exceFileMana.Write(listAtributoOpcion, "tablas");
                exceFileMana.Write(listAtributoOtros, "tablas");
                exceFileMana.Write(listAtributosColor, "tablas");
                exceFileMana.Write(listAtributoTalla, "tablas");
                exceFileMana.Write(listAtributoTipo, "tablas");


                // The rows carry both ids and names for every attribute, built by the name
                // matching above.
                exceFileMana.EndWrite(list);
            }

            // Includes the sample row when one was added.
            return list.Count;
        }


        /// <summary>
        /// Returns the problems found, plus the counts of added and edited articles. Rows are
        /// stored only if reading the sheet reported no problems. Otherwise both counts stay 0 and
        /// the reader's problems are returned.
        /// </summary>
        public async Task<(Dictionary<string, string> problems, int cantAdd, int cantEdit)> Import(string RutaArchivo, CancellationToken cancellationToken)
        {

            using FileStream ExcelStream = new FileStream(RutaArchivo, FileMode.Open);
            try
            {
                // Reads the same "Articulos" sheet name that Export writes.
                var reader = new ExcelFileManager(ExcelStream, "Articulos");

                var problems = new Dictionary<string, string>();
                // Read fills problems with issues found while turning sheet rows into templates.
                var list = await reader.Read<ArticuloExcelTemplate>(problems);

                var cantAdd = 0;
                var cantEdit = 0;

                if (!problems.Any())
                {
                    foreach (var artExcel in list)
                    {
                        // Looking up by Codigo decides whether the row edits an existing article
                        // or adds a new one.
                        var artdb = await _erpUnitOfWork.ArticuloRepo.GetByIdAsync(artExcel.Codigo);
                        // Takes the first detail row of the row's tax group whose tax has any IVA
                        // tariffs, then the codigo of that tax's first tariff. The result is null
                        // when no detail row of the group qualifies. This runs as a synchronous
                        // query for each row.
                        var idTarIva = _erpUnitOfWork.DC.grupoimptodetalle.FirstOrDefault(a => a.grupoimptoID == artExcel.GrupoImptoID && a.imptoimpuesto.tarivas.Any())?.imptoimpuesto.tarivas.FirstOrDefault()?.codigo;

                        if (idTarIva == null)
                        {
                           // The key is "Codigo art:" plus the code. The row is skipped and
                           // neither count changes, but rows that pass are still saved below.
                           problems.Add("Codigo art:" + artExcel.Codigo,"El grupo de impuesto asociado no tiene tarifa de iva asignado");
                        }
                        else
                        {
                            if (artdb != null)
                            {
                                // Mapping onto the tracked entity overwrites its matching
                                // properties, and the context records the change for SaveChanges.
                                _mapper.Map(artExcel, artdb);
                                cantEdit++;
                            }
                            else
                            {
                                // A new entity is built from the row. Its tipo is forced to the
                                // Articulo code, which is the value Export filters on.
                                artdb = _mapper.Map<Entities.articulo>(artExcel);
                                artdb.tipo = TiposArticulo.Articulo.Codigo;
                                _erpUnitOfWork.ArticuloRepo.GetNewArticle(artdb);
                                _erpUnitOfWork.ArticuloRepo.Add(artdb);
                                cantAdd++;
                            }

                            // Set after mapping, so it replaces anything the mapper wrote to
                            // tarivaID.
                            artdb.tarivaID = idTarIva;
                        }
                    }

                    // One SaveChanges after the loop commits every edit and addition from rows
                    // that passed.
                    _erpUnitOfWork.DC.SaveChanges();
                }

                // problems may hold rows skipped for a missing IVA tariff even though other rows
                // were saved.
                return (problems, cantAdd, cantEdit);
            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                ExcelStream.Dispose();
            }
        }



        /// <summary>
        /// Works like Import with the wider template. It also clears attributes whose id is 0 and
        /// queues webhook events for articles in selected loyalty programs.
        /// </summary>
        public async Task<(Dictionary<string, string> problems, int cantAdd, int cantEdit)> ImportFormatCyrivik(string RutaArchivo, CancellationToken cancellationToken)
        {

            using FileStream ExcelStream = new FileStream(RutaArchivo, FileMode.Open);
            try
            {
                var reader = new ExcelFileManager(ExcelStream, "Articulos");

                var problems = new Dictionary<string, string>();
                // The template type must be the one the constructor mapped when formatoCyrivik was
                // true.
                var list = await reader.Read<ArticuloExcelCyrivikTemplate>(problems);

                var cantAdd = 0;
                var cantEdit = 0;

                if (!problems.Any())
                {
                    foreach (var artExcel in list)
                    {

                        var artdb = await _erpUnitOfWork.ArticuloRepo.GetByIdAsync(artExcel.Codigo);
                        // The IVA tariff is resolved exactly as in Import.
                        var idTarIva = _erpUnitOfWork.DC.grupoimptodetalle.FirstOrDefault(a => a.grupoimptoID == artExcel.GrupoImptoID && a.imptoimpuesto.tarivas.Any())?.imptoimpuesto.tarivas.FirstOrDefault()?.codigo;

                        if (idTarIva == null)
                        {
                           problems.Add("Codigo art:" + artExcel.Codigo,"El grupo de impuesto asociado no tiene tarifa de iva asignado");
                           // continue also skips the attribute and webhook steps for this row.
                           continue;
                        }
                      
                        
                        if (artdb != null)
                        {
                            _mapper.Map(artExcel, artdb);
                            cantEdit++;
                        }
                        else
                        {
                            artdb = _mapper.Map<Entities.articulo>(artExcel);
                            artdb.tipo = TiposArticulo.Articulo.Codigo;
                            _erpUnitOfWork.ArticuloRepo.GetNewArticle(artdb);
                            _erpUnitOfWork.ArticuloRepo.Add(artdb);
                            cantAdd++;
                        }

                        // For each attribute, an id of 0 (blank or the "Ninguno" placeholder)
                        // clears the field; any other id keeps what the mapper wrote. The (int?)
                        // cast gives both branches one type for the nullable clasepremio.
                        artdb.clasepremio = artExcel.clasepremio == 0 ? (int?)null : artdb.clasepremio;
                        artdb.atributogenero = artExcel.AtributoGeneroID == 0 ? null : artdb.atributogenero;
                        artdb.atributocolor = artExcel.AtributoColorID == 0 ? null : artdb.atributocolor;
                        artdb.atributotipo = artExcel.AtributoTipoID == 0 ? null :artdb.atributotipo;
                        artdb.atributomarca = artExcel.AtributoMarcaID == 0 ? null : artdb.atributomarca;
                        artdb.atributoopcion = artExcel.AtributoOpcionID == 0 ? null : artdb.atributoopcion;  
                        artdb.atributootros = artExcel.AtributoOtrosID == 0 ? null :artdb.atributootros;
                        artdb.atributotalla = artExcel.AtributoTallaID == 0 ? null :artdb.atributotalla;
                        // Unlike the lines above, a non-zero manga id writes the text of the
                        // sheet's AtributoManga column directly.
                        artdb.atrinutomanga = artExcel.AtributoMangaID == 0 ? null : artExcel.AtributoManga;
                        artdb.tarivaID = idTarIva;
                        

                        // Verificar y notificar si el articulo tine asociado algun programa de fidelización válido
                        SpecialCompanySettings companySettings = new(_erpUnitOfWork, null, false);
                        // Settings are built again for each row. The program setting is a
                        // comma-separated list, and trimming turns "3, 7" into "3" and "7".
                        var fideProgramasValidosWebHook = companySettings.ProgramasFidelizaReportarWebHookValePro.Value.Split(',');
                        fideProgramasValidosWebHook = fideProgramasValidosWebHook.Select(x => x.Trim()).ToArray();
                        // Program ids are compared as strings, so an article linked to program 7
                        // matches the setting above.
                        if (artdb.productloyaltyprograms.Any(p => fideProgramasValidosWebHook.Contains(p.loyaltyprogramId.ToString())))
                        {
                            // The event is marked "I" for both added and edited articles, with
                            // Status 0. The code is serialised as JSON, so "12345" is stored as a
                            // quoted JSON string. The URL comes from the same settings object.
                            WebhookEventStatus webhookEvent = new()
                            {
                                ChangeOperation = "I",
                                TenantId = 0,
                                CreatedAt = DateTime.Now,
                                TableId = 1, //ID de la tabla Item, definida en el obj webhook
                                Status = 0,
                                ResponseContent = JsonSerializer.Serialize(artdb.codigo),
                                WebhookUrl = companySettings.EndPointNotificacionCRUDProductoServicioWebHook.Value
                            };

                            // The event is only added to the context here. It is stored by the
                            // same SaveChanges as the articles.
                            _erpUnitOfWork.DC.WebhookEventStatus.Add(webhookEvent);
                        }
                    }

                    // Article changes and queued webhook events are committed together in this one
                    // call.
                    _erpUnitOfWork.DC.SaveChanges();
                }

                // As in Import, problems can list skipped rows while the other rows are still
                // saved.
                return (problems, cantAdd, cantEdit);
            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                ExcelStream.Dispose();
            }
        }
    }
}
