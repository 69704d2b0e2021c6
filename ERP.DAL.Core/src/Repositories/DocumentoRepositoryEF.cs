/*
 * Reads documento rows with their related data. GetWithDetails and its async twin optionally
 * reload a tracked copy, then share one query builder, DetailsQuery. A LINQ query follows a
 * purchase-order line to the sales-order lines it was raised for.
 * RevertirCantCruzaConItartsCompras changes tracked purchase-order lines in memory and leaves
 * saving to the caller.
 */
using ERP.DAL.Core;
using ERP.Constants;
using ERP.Entities;
using ERP.Entities.Results.Document;
using Microsoft.EntityFrameworkCore;

namespace ERP.DAL.Repositories
{
    public class DocumentoRepositoryEF : RepositoryEF<documento>, IDocumentoRepository
    {
        public DocumentoRepositoryEF(ERPContext dc)
            : base(dc)
        {
        }

        /// <summary>
        /// Loads a document with, per flag, its related rows; its document type and tax tables
        /// always. Articles come with their VAT rate, and with their prices and packagings unless
        /// only includeArtsWithoutPreciosAndPresentaciones is set; payment forms, cheques and banks
        /// come with the payment lines. includeItcontabs loads the manual accounting lines,
        /// includeItContabsAuto the automatic ones. With reloadData a document already tracked is
        /// read again from the database. Throws ArgumentException when the id does not exist.
        /// </summary>
        public documento GetWithDetails(int id, bool includeItarts = false, bool includeArts = false, bool includeItfpagos = false, bool includeFpagos = false, bool includeCheques = false,
            bool includeItcontabs = false, bool includeItContabsAuto = false, bool includeItinvents = false, bool includeFlujodocs = false, bool includeItemsCambio = false, bool reloadData = true,
            bool includeArtsWithoutPreciosAndPresentaciones = false, bool includeItEstadofes = false, bool includeItartimptos = false)
        {
            // A query does not overwrite an entity the context already tracks, so without Reload a
            // stale or locally edited copy would be returned. Reload replaces its values with the
            // database ones and drops unsaved changes, but only for the documento itself, not its
            // children.
            if (reloadData)
                DC.ChangeTracker.Entries<documento>().FirstOrDefault(e => e.Entity.id == id)?.Reload();
            var query = DetailsQuery(id, includeItarts, includeArts, includeItfpagos, includeFpagos, includeCheques, includeItcontabs, includeItContabsAuto,
                includeItinvents, includeFlujodocs, includeItemsCambio, includeArtsWithoutPreciosAndPresentaciones, includeItEstadofes, includeItartimptos);
            // id is the key, so SingleOrDefault yields at most one row, and null means there is no
            // such document.
            return query.SingleOrDefault() ?? throw new ArgumentException("El id del documento especificado no existe en la base de datos", nameof(id));
        }

        /// <summary>
        /// Asynchronous GetWithDetails.
        /// </summary>
        public async Task<documento> GetWithDetailsAsync(int id, bool includeItarts = false, bool includeArts = false, bool includeItfpagos = false, bool includeFpagos = false, bool includeCheques = false,
            bool includeItcontabs = false, bool includeItContabsAuto = false, bool includeItinvents = false, bool includeFlujodocs = false, bool includeItemsCambio = false, bool reloadData = true,
            bool includeArtsWithoutPreciosAndPresentaciones = false, bool includeItEstadofes = false, bool includeItartimptos = false)
        {
            // Same reload as the synchronous method, awaited so that it finishes before the query
            // runs.
            if (reloadData)
            {
                var tracked = DC.ChangeTracker.Entries<documento>().FirstOrDefault(e => e.Entity.id == id);
                if (tracked != null)
                    await tracked.ReloadAsync();
            }
            var query = DetailsQuery(id, includeItarts, includeArts, includeItfpagos, includeFpagos, includeCheques, includeItcontabs, includeItContabsAuto,
                includeItinvents, includeFlujodocs, includeItemsCambio, includeArtsWithoutPreciosAndPresentaciones, includeItEstadofes, includeItartimptos);
            return await query.SingleOrDefaultAsync() ?? throw new ArgumentException("El id del documento especificado no existe en la base de datos", nameof(id));
        }

