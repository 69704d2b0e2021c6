/*
 * Reads and deletes service orders (gspedidoservicio) together with their lines, repair lines,
 * relation rows and attached references, all through repositories and the connection reached from
 * the shared unit of work. GetWithDetails loads the header first, then fills its child
 * collections, and optionally resolves each lookup reference with one batched query per kind of
 * lookup. The async readers attach only the lines, and GetAllWithDetailsAsync delegates each order
 * to GetWithDetailsAsync. The deletes run raw SQL inside an explicit begin/commit pair, removing
 * child rows before their parents. The two Result queries return flat joined rows for list
 * screens.
 */
using ERP.DAL.Mobile.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Fennetix.Common.Data.Core;
using System.Linq.Expressions;
using ERP.Entities.Mobile;
using System.Data;

namespace ERP.DAL.Mobile.Repositories
{
    public class gsPedidoservicioRepositorySL : RepositorySL<gspedidoservicio>, IgsPedidoservicioRepository
    {
        /// <summary>
        /// The unit of work is handed to the base repository and is then reachable as UOW, the
        /// source of every sibling repository and connection used below.
        /// </summary>
        public gsPedidoservicioRepositorySL(UnitOfWorkSL uow) : base(uow) { }

        /// <summary>
        /// Returns the order with its lines, each line's references, the relation rows and the
        /// repair lines; lookups are resolved only when LoadNavigationProperties is true.
        /// </summary>
        public gspedidoservicio GetWithDetails(long id, bool LoadNavigationProperties = true)
        {
            ERP.Entities.Mobile.gspedidoservicio pedserv = null;
            try
            {
                pedserv = this.GetById(id);
            }
            catch (Exception qe)
            {
                throw qe;
            }

            // A missing id is reported as an ArgumentException naming the id parameter rather than
            // as a null result, so callers never receive null here.
            if (pedserv == null)
            {
                throw new ArgumentException("El id del documento especificado no existe en la base de datos", nameof(id));
            }

            // Each line's references are queried inside the loop, one query per line, and only
            // docuref rows whose reftabla is 287 and whose refid is that line's id are attached.
            foreach (gsitpedidoservicio it in UOW.gsitpedidoservicioRep.GetQuery(i => i.pedidoservicioID == pedserv.id).ToList<gsitpedidoservicio>())
            {
                pedserv.gsitpedidoservicios.Add(it);
                foreach (var docuref in UOW.docurefRep.GetQuery(t => t.refid == it.id && t.reftabla == 287).ToList<ERP.Entities.Mobile.docuref>())
                {
                    it.docusref.Add(docuref);
                }

            }

            // Relation rows are matched on llaverela equal to the order's numero, not on its id,
            // so they depend on the number being set before this call.
            foreach (gsrelacionobjetoservicio itDocu in UOW.gsrelacionobjetoservicioRep.GetQuery(i => i.llaverela.Equals(pedserv.numero)).ToList<ERP.Entities.Mobile.gsrelacionobjetoservicio>())
            {
                pedserv.gsitrelacionobjetosservicios.Add(itDocu);
            }

            foreach (gsitreparapedidoservicio itDocu in UOW.gsitreparapedidoservicioRep.GetQuery(i => i.pedidoservicioID == pedserv.id).ToList<gsitreparapedidoservicio>())
            {
                pedserv.gsitreparapedidoservicios.Add(itDocu);
            }

            // Each block below follows one pattern: collect the foreign keys from the loaded
            // children, fetch all matching rows with a single Contains query, then assign each
            // child its match in memory. For example, lines with relacionobjetoservicioID 5, null
            // and 7 give the ids [5, 7], one query, and the null line is matched against 0, which
            // finds nothing unless a row has id 0.
            if (LoadNavigationProperties)
            {
                ///RelacionObjetoServicio
                var idsRelacionObjetoServ = pedserv.gsitpedidoservicios.Where(i => i.relacionobjetoservicioID.HasValue).Select(i => (long)i.relacionobjetoservicioID);
                // idsRelacionObjetoServ is a deferred sequence; it is enumerated when this query
                // runs, after the lines were added above.
                var relaObjetosserv = UOW.gsrelacionobjetoservicioRep.GetQuery(a => idsRelacionObjetoServ.Contains(a.id)).ToList();
                foreach (var i in pedserv.gsitpedidoservicios)
                {
                    // FirstOrDefault leaves the navigation null when no fetched row matches.
                    i.gsrelacionobjetoservicio = relaObjetosserv.Where(a => a.id == (i.relacionobjetoservicioID ?? 0)).FirstOrDefault();
                }

                ///ObjetoServicio
                var idsObjetoserv = pedserv.gsitpedidoservicios.Where(i => i.objetoservicioID != 0).Select(i => i.objetoservicioID ?? 0);
                var objServic = UOW.gsobjetoservicioRep.GetQuery(a => idsObjetoserv.Contains(a.id)).ToList();
                foreach (var i in pedserv.gsitpedidoservicios)
                {
                    i.gsobjetoservicio = objServic.Where(a => a.id == (i.objetoservicioID ?? 0)).FirstOrDefault();
                }

                ///TareaServicio
                var idsTareaserv = pedserv.gsitpedidoservicios.Where(i => i.tareaservicioID != 0).Select(i => i.tareaservicioID ?? 0);
                var tareaserv = UOW.gstareaservicioRep.GetQuery(a => idsTareaserv.Contains(a.id)).ToList();
                foreach (var i in pedserv.gsitpedidoservicios)
                {
                    i.gstareaservicio = tareaserv.Where(a => a.id == (i.tareaservicioID ?? 0)).FirstOrDefault();
                }

                ///CategoriaProyecto, CategoriaGasto
                var idsCategoriProy = pedserv.gsitpedidoservicios.Where(i => i.categoriaproyectoID != null).Select(i => (long)i.categoriaproyectoID).ToList();
                // categorProy must be materialized before the next step, because the
                // expense-category ids are read from the fetched project categories rather than
                // from the lines.
                var categorProy = UOW.categoriaproyectoRep.GetQuery(a => idsCategoriProy.Contains(a.id)).ToList();

                var idsCategoriGast = categorProy.Select(i => i.categoriagastoID);
                var categorGasto = UOW.categoriagastoRep.GetQuery(a => idsCategoriGast.Contains(a.id)).ToList();
                foreach (var i in pedserv.gsitpedidoservicios)
                {
                    i.categoriaproyecto = categorProy.Where(a => a.id == i.categoriaproyectoID).FirstOrDefault();
                    if (i.categoriaproyecto != null)
                    {
                        // The expense category is set on the shared project-category object, so
                        // lines pointing to the same project category see the same assignment.
                        i.categoriaproyecto.categoriagasto = categorGasto.Where(a => a.id == i.categoriaproyecto.categoriagastoID).FirstOrDefault();
                    }
                }

                ///gsarticulo
                var idsArticulos = pedserv.gsitpedidoservicios.Where(i => i.articuloID != null).Select(i => i.articuloID);
                // Articles are keyed by codigo, not id, so both the query and the match compare
                // articuloID with codigo.
                var gsarticulo = UOW.articuloRep.GetQuery(a => idsArticulos.Contains(a.codigo)).ToList();
                foreach (var i in pedserv.gsitpedidoservicios)
                {
                    i.articulo = gsarticulo.Where(a => a.codigo.Equals(i.articuloID)).FirstOrDefault();
                }

                ///Trabajador
                var idsTrabajadores = pedserv.gsitpedidoservicios.Where(i => i.trabajadorID != null).Select(i => i.trabajadorID);
                // Workers are fetched from the tercero repository by the lines' trabajadorID.
                var trabajadores = UOW.terceroRep.GetQuery(a => idsTrabajadores.Contains(a.id)).ToList();
                foreach (var i in pedserv.gsitpedidoservicios)
                {
                    i.trabajador = trabajadores.Where(a => a.id.Equals(i.trabajadorID)).FirstOrDefault();
                }

                ///ObjetoServicio de tabla gsrelacionobjetoservicio
                idsObjetoserv = pedserv.gsitrelacionobjetosservicios.Select(i => i.objetoservicioID);
                var objServicitrelacion = UOW.gsobjetoservicioRep.GetQuery(a => idsObjetoserv.Contains(a.id)).ToList();
                foreach (var i in pedserv.gsitrelacionobjetosservicios)
                {
                    i.gsobjetoservicio = objServicitrelacion.Where(a => a.id == i.objetoservicioID).FirstOrDefault();
                }

                //EtapaReparacion
                var idsEtapaRep = pedserv.gsitreparapedidoservicios.Where(i => i.etapareparacionID.HasValue).Select(i => (long)i.etapareparacionID);
                var dataetaparep = UOW.gsetapareparacionRep.GetQuery(a => idsEtapaRep.Contains(a.id)).ToList();
                foreach (var i in pedserv.gsitreparapedidoservicios)
                {
                    i.gsetapareparacion = dataetaparep.Where(a => a.id == (i.etapareparacionID ?? 0)).FirstOrDefault();
                }

                //Condicion
                var idsCondicion = pedserv.gsitreparapedidoservicios.Where(i => i.condicionID.HasValue).Select(i => (long)i.condicionID);
                var dataCondicion = UOW.gscondicionRep.GetQuery(a => idsCondicion.Contains(a.id)).ToList();
                foreach (var i in pedserv.gsitreparapedidoservicios)
                {
                    i.gscondicion = dataCondicion.Where(a => a.id == (i.condicionID ?? 0)).FirstOrDefault();
                }

                //Sintomas
                var idsSintomas = pedserv.gsitreparapedidoservicios.Where(i => i.sintomaID.HasValue).Select(i => (long)i.sintomaID);
                var dataSintomas = UOW.gssintomaRep.GetQuery(a => idsSintomas.Contains(a.id)).ToList();
                foreach (var i in pedserv.gsitreparapedidoservicios)
                {
                    i.gssintoma = dataSintomas.Where(a => a.id == (i.sintomaID ?? 0)).FirstOrDefault();
                }

                //Diagnostico
                var idsDiagnosti = pedserv.gsitreparapedidoservicios.Where(i => i.diagnosticoID.HasValue).Select(i => (long)i.diagnosticoID);
                var dataDiagnosti = UOW.gsdiagnosticoRep.GetQuery(a => idsDiagnosti.Contains(a.id)).ToList();
                foreach (var i in pedserv.gsitreparapedidoservicios)
                {
                    i.gsdiagnostico = dataDiagnosti.Where(a => a.id == (i.diagnosticoID ?? 0)).FirstOrDefault();
                }

                //Resolucion
                var idsResolucio = pedserv.gsitreparapedidoservicios.Where(i => i.resolucionID.HasValue).Select(i => (long)i.resolucionID);
                var dataResoluc = UOW.gsresolucionRep.GetQuery(a => idsResolucio.Contains(a.id)).ToList();
                foreach (var i in pedserv.gsitreparapedidoservicios)
                {
                    i.gsresolucion = dataResoluc.Where(a => a.id == (i.resolucionID ?? 0)).FirstOrDefault();
                }

            }

            return pedserv;
        }

