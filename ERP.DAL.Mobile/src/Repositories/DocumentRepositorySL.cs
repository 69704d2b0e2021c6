/*
 * Reads, writes and deletes documento records and their detail rows in the local database through
 * the shared unit of work (UOW), which exposes a repository per related table. GetWithDetails and
 * GetWithDetailsAsync load the header and then, flag by flag, attach related rows. Each related
 * set is fetched with one query over a list of ids and matched to its owners in memory, so later
 * flags use collections that earlier flags filled. The delete methods wrap several DELETE
 * statements in an explicit begin/commit, rolling back and rethrowing on any failure. The list
 * queries run raw SQL with positional parameter arrays.
 */
using ERP.DAL.Mobile.Extensions;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using ERP.Entities.Mobile.Results;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml;

namespace ERP.DAL.Mobile.Repositories
{
    /// <summary>
    /// Repository for documento headers; detail tables are reached through the sibling repositories
    /// on UOW, not through this class's own table.
    /// </summary>
    public class DocumentRepositorySL : RepositorySL<documento>, IDocumentoRepository
    {
        /// <summary>
        /// The unit of work is kept by the base class and used below as UOW for both the sibling
        /// repositories and the raw connections.
        /// </summary>
        public DocumentRepositorySL(UnitOfWorkSL uow) : base(uow) { }