        private IQueryable<documento> DetailsQuery(int id, bool includeItarts, bool includeArts, bool includeItfpagos, bool includeFpagos, bool includeCheques,
            bool includeItcontabs, bool includeItContabsAuto, bool includeItinvents, bool includeFlujodocs, bool includeItemsCambio,
            bool includeArtsWithoutPreciosAndPresentaciones, bool includeItEstadofes, bool includeItartimptos)
        {
            // The document type and tax tables are loaded on every call. AsSplitQuery makes EF run
            // each included collection as its own SQL query, rather than one wide join that
            // repeats the document row for every child row.
            var query = Set.Where(d => d.id == id)
                .Include(d => d.tipodoc)
                .Include(d => d.tarete)
                .Include(d => d.tareteiva)
                .Include(d => d.taretecree)
                .Include(d => d.tarica).ThenInclude(t => t.tarbomb)
                .AsSplitQuery();

            // Asked for alone, itarts loads only the lines. When the same path is included again
            // below, EF merges the includes rather than loading them twice.
            if (includeItarts)
                query = query.Include(d => d.itarts);
            if (includeArts || includeArtsWithoutPreciosAndPresentaciones)
                query = query.Include(d => d.itarts).ThenInclude(i => i.articulo).ThenInclude(a => a.tariva);
            // Prices and packagings need includeArts with the Without flag off; with both flags
            // set, only tariva is loaded.
            if (includeArts && !includeArtsWithoutPreciosAndPresentaciones)
                query = query.Include(d => d.itarts).ThenInclude(i => i.articulo).ThenInclude(a => a.precios)
                    .Include(d => d.itarts).ThenInclude(i => i.articulo).ThenInclude(a => a.presentaciones);
            if (includeItfpagos)
                query = query.Include(d => d.itfpagos);
            // includeFpagos and includeCheques each load the payment lines as well, so
            // includeItfpagos is not needed alongside them.
            if (includeFpagos)
                query = query.Include(d => d.itfpagos).ThenInclude(f => f.fpago)
                    .Include(d => d.itfpagos).ThenInclude(f => f.bancotransacbancaria);
            if (includeCheques)
                query = query.Include(d => d.itfpagos).ThenInclude(f => f.cheque).ThenInclude(c => c.banco);
            // Filtered include, traced: manual only (true, false) keeps auto == false; auto only
            // (false, true) keeps auto == true; both (true, true) keeps auto == false or true,
            // which is every line.
            if (includeItcontabs || includeItContabsAuto)
                query = query.Include(d => d.itcontabs.Where(c => c.auto == !includeItcontabs || c.auto == includeItContabsAuto));
            if (includeItinvents)
                query = query.Include(d => d.itinvents);
            if (includeFlujodocs)
                query = query.Include(d => d.flujodocs);
            if (includeItemsCambio)
                query = query.Include(d => d.itemscambios);
            if (includeItEstadofes)
                query = query.Include(d => d.itestadofes);
            if (includeItartimptos)
                query = query.Include(d => d.itartimptos);
            return query;
        }