        /// <summary>
        /// Fetches the header like GetWithDetails, throwing ArgumentException when it is missing,
        /// but attaches only the lines, without their references, relation rows, repair lines or
        /// lookups.
        /// </summary>
        public async Task<ERP.Entities.Mobile.gspedidoservicio> GetWithDetailsAsync(long id, bool LoadNavigationProperties = true)
        {
            ERP.Entities.Mobile.gspedidoservicio pedserv = null;
            try
            {
                pedserv = await this.GetByIdAsync(id);
            }
            catch (Exception qe)
            {
                throw qe;
            }

            if (pedserv == null)
            {
                throw new ArgumentException("El id del documento especificado no existe en la base de datos", nameof(id));
            }

            foreach (gsitpedidoservicio it in (await UOW.gsitpedidoservicioRep.GetQuery(i => i.pedidoservicioID == pedserv.id).ToListAsync()))
            {
                pedserv.gsitpedidoservicios.Add(it);
            }

            return pedserv;
        }

        /// <summary>
        /// Loads, with their lines, the orders whose external key (idexterno) is in the list (every
        /// order when the list is null).
        /// </summary>
        public async Task<List<gspedidoservicio>> GetAllWithDetailsAsync(List<long> filterExtenalkeys)
        {
            // The whole order table is read and the idexterno filter is applied in memory; orders
            // with no idexterno are kept only when the filter list is null.
            var ids = (await GetAsyncTableQuery().ToListAsync())
                .Where(p => filterExtenalkeys == null || (p.idexterno.HasValue && filterExtenalkeys.Contains(p.idexterno.Value)))
                .Select(p => p.id).ToList();
            var pedidos = new List<gspedidoservicio>();
            // Each order costs its own header and line queries, awaited one after another, so
            // results keep the table's read order.
            foreach (long id in ids)
            {
                pedidos.Add(await GetWithDetailsAsync(id));
            }
            return pedidos;
        }

