/*
 * Builds the list of promotions in force on a given date, with their groups, article rules and
 * conditions attached, from the local tables reached through the unit of work. Promotions are
 * first filtered in the table query by the active flag and the weekday flag. They are then
 * filtered in memory by date range and by whether their promotion group is active.
 * Articles-per-promotion and conditions are loaded only for the promotion ids that survive, while
 * groups, tax rates and articles are loaded in full. Each entity is then copied into result
 * objects, and every child result gets a back-reference to its parent PromocionResult.
 */
using ERP.DAL.Mobile.Extensions;
using SQLite;
using ERP.Entities.Mobile.Results.Sales.Promotions;
using ERP.Entities.Mobile.Results.Article;
using ERP.Entities.Mobile.Results.Taxes;
using ERP.Entities.Mobile.Results;
using ERP.Entities.Mobile;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.DAL.Mobile.Repositories
{
    /// <summary>
    /// Repository for promocion rows; it also reaches sibling repositories through UOW to assemble
    /// a full result graph.
    /// </summary>
    public class PromocionRepositorySL : RepositorySL<promocion>, IPromocionRepository
    {
        /// <summary>
        /// The unit of work passed here is what UOW resolves to later, so every sibling repository
        /// used below shares it.
        /// </summary>
        public PromocionRepositorySL(UnitOfWorkSL uow) 
            : base(uow) {}

        /// <summary>
        /// Throws if any article in the table lacks its base article, even an article unrelated to
        /// any promotion, so the whole call fails rather than returning a partial list.
        /// </summary>
        public async Task<List<PromocionResult>> GetPromocionesVigentesAsync(DateTime fecha, TimeSpan hora)
        {
            // Exactly one flag becomes true, the one for fecha's weekday; for example a Wednesday
            // sets only mie.
            bool lun = false, mar = false, mie = false, jue = false,
                 vie = false, sab = false, dom = false;
            #region calculo de dias de semana en que la promoción está vigente
            if (fecha.DayOfWeek.Equals(DayOfWeek.Monday)) lun = true;
            if (fecha.DayOfWeek.Equals(DayOfWeek.Tuesday)) mar = true;
            if (fecha.DayOfWeek.Equals(DayOfWeek.Wednesday)) mie = true;
            if (fecha.DayOfWeek.Equals(DayOfWeek.Thursday)) jue = true;
            if (fecha.DayOfWeek.Equals(DayOfWeek.Friday)) vie = true;
            if (fecha.DayOfWeek.Equals(DayOfWeek.Saturday)) sab = true;
            if (fecha.DayOfWeek.Equals(DayOfWeek.Sunday)) dom = true;
            #endregion
            #region CONSULTA PROMOCIONES
            // Each branch is guarded by its flag being true; without the guard, p.lun == lun with
            // lun false would match every promotion not valid on Monday. On a Wednesday only rows
            // with activa and mie true pass.
            List<promocion> promociones = GetTableQuery()
                .Where(p => p.activa == true && (lun == true && p.lun == lun || mar == true && p.mar == mar || mie == true && p.mie == mie || jue == true && p.jue == jue || vie == true && p.vie == vie || sab == true && p.sab == sab || dom == true && p.dom == dom))
                .ToList();
            #region Promoción entra en vigencia
            // Both dates are inclusive and a null on either side excludes the promotion. The
            // comparison uses fecha's time of day: if fhasta holds midnight and fecha holds 10:00
            // of that same day, fhasta >= fecha is false and the promotion drops out.
            promociones = promociones.Where(p => (p.fdesde != null && p.fdesde <= fecha) && (p.fhasta != null && p.fhasta >= fecha)).ToList();
            #endregion
            #region Trae grupos de promociones inactivos
            // All promotion groups are loaded once and reused below to build GrupoPromoResult.
            var gruposPromo = await UOW.grupopromoRep.GetQuery().ToListAsync();
            var GruposPromoInact = gruposPromo.Where(t => t.activo == false).Select(t => t.id).ToList();
            // Only promotions whose group id matches an inactive group are removed; a promotion
            // whose group id matches no row stays in the list.
            promociones.RemoveAll(t => GruposPromoInact.Contains(t.grupopromoID));
            #endregion
            // Grouping by id yields each surviving promotion id once, for use in the Contains
            // filters below.
            List<int> promosID = promociones.GroupBy(r => r.id)
                                  .Select(g => new
                                  {
                                      ids = g,
                                      promocionID = g.Key
                                  }).Select(a => a.promocionID).ToList();
            // Restricted to the surviving promotions so that rules of filtered-out promotions are
            // never mapped.
            var _artspromos = UOW.artspromoRep.GetTableQuery().Where(artp => promosID.Contains(artp.promocionID)).ToList();
            var _condpromos = await UOW.condicionpromoRep.GetQuery(t => promosID.Contains(t.promocionID)).ToListAsync();
            #endregion
            #region CONSULTA AUXILIARES
            // These auxiliary lists are loaded without any filter because they are searched by
            // code inside the loop below.
            var _grupos = await UOW.grupoRep.GetAllWithHierarchy();
            var _tariva = await UOW.tarivaRep.GetQuery().ToListAsync();
            var _articulos = await UOW.articuloRep.GetQuery().ToListAsync();
            // Each article gets its base article fetched by id one at a time. This guarantees that
            // articulobase is non-null when it is read during the condition mapping.
            foreach (articulo artic in _articulos)
            {
                if (artic.articulobaseID == null)
                {
                    throw new Exception("El articulobase para el articulo codigo: " + artic.codigo + " no puede ser nulo");
                }

                artic.articulobase = UOW.articulobaseRep.GetById(artic.articulobaseID.Value);

                if (artic.articulobase == null)
                {
                    throw new Exception("No se encontró el articulobase para el articulo codigo: " + artic.codigo);
                }
            }
            #endregion
            #region ASIGNACIÓN OBJETOS REALES
            // pasar promocion entity a promocion result
            var promocionResults = promociones.Select(p => new PromocionResult  
            {               
                activa = p.activa,
                acumulable = p.acumulable,
                dom = p.dom,
                fdesde = p.fdesde,
                fhasta = p.fhasta,
                grupopromoID = p.grupopromoID,
                hdesde = p.hdesde,
                hhasta = p.hhasta,
                id = p.id,
                jue = p.jue,
                lun = p.lun,
                mar = p.mar,
                mie = p.mie,
                nombre = p.nombre,
                sab = p.sab,
                tipobeneficio = p.tipobeneficio,
                vie = p.vie
            }).ToList();
            // The same lookups are repeated for every promotion against the in-memory lists loaded
            // above.
            foreach (PromocionResult p in promocionResults)
            {
                #region asignar GrupoPromoResult
                // SingleOrDefault throws if two groups share an id. When no group matches,
                // GrupoPromoResult stays null.
                var pp = gruposPromo.SingleOrDefault(t => t.id == p.grupopromoID);
                if (pp != null)
                {
                    p.GrupoPromoResult = new GrupoPromoResult
                    {
                        activo = pp.activo,
                        id = pp.id,
                        nombre = pp.nombre
                    };
                }

                #endregion 
                #region asignar ArtsPromoResult
                // Rule rows are matched to their promotion by promocionID.
                p.ArtsPromoResults = _artspromos.Where(artp => artp.promocionID == p.id).Select(artp => new ArtsPromoResult
                {
                    articulobasevarianteID = artp.articulobasevarianteID,
                    articuloID = artp.articuloID,
                    bodegaID = artp.bodegaID,
                    cantidad = artp.cantidad,
                    excluir = artp.excluir,
                    grupoID = artp.grupoID,
                    id = artp.id,
                    lineaID = artp.lineaID,
                    listprecioID = artp.listprecioID,
                    marcaID = artp.marcaID,
                    promocionID = artp.promocionID,
                    proveedorID = artp.proveedorID
                }).ToList();
                #endregion
                #region asignar CondicionPromoResult 
                // dtocomobono is always false and listprecioID always null in the result, whatever
                // the stored row holds.
                p.CondicionPromoResults = _condpromos.Where(t => t.promocionID == p.id).Select(condp => new CondicionPromoResult
                {
                    id = condp.id,
                    antiguedadcli = condp.antiguedadcli,
                    articulobasevarianteID = condp.articulobasevarianteID,
                    articuloID = condp.articuloID,
                    bonificarespeciecomodto = condp.bonificarespeciecomodto,
                    ciudadID = condp.ciudadID,
                    clienteID = condp.clienteID,
                    cumpleanoscli = condp.cumpleanoscli,
                    dptoID = condp.dptoID,
                    dtocomobono = false,
                    dtocomovalor = condp.dtocomovalor,
                    empleados = condp.empleados,
                    excluir = condp.excluir,
                    exigirtodos = condp.exigirtodos,
                    fpagoID = condp.fpagoID,
                    grupoterID = condp.grupoterID,
                    limitecada = condp.limitecada,
                    limitecadainf = condp.limitecadainf,
                    listprecioID = null,
                    montocant = condp.montocant,
                    montomayoi = condp.montomayoi,
                    montovalor = condp.montovalor,
                    orden = condp.orden,
                    paraembalaje = condp.paraembalaje,
                    promocionID = condp.promocionID,
                    soloartspromo = condp.soloartspromo,
                    tarjetahabientes = condp.tarjetahabientes,
                    tipodocgrupoID = condp.tipodocgrupoID,
                    tipodocID = condp.tipodocID,
                    vendedorID = condp.vendedorID,
                    vrveneficio = condp.vrveneficio,
                    bonificararticulousado = condp.bonificararticulousado,
                    descuentoabsoluto = condp.descuentoabsoluto
                }).ToList();
                #endregion
                // Resolves the article group of each rule after all rule rows for this promotion
                // are mapped.
                foreach (var artp in p.ArtsPromoResults)
                {
                    // Gives each child a path back to its promotion, as the inline note requires.
                    artp.PromocionResult = p; //no debe ir null
                    if (artp.grupoID != null) //el campo puede ser null
                    {
                        // grupoID is matched against the group codigo, not an id. GrupoResults
                        // holds only direct children, those whose grupopadre equals this code.
                        // Because it is a Select without ToList, it is re-evaluated against
                        // _grupos each time it is enumerated.
                        var artGrup = _grupos.SingleOrDefault(t => t.codigo == artp.grupoID);
                        if (artGrup != null) 
                            artp.GrupoResult = new GrupoResult
                            {
                                codigo = artGrup.codigo,
                                grupopadre = artGrup.grupopadre,
                                nombre = artGrup.nombre,
                                GrupoResults = _grupos.Where(g => g.grupopadre == artGrup.codigo).Select(g => new GrupoResult
                                {
                                    codigo = g.codigo,
                                    grupopadre = g.grupopadre,
                                    nombre = g.nombre
                                })
                            };
                    }
                }
                // Conditions get the same back-reference, plus their article, tax rate and group
                // when articuloID is set.
                foreach (var condp in p.CondicionPromoResults)
                {
                    condp.PromocionResult = p; //no debe ir null
                    if (condp.articuloID != null) //el campo puede ser null
                    {
                        // Matches condp.articuloID against the article codigo. art.articulobase
                        // cannot be null here because the earlier loop threw for any article
                        // without one.
                        articulo art = _articulos.SingleOrDefault(a => a.codigo == condp.articuloID);
                        if (art != null)
                            condp.ArticuloResult = new ArticuloResult
                            {
                                articulobaseID = art.articulobaseID,
                                articulobasepadreID = art.articulobase.articulobasepadreID,
                                ccostoID = art.ccostoID,
                                codigo = art.codigo,
                                codigo2 = art.codigo2,
                                detalle = art.detalle,
                                entidadderivada = art.entidadderivada,
                                grupoID = art.grupoID,
                                impoconsumo = art.impoconsumo,
                                inactivo = art.inactivo,
                                lineaID = art.lineaID,
                                marcaID = art.marcaID,
                                nombrepres = art.nombrepres,
                                refprovee = art.refprovee,
                                tarivaID = art.tarivaID,
                                tipo = art.tipo,
                            };

                        // ArticuloResult is set only when a matching article was found, so the tax
                        // and group lookups run only then.
                        if (condp.ArticuloResult != null)
                        {
                            // The tax rate is found by tarivaID equal to its codigo. When none
                            // matches, TarivaResult stays null.
                            var tariva = _tariva.SingleOrDefault(t => t.codigo == condp.ArticuloResult.tarivaID);
                            if (tariva != null) condp.ArticuloResult.TarivaResult = new TarivaResult
                            {
                                codigo = tariva.codigo,
                                nombre = tariva.nombre,
                                piva = tariva.piva
                            };

                            // Unlike the rule groups above, this group result gets no child list.
                            var gr = _grupos.SingleOrDefault(t => t.codigo == condp.ArticuloResult.grupoID);
                            if (gr != null)
                                condp.ArticuloResult.GrupoResult = new GrupoResult
                                {
                                    codigo = gr.codigo,
                                    grupopadre = gr.grupopadre,
                                    nombre = gr.nombre,
                                };
                        }
                    }
                }

            }
            #endregion
            // Entries are in the order promotions came back from the table query, minus those
            // removed by the date and group filters.
            return promocionResults;
        }
    }
}