        /// <summary>
        /// The sales-order lines a purchase-order line was raised for, each with its order, customer,
        /// article, warehouse and price list, and the documents it has gone through since
        /// (itpedreladoccedi), by order and line.
        /// </summary>
        public IQueryable<ItartPedidoVentaResult> GetQueryPedidoVentaResultRelaOrdenCompra(int itordcompraID)
        {
            // Returned as an IQueryable and not run here, so callers can filter or page it before
            // it executes. The group join with DefaultIfEmpty is a left join: a sales line with no
            // itpedreladoccedi row still appears, with null ids for the later documents, and a
            // line with several such rows appears once per row.
            return from rel in DC.itordcomprarelaitpedido
                   where rel.itordcompraID == itordcompraID
                   join it in DC.itart on rel.itpedID equals it.id
                   join cedi in DC.itpedreladoccedi on it.id equals cedi.itpedID into cedis
                   from cedi in cedis.DefaultIfEmpty()
                   let doc = it.documento
                   orderby doc.numero, it.orden
                   select new ItartPedidoVentaResult
                   {
                       // tiponumeropedido joins tipo and numero with a hyphen, so tipo PV and
                       // numero 15 give PV-15. DespachoDirecto takes the line's value and falls
                       // back to the document's.
                       id = it.id,
                       documentID = it.documentID,
                       Tipo = doc.tipo,
                       Numero = doc.numero,
                       NumExterno = doc.numexterno,
                       fecha = doc.fecha,
                       clienteID = doc.terceroID1,
                       nomcliente = doc.tercero.nombrecompleto,
                       tiponumeropedido = doc.tipo + "-" + doc.numero,
                       articuloID = it.articuloID,
                       nomarticulo = it.articulo.detalle,
                       presentacion = it.presentacion,
                       bodegaID = it.bodegaID,
                       nombodega = it.bodega.nombre,
                       datosextra = it.datosextra,
                       cantidadpres = it.cantidadpres,
                       cantidadsugerida = it.cantidadsugerida ?? 0,
                       vrcosto = it.vrcosto,
                       vrprecio = it.vrprecio,
                       vrunit = it.vrunit,
                       vrtotal = it.vrtotal,
                       vrcostototal = it.vrcostototal,
                       piva = it.piva,
                       vriva = it.vriva,
                       listprecioID = doc.listprecioID,
                       nomlistprecio = doc.listprecio.nombre,
                       orden = it.orden,
                       OrdenPadre = it.ordenpadre,
                       Estado = (EstadoDocumento)it.estado,
                       DespachoDirecto = it.despachodirecto ?? doc.despachodirecto,
                       ItOrdCompraID = rel.itordcompraID,
                       ItCompraID = cedi.itcompraID,
                       ItRemisionCompraID = cedi.itremicompraID,
                       ItRemiDespachoID = cedi.itremidespID,
                       ItDevoRemiDespID = cedi.itdevolremidespID,
                       PedidoVentaResult = new PedidoVentaResult
                       {
                           documentID = doc.id,
                           clasedoc = doc.tipodoc.clasedoc,
                           tipo = doc.tipo,
                           numero = doc.numero,
                           numexterno = doc.numexterno,
                           fecha = doc.fecha,
                           despachodirecto = doc.despachodirecto,
                           logfecreo = doc.logfecreo,
                           terceroID = doc.terceroID1,
                           nomcliente = doc.tercero.nombrecompleto,
                           vrsubtotal = doc.vrsubtotal,
                           vriva = doc.vriva,
                           vrtotal = doc.vrtotal,
                           estadodoc = doc.estado,
                           datosextra = doc.datosextra,
                       },
                   };
        }

        /// <summary>
        /// Undoes what receiving the purchase lines crossed on their purchase-order lines: each
        /// line's quantity comes off the crossed quantity of the order line it was received from
        /// (itartrID).
        /// </summary>
        public void RevertirCantCruzaConItartsCompras(List<itart> itartsCompra)
        {
            // Lines that were not received from an order line have no itartrID and nothing to
            // undo.
            var recibidos = itartsCompra.Where(i => i.itartrID.HasValue).ToList();
            var ordenIds = recibidos.Select(i => i.itartrID.Value).Distinct().ToList();
            // The order lines are read in one query and stay tracked, so the changes below reach
            // the database only when the caller saves the context.
            var lineasOrden = DC.itart.Where(i => ordenIds.Contains(i.id)).ToDictionary(i => i.id);
            foreach (var recibido in recibidos)
            {
                // A missing order line is skipped, and a null cantcruza counts as 0. Several
                // received lines on one order line each subtract from the same tracked object: a
                // cantcruza of 5 with lines of 3 and 2 ends at 0.
                if (lineasOrden.TryGetValue(recibido.itartrID.Value, out var lineaOrden))
                    lineaOrden.cantcruza = lineaOrden.cantcruza.GetValueOrDefault() - recibido.cantidadpres;
            }
        }
    }
}