        /// <summary>
        /// Elimina los documentos con todos sus detalles y archivos adjuntos
        /// </summary>
        public async Task<int> DeleteWithDetailsAsync(long id)
        {
            // The transaction is opened with a plain SQL statement, so every later statement
            // shares this connection's transaction until commit or rollback.
            await UOW.DB.AsyncConnection.ExecuteAsync("begin;");
            int res = 0;
            try
            {
                // References must go first because their subquery finds the order's lines in
                // gsitpedidoservicio; after the lines are deleted it would match nothing and the
                // references would remain. The id is passed as the only argument and is bound to
                // @documentID.
                res = await UOW.DB.AsyncConnection.ExecuteAsync("DELETE FROM docuref WHERE reftabla=287 AND refid IN(SELECT id FROM gsitpedidoservicio WHERE gsitpedidoservicio.pedidoservicioID=@documentID);", id);
                res += await UOW.DB.AsyncConnection.ExecuteAsync("DELETE FROM gsitpedidoservicio WHERE pedidoservicioID=@documentID;", id);
                res += await UOW.DB.AsyncConnection.ExecuteAsync("DELETE FROM gsitreparapedidoservicio WHERE pedidoservicioID=@documentID;", id);
                res += await UOW.DB.AsyncConnection.ExecuteAsync("DELETE FROM gspedidoservicio WHERE id=@documentID;", id);
                // If any statement throws, the transaction is rolled back and the error is rethrown.
                await UOW.DB.AsyncConnection.ExecuteAsync("commit;");
            }
            catch
            {
                // The exception is rethrown after rollback, so callers see the original failure
                // and no partial delete stays in place.
                await UOW.DB.AsyncConnection.ExecuteAsync("rollback;");
                throw;
            }
            return res;
        }