        /// <summary>
        /// Throws ArgumentException when the id has no row. Flags depend on each other: includeArts
        /// works on doc.itarts (filled by includeItarts), and includeFpagos and includeCheques work
        /// on doc.itfpagos (filled by includeItfpagos), so a dependent flag alone finds only what
        /// GetById already put there.
        /// </summary>
        public documento GetWithDetails(int id, bool includeItarts = false, bool includeArts = false, bool includeItfpagos = false, bool includeFpagos = false, bool includeCheques = false,
            bool includeItcontabs = false, bool includeItContabsAuto = false, bool includeItinvents = false, bool includeFlujodocs = false, bool includeItemsCambio = false, bool reloadData = true,
            bool includeArtsWithoutPreciosAndPresentaciones = false, bool includeItEstadofes = false, bool includeItartimptos = false)
        {
            documento doc = GetById(id);

            if (doc == null) throw new ArgumentException("El id del documento especificado no existe en la base de datos", nameof(id));

            if (includeItarts)
            {
                foreach (var it in this.UOW.itartRep.GetQuery(i => i.documentID == doc.id).ToList())
                {
                    doc.itarts.Add(it);
                }
            }

            if (includeArts)
            {
                //Don't use DB.Table<articulo>().Where(a => a.codigo == itartRow.articuloID); here
                //except that you are willing to rewrite the DataBaseLayer

                var idsArt = doc.itarts.Select(i => i.articuloID);
                // One query for every referenced article instead of one per item, using an id list
                // from the items already attached.
                var arts = this.UOW.articuloRep.GetQuery(a => idsArt.Contains(a.codigo)).ToList();

                var tarivaIds = arts.Select(i => i.tarivaID);
                var tarivas = this.UOW.tarivaRep.GetQuery(t => tarivaIds.Contains(t.codigo)).ToList();

                foreach (var i in doc.itarts)
                {
                    // First throws InvalidOperationException if an item points to an article code
                    // with no row.
                    i.articulo = arts.First(a => a.codigo == i.articuloID);
                    // Single throws if the article's tariva code matches no row or more than one
                    // row.
                    i.articulo.tariva = tarivas.Single(t => t.codigo == i.articulo.tarivaID);
                }
            }

            if (includeItfpagos)
            {
                foreach (var it in this.UOW.itfpagoRep.GetQuery(i => i.documentID == doc.id).ToList())
                {
                    doc.itfpagos.Add(it);
                }
            }

            if (includeFpagos)
            {
                var idsFpago = doc.itfpagos.Select(i => i.fpagoID);
                var fpgs = UOW.fpagoRep.GetQuery(fp => idsFpago.Contains(fp.codigo)).ToList();
                foreach (var i in doc.itfpagos)
                {
                    i.fpago = fpgs.First(fp => fp.codigo == i.fpagoID);
                }

                var bancosID = doc.itfpagos.Select(b => b.bancotransacbancariaID);
                // The id list can contain nulls from payment lines without a bank; only lines with
                // a bank id get one assigned below.
                var bancos = UOW.terceroRep.GetQuery(t => bancosID.Contains(t.id)).ToList();

                // With no bank rows found, the loop is skipped and bancotransacbancaria stays as
                // loaded.
                if (bancos.Any())
                {
                    foreach (var i in doc.itfpagos)
                    {
                        if (i.bancotransacbancariaID != null)
                            i.bancotransacbancaria = bancos.SingleOrDefault(b => b.id == i.bancotransacbancariaID);
                    }
                }
            }

            // Links each payment line to its cheque, then each cheque to its bank tercero.
            if (includeCheques)
            {
                //Filter the itfpagos with cheques and get the ids
                var idsCheq = doc.itfpagos.Where(i => i.chequeID.HasValue).Select(i => i.chequeID);

                //Query cheques by ids
                var cheques = this.UOW.chequeRep.GetQuery(c => idsCheq.Contains(c.chequeID)).ToList();

                if (cheques.Any())
                {
                    foreach (var i in doc.itfpagos)
                    {
                        if (i.chequeID.HasValue)
                            i.cheque = cheques.Where(c => c.chequeID == i.chequeID).SingleOrDefault();
                    }
                }

                // Runs even when no cheque was found; the empty id list then matches no tercero
                // and the loop below is skipped.
                var bancosID = cheques.Select(b => b.bancoID);
                var bancos = this.UOW.terceroRep.GetQuery(t => bancosID.Contains(t.id)).ToList();

                if (bancos.Any())
                {
                    foreach (var chk in cheques)
                    {
                        chk.banco = bancos.SingleOrDefault(b => b.id == chk.bancoID);
                    }
                }
            }

            //Carga los asientos manuales y/o los automaticos (generados por el sistema)
            if (includeItcontabs || includeItContabsAuto)
            {
                // The filter picks rows by the two flags. Manual only (true, false): auto == false
                // | auto == false gives manual rows. Auto only (false, true): auto == true | auto
                // == true gives automatic rows. Both (true, true): auto == false | auto == true
                // gives every row of the document.
                foreach (var t in this.UOW.itcontabRep.GetQuery(i => i.documentID == doc.id &
                                                                    (i.auto == !includeItcontabs |
                                                                    i.auto == includeItContabsAuto)).ToList())
                {
                    doc.itcontabs.Add(t);
                }
            }

            if (includeItartimptos)
            {
                // Tax lines are always added to the document. Each one is linked to the item whose
                // orden equals its itartID.
                foreach (var i in this.UOW.itartimptoRep.GetQuery(i => i.documentID == doc.id).ToList())
                {
                    // Matches on orden, not on the item id. It yields null when includeItarts did
                    // not load the items or no item has that orden.
                    var it = doc.itarts.FirstOrDefault(it => it.orden == i.itartID);
                    i.itart = it;
                    doc.itartimptos.Add(i);
                }
            }

            // These header lookups run on every call, whatever the flags.
            doc.tipodoc = this.UOW.tipodocRep.Get(t => t.codigo.Equals(doc.tipo));

            doc.tarete = this.UOW.tareteRep.Get(t => t.codigo.Equals(doc.tareteID));
            doc.tareteiva = this.UOW.tareteRep.Get(t => t.codigo.Equals(doc.tarete_ivaID));
            doc.taretecree = this.UOW.tareteRep.Get(t => t.codigo.Equals(doc.taretecreeID));

            doc.tarica = this.UOW.taricaRep.Get(t => t.codigo.Equals(doc.taricaID));
            // Only a found tarica gets its tarbomb loaded.
            if (doc.tarica != null)
            {
                // The id is copied to a local so the predicate captures a plain value instead of a
                // member chain on doc.
                var tarbomID = doc.tarica.tarbombID;
                doc.tarica.tarbomb = this.UOW.tarbombRep.Get(t => t.codigo.Equals(tarbomID));
            }

            return doc;
        }
        /// <summary>
        /// Same flow as GetWithDetails, with three differences. Articles get no tariva attached.
        /// Payment lines and cheques get no bank tercero attached. Tax lines are added without
        /// being linked to their item.
        /// </summary>
        public async Task<documento> GetWithDetailsAsync(int id, bool includeItarts = false, bool includeArts = false, bool includeItfpago = false, bool includeFpagos = false, bool includeCheques = false,
            bool includeItcontabs = false, bool includeItcontabsAuto = false, bool includeItinvents = false, bool includeFlujodocs = false, bool includeItemsCambio = false, bool reloadData = true,
            bool includeArtsWithoutPreciosAndPresentaciones = false, bool includeItEstadofes = false, bool includeItartimpos = false)
        {
            documento doc = null;
            try
            {
                doc = await GetByIdAsync(id);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            if (doc == null) throw new ArgumentException("El id del documento especificado no existe en la base de datos", nameof(id));

            if (includeItarts)
            {
                foreach (var it in await this.UOW.itartRep.GetQuery(i => i.documentID == doc.id).ToListAsync())
                {
                    doc.itarts.Add(it);
                }
            }

            if (includeArts)
            {
                //Don't use DB.Table<articulo>().Where(a => a.codigo == itartRow.articuloID); here
                //except that you are willing to rewrite the DataBaseLayer

                var idsArt = doc.itarts.Select(i => i.articuloID).ToList();
                var arts = await this.UOW.articuloRep.GetQuery(a => idsArt.Contains(a.codigo)).ToListAsync();

                foreach (var i in doc.itarts)
                {
                    i.articulo = arts.First(a => a.codigo == i.articuloID);
                }
            }

            if (includeItfpago)
            {
                foreach (var it in await this.UOW.itfpagoRep.GetQuery(i => i.documentID == doc.id).ToListAsync())
                {
                    doc.itfpagos.Add(it);
                }
            }

            if (includeFpagos)
            {
                var idsFpago = doc.itfpagos.Select(i => i.fpagoID).ToList();
                var fpgs = await UOW.fpagoRep.GetQuery(fp => idsFpago.Contains(fp.codigo)).ToListAsync();
                foreach (var i in doc.itfpagos)
                {
                    i.fpago = fpgs.First(fp => fp.codigo == i.fpagoID);
                }
            }

            // Uses doc.itfpagos, so it finds cheques only when includeItfpago (or GetByIdAsync)
            // filled the payment lines.
            if (includeCheques)
            {
                //Filter the itfpagos with cheques and get the ids
                var idsCheq = doc.itfpagos.Where(i => i.chequeID.HasValue).Select(i => i.chequeID);

                //Query cheques by ids
                var cheques = await this.UOW.chequeRep.GetQuery(c => idsCheq.Contains(c.chequeID)).ToListAsync();

                if (cheques.Any())
                {
                    foreach (var i in doc.itfpagos)
                    {
                        if (i.chequeID.HasValue)
                            i.cheque = cheques.Where(c => c.chequeID == i.chequeID).SingleOrDefault();
                    }
                }
            }

            //Carga los asientos manuales y/o los automaticos (generados por el sistema)
            if (includeItcontabs || includeItcontabsAuto)
            {
                // Same manual/automatic selection as the synchronous version; see the worked cases
                // there.
                foreach (var t in await this.UOW.itcontabRep.GetQuery(i => i.documentID == doc.id &
                                                                    (i.auto == !includeItcontabs |
                                                                    i.auto == includeItcontabsAuto)).ToListAsync())
                {
                    doc.itcontabs.Add(t);
                }
            }

            if (includeItartimpos)
            {
                foreach (var i in await this.UOW.itartimptoRep.GetQuery(i => i.documentID == doc.id).ToListAsync())
                {
                    doc.itartimptos.Add(i);
                }
            }

            doc.tipodoc = await this.UOW.tipodocRep.GetAsync(t => t.codigo.Equals(doc.tipo));

            doc.tarete = await this.UOW.tareteRep.GetAsync(t => t.codigo.Equals(doc.tareteID));
            doc.tareteiva = await this.UOW.tareteRep.GetAsync(t => t.codigo.Equals(doc.tarete_ivaID));
            doc.taretecree = await this.UOW.tareteRep.GetAsync(t => t.codigo.Equals(doc.taretecreeID));

            doc.tarica = await this.UOW.taricaRep.GetAsync(t => t.codigo.Equals(doc.taricaID));
            if (doc.tarica != null)
            {
                var tarbomID = doc.tarica.tarbombID;
                doc.tarica.tarbomb = await this.UOW.tarbombRep.GetAsync(t => t.codigo.Equals(tarbomID));
            }

            return doc;
        }

        /// <summary>
        /// Deletes one document and its detail rows in a single transaction and returns 0 on
        /// success. The cheque delete must come first because its subselect reads itfpago rows that
        /// the next statement removes. The header goes last, after every row that refers to it.
        /// </summary>
        public async Task<int> DeleteWithDetailsAsync(int id)
        {
            await UOW.DB.AsyncConnection.ExecuteAsync("begin;");
            try
            {
                // The single id argument is bound by position to @documentID in each statement.
                await UOW.DB.AsyncConnection.ExecuteAsync("DELETE FROM cheque WHERE chequeID In(Select chequeID FROM itfpago WHERE documentID=@documentID);", id);

                await UOW.DB.AsyncConnection.ExecuteAsync("DELETE FROM itfpago WHERE documentID=@documentID;", id);

                await UOW.DB.AsyncConnection.ExecuteAsync("DELETE FROM itart WHERE documentID=@documentID", id);

                await UOW.DB.AsyncConnection.ExecuteAsync("DELETE FROM itcontab Where documentID =@documentID;", id);

                await UOW.DB.AsyncConnection.ExecuteAsync("DELETE FROM documento WHERE id=@documentID;", id);

                await UOW.DB.AsyncConnection.ExecuteAsync("commit;");
            }
            catch
            {
                // Undoes any deletes already run, then rethrows the original exception to the
                // caller.
                await UOW.DB.AsyncConnection.ExecuteAsync("rollback;");
                throw;
            }

            return 0;
        }

        /// <summary>
        /// Empties the cheque, itfpago, itart, itcontab and documento tables inside one
        /// transaction, in the same child-before-header order as DeleteWithDetailsAsync.
        /// </summary>
        public async Task<int> DeleteAllWithDetailsAsync()
        {
            await UOW.DB.AsyncConnection.ExecuteAsync("begin;");
            try
            {
                await UOW.DB.AsyncConnection.ExecuteAsync("DELETE FROM cheque;");

                await UOW.DB.AsyncConnection.ExecuteAsync("DELETE FROM itfpago;");

                await UOW.DB.AsyncConnection.ExecuteAsync("DELETE FROM itart;");

                await UOW.DB.AsyncConnection.ExecuteAsync("DELETE FROM itcontab;");

                await UOW.DB.AsyncConnection.ExecuteAsync("DELETE FROM documento;");

                await UOW.DB.AsyncConnection.ExecuteAsync("commit;");
            }
            catch
            {
                await UOW.DB.AsyncConnection.ExecuteAsync("rollback;");
                throw;
            }

            return 0;
        }

        public List<DocumentoInfo_Result> GetListResult(int? documentoID = null, string estadolocal = null)
        {
            var values = new List<object>();
            var strSql = new StringBuilder();

            // The CDATA section only carries the SQL text, and Value returns that same string.
            // Rows are ordered by clasedoc, then by newest logfecreopkt first.
            strSql.Append(new XmlDocument().CreateCDataSection(@"
                SELECT  d.id as documentoID, d.tipo, d.numero, d.fecha, d.estadolocal, d.anulado, d.vrtotal, d.docrela1ID, ter.id as clienteID, ter.nombrecompleto as nomcliente, td.clasedoc, d.logfecreopkt, d.logfecreo, d.logpcname, d.iscediproblems, td.eselectronica
                FROM documento d INNER JOIN tipodoc td on td.codigo=d.tipo INNER JOIN tercero ter on ter.id = d.terceroID1
                WHERE (@documentoID IS NULL OR d.id=@documentoID) AND (@estadolocal IS NULL OR d.estadolocal=@estadolocal)
                Order By td.clasedoc, d.logfecreopkt Desc
                     ").Value);
            // Values are bound by position. In SQLite, each repeated parameter name shares one
            // slot, so the order must stay documentoID then estadolocal, the order in which the
            // names first appear.
            values.Add(documentoID);
            values.Add(estadolocal);

            return UOW.DB.Connection.Query<DocumentoInfo_Result>(strSql.ToString(), values.ToArray());
        }


        /// <summary>
        /// Returns id, type, number and revised flag for every document whose type belongs to the
        /// given clasedoc.
        /// </summary>
        public List<DocumentRevisedResult> GetDocumentRevisedResults(string clasedoc)
        {
            var values = new List<object>();
            var strSql = new StringBuilder();

            strSql.Append(@"SELECT  d.id, d.tipo, d.numero, d.revisado
                    FROM documento d INNER JOIN tipodoc td on td.codigo=d.tipo
                    WHERE td.clasedoc=@clasedoc");
            // Single positional value bound to @clasedoc; a null clasedoc makes the equality test
            // false, so no rows are returned.
            values.Add(clasedoc);

            return UOW.DB.Connection.Query<DocumentRevisedResult>(strSql.ToString(), values.ToArray());
        }

        /// <summary>
        /// Inserts the header first and then each detail collection through its own repository,
        /// without a surrounding transaction. A failure part way leaves earlier inserts in place.
        /// </summary>
        public void AddDocumento(documento doc)
        {
            Add(doc);
            foreach (var it in doc.itarts)
            {
                UOW.itartRep.Add(it);
            }
            foreach (var it in doc.itcontabs)
            {
                UOW.itcontabRep.Add(it);
            }
            foreach (var it in doc.itfpagos)
            {
                UOW.itfpagoRep.Add(it);
                // A payment line's cheque is inserted right after that line, and only when one is
                // attached.
                if (it.cheque != null)
                    UOW.chequeRep.Add(it.cheque);
            }
        }
    }
}