        /// <summary>
        /// Empties the order tables and the whole docuref table, whatever each reference's
        /// reftabla, in one transaction, and returns the total affected row count.
        /// </summary>
        public async Task<int> DeleteAllWithDetailsAsync()
        {
            await UOW.DB.AsyncConnection.ExecuteAsync("begin;");
            int res = 0;
            try
            {
                // Unlike the single-order delete, this removes every docuref row, not only those
                // with reftabla 287.
                res = await UOW.DB.AsyncConnection.ExecuteAsync("DELETE FROM docuref;");
                res += await UOW.DB.AsyncConnection.ExecuteAsync("DELETE FROM gsitpedidoservicio;");
                res += await UOW.DB.AsyncConnection.ExecuteAsync("DELETE FROM gsitreparapedidoservicio;");
                res += await UOW.DB.AsyncConnection.ExecuteAsync("DELETE FROM gspedidoservicio;");
                await UOW.DB.AsyncConnection.ExecuteAsync("commit;");
            }
            catch
            {
                await UOW.DB.AsyncConnection.ExecuteAsync("rollback;");
                throw;
            }
            return res;
        }

        #region Métodos ejecutados inicialmente

        /// <summary>
        /// Returns one flat row per order with client name and postal address. Inner joins drop
        /// orders whose client or postal address row is missing, and a null pedidoservicioID
        /// matches every order.
        /// </summary>
        public List<gsPedidoservicio_Result> GetListResult(long? pedidoservicioID = null, string estadolocal = null)
        {
            List<object> args = new List<object>();
            StringBuilder query = new StringBuilder();

            query.Append(@"
                SELECT  d.id as pedidoservicioID,  d.numero, d.clienteID, ter.nombrecompleto as nomcliente, d.observacion, d.direccionpostalservID, dp.direccion, dp.latitud, 
                    dp.longitud, d.estadolocal
                    FROM gspedidoservicio d  INNER JOIN tercero ter on ter.id = d.clienteid
                    INNER join direccionpostal  dp on d.direccionpostalservID = dp.id
			        WHERE (@pedidoservicioID IS NULL OR d.id=@pedidoservicioID)
                Order By d.numero
                     ");
            // Arguments are passed in order to the query call, so their positions must match the
            // parameters in the SQL text.
            args.Add(pedidoservicioID);
            args.Add(estadolocal);

            var res = UOW.DB.Connection.Query<ERP.Entities.Mobile.gsPedidoservicio_Result>(query.ToString(), args.ToArray());
            return res;
        }

        /// <summary>
        /// Returns one row per order line with object and task descriptions and the current repair
        /// stage name. Inner joins drop lines without a matching object or task, and each null
        /// filter disables its condition.
        /// </summary>
        public List<gsItpedidoservicio_Result> GetItpedidoservicioListResult(int? tipotransaccion = null, long? pedidoservicioID = null)
        {
            List<object> args = new List<object>();
            StringBuilder query = new StringBuilder();

            // The derived table keeps only unfinished repair lines (fechafinalizacion IS NULL) and
            // groups them by order, relation and stage name, so an order line whose relation has
            // two open stages with different names appears twice. Lines with a null
            // relacionobjetoservicioID never match the join and get a null stage name.
            query.Append(@"
                    SELECT  d.id as pedidoservicioID, it.id as itpedidoservicioID,  d.numero as numeropedido, d.estadolocal,
                    d.clienteID, ter.nombrecompleto as nomcliente, gsobjetoservicio.descripcion as nomobjetoservicio, gstareaservicio.descripcion as nomtareaservicio, it.cantidad, it.cantestimada, 
                    gsetapaactual.nometapaactual as nometapareparacionactual
                    FROM gspedidoservicio d  INNER JOIN tercero ter on d.clienteID = ter.id
                    INNER JOIN gsitpedidoservicio it ON d.id = it.pedidoservicioID
					INNER JOIN gsobjetoservicio ON it.objetoservicioID=gsobjetoservicio.id
					INNER JOIN gstareaservicio ON it.tareaservicioID = gstareaservicio.id
					LEFT JOIN (SELECT gspedidoservicio.id as pedidoservicioID, gsitreparapedidoservicio.relacionobjetoservicioID, gsetapareparacion.nombre as nometapaactual 
									FROM gsitreparapedidoservicio INNER JOIN gspedidoservicio ON gsitreparapedidoservicio.pedidoservicioID = gspedidoservicio.id
									LEFT JOIN gsetapareparacion ON gsitreparapedidoservicio.etapareparacionID = gsetapareparacion.id 
									WHERE gsitreparapedidoservicio.fechafinalizacion IS NULL
								    GROUP BY gspedidoservicio.id, gsetapareparacion.nombre,  gsitreparapedidoservicio.relacionobjetoservicioID ) gsetapaactual ON it.pedidoservicioID = gsetapaactual.pedidoservicioID AND  it.relacionobjetoservicioID = gsetapaactual.relacionobjetoservicioID
			        WHERE  (@tipotransaccion IS NULL OR it.tipotransaccion=@tipotransaccion) AND (@pedidoservicioID IS NULL OR d.id=@pedidoservicioID)
                Order By d.numero
                     ");
            // tipotransaccion is bound before pedidoservicioID, following the order in which the
            // parameters first appear in the WHERE clause.
            args.Add(tipotransaccion);
            args.Add(pedidoservicioID);

            var res = UOW.DB.Connection.Query<ERP.Entities.Mobile.gsItpedidoservicio_Result>(query.ToString(), args.ToArray());
            return res;
        }
        #endregion
    }
}
