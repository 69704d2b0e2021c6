/*
 * Reserves and releases stock for a document's item lines by changing per-article, per-warehouse
 * "separado" counters, and rolls back quantities consumed from promotion limits. The release
 * methods choose a warehouse key for each line, call RevertirSeparado or
 * RevertirCantidadConsumidaLimite, then clear the line's separado flag and save. Each of those two
 * helpers subtracts, clamps the result at zero and retries its save after concurrency conflicts.
 * SepararDocumentoSinValidarExistencia goes the other way: it adds a line's quantity to a counter
 * and flags the line, without saving. All of it runs on the one context taken from the unit of
 * work in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Entities;
using ERP.DAL.Repositories;
using ERP.DAL;
using ERP.Constants;
using ERP.DAL.Core;
using Microsoft.EntityFrameworkCore;
using System.Diagnostics;
using ERP.Core.Helpers;

namespace ERP.Core.WMS
{
    public class CommonPicking : IDisposable
    {
        /// <summary>
        /// Assigned from UoW.DC in the constructor, so DC and UoW share one context and one set of
        /// tracked entities.
        /// </summary>
        protected ERPContext DC;
        protected ERP.DAL.Repositories.UnitOfWorkEF UoW;
        protected string CreateByUser { get; set; }
        protected DateTime DateUntilStock;
        protected documento DocumentoPick;

        /// <summary>
        /// Optional progress callback. In this class only RevertirSeparadoConItartsByDocumentId
        /// invokes it.
        /// </summary>
        public Action<string> NotifyProgress;

        public CommonPicking(ERP.DAL.Repositories.UnitOfWorkEF UoW, DateTime dateUntilStock, documento documentoPick, string usuario)
        {
            this.UoW = UoW;
            this.DC = UoW.DC;
            this.DateUntilStock = dateUntilStock;
            this.DocumentoPick = documentoPick;
            this.CreateByUser = usuario;
        }


        /// <summary>
        /// Loads the document's reserved lines, optionally narrowed to the ids in itartsIds, and
        /// releases each one's quantity. Ends with a single bulk save and returns true; failures
        /// come through as exceptions from RevertirSeparado.
        /// </summary>
        public bool RevertirSeparadoConItartsByDocumentId(int documentoID, List<int> itartsIds = null)
        {
            DC.DetachDocumento(documentoID, true, true, true, true, true, true);

            var itarts = from d in DC.documento
                         join it in DC.itart on d.id equals it.documentID
                         where d.id == documentoID && it.separado == true
                         select new
                         {
                             it,
                             clasedoc = d.tipodoc.clasedoc,
                             cantidad = it.cantidad,
                             cantidadoriginal = it.cantidadoriginal,
                             articuloID = it.articuloID,
                             bodegaID = it.bodegaID,
                             bodegadocID = d.bodegaID,
                         };

            // A null list means every reserved line. An empty list matches no lines, so nothing is
            // released.
            if (itartsIds != null)
                itarts = itarts.Where(q => itartsIds.Contains(q.it.id));

            // Materialized so the loop runs over a fixed set, while RevertirSeparado saves inside
            // it and IndexOf can report a position.
            var itartsList = itarts.ToList();

            var itartsCount = itartsList.Count();
            
            foreach (var q in itartsList)
            {
                string siBodegaID = null;
                // Transfer requests and warehouse transfers keep their counter under the
                // document's warehouse, and other classes use the line's own warehouse.
                if (q.clasedoc == ClasesComprobante.SolicitudDeTrasladoDeInventario.Codigo || q.clasedoc == ClasesComprobante.TrasladoEntreBodegas.Codigo) 
                    siBodegaID = q.bodegadocID;
                else
                    siBodegaID = q.bodegaID;


                // A line with a null cantidad throws InvalidOperationException here, before any
                // counter is touched.
                var cantidadRevertir = q.cantidad.Value;
                RevertirSeparado(cantidadRevertir, q.articuloID, siBodegaID, null);

                // The projected line entity is tracked, so the SaveChanges in the next
                // RevertirSeparado call also writes this flag. The final bulk save covers the last
                // line.
                q.it.separado = false;
                if (NotifyProgress != null)
                {
                    // The index is zero-based, so with 3 lines the messages read 0, 1 and 2 "de
                    // 3".
                    NotifyProgress($"Liberando separado: {itartsList.IndexOf(q)} de {itartsCount}");
                }
            }

            UoW.BulkSaveChanges(false);

            return true;
        }

        /// <summary>
        /// Works on the in-memory lines of DocumentoPick, which are all its lines when none are
        /// passed. Lines whose flag is null or false are skipped, and one SaveChanges runs at the
        /// end.
        /// </summary>
        public bool RevertirConItartSeparados(List<itart> itartsALiberar = null)
        {
            var tipoDoc = this.DocumentoPick.tipodoc;

            itartsALiberar = itartsALiberar ?? DocumentoPick.itarts.ToList();

            foreach (var it in itartsALiberar)
            {
                if (it.separado != null && it.separado.Value)
                {
                    string siBodegaID = it.bodegaID;
                    // The transfer test uses the class of DocumentoPick's document type, so it
                    // applies to every line.
                    if (tipoDoc.clasedoc == ClasesComprobante.SolicitudDeTrasladoDeInventario.Codigo || tipoDoc.clasedoc == ClasesComprobante.TrasladoEntreBodegas.Codigo)
                        siBodegaID = DocumentoPick.bodegaID;

                    RevertirSeparado(it.cantidad.Value, it.articuloID, siBodegaID, null);
                    it.separado = false;
                }
            }

            DC.SaveChanges();

            return true;
        }

        /// <summary>
        /// Subtracts a quantity from the counter for the article and warehouse, and loops until the
        /// save succeeds.
        /// </summary>
        public void RevertirSeparado(decimal cantidadAReverzar, string articuloID, string bodegaID, itemscambio itemcambiado = null)
        {
            var finished = false;

            while (!finished)
            {
                // Throws if more than one counter matches the pair, and a missing counter raises
                // ApplicationException.
                var separado = DC.separado.SingleOrDefault(ct => (ct.articuloID == articuloID && ct.bodegaID == bodegaID));
                if (separado == null)
                    throw new ApplicationException(string.Format("No se encontró el registro de control de inventario para el artículo {0}", articuloID));

                var x = separado.cantidad;
                separado.cantidad -= cantidadAReverzar;

                // For example, a counter of 3 with 5 to release gives -2. That is traced and then
                // stored as 0.
                if (separado.cantidad < 0)
                {
                    Trace.TraceInformation($"El separado para el articulo: {separado.articuloID}, bodegaID: {separado.bodegaID} se volvió negativo: {separado.cantidad}. Separado acumulado: {x}, Cantidad liberada: {cantidadAReverzar}. El sistema lo ajusta a CERO para evitar un daño mayor.");
                    separado.cantidad = 0;
                }


                // Setting confirmed before the save lets it be written in the same SaveChanges. On
                // a non-concurrency failure it is set back to false before rethrowing.
                if (itemcambiado != null)
                    itemcambiado.confirmado = true;
                try
                {
                    DC.SaveChanges();
                    finished = true;
                }
                catch (DbUpdateConcurrencyException ex)
                {
                    // Reload replaces the pending change with database values. The next pass
                    // queries the counter again and subtracts from the current amount.
                    foreach (var entry in ex.Entries)
                    {
                        entry.Reload();
                    }
                }
                catch (Exception exx)
                {
                    if (itemcambiado != null)
                        itemcambiado.confirmado = false;

                    throw exx;
                }
            }
        }

        /// <summary>
        /// Releases promotion-limit consumption for every line of the document that has a limit
        /// applied, then clears the lines' separado flags and saves once.
        /// </summary>
        public bool RevertirCantidadConsumidaLimitePromocionConItarts(int documentoID)
        {
            var itarts = from d in DC.documento
                         join it in DC.itart on d.id equals it.documentID
                         where d.id == documentoID && it.limiteidaplicado != null
                         select new
                         {
                             it,
                             clasedoc = d.tipodoc.clasedoc,
                             cantidad = it.cantidad,
                             articuloID = it.articuloID,
                             bodegaID = it.bodegaID,
                             bodegadocID = d.bodegaID,
                             limiteidaplicado = it.limiteidaplicado,
                         };

            var itartsList = itarts.ToList();

            foreach (var q in itartsList)
            {
                // Reloaded from the database before its separado flag is read. The quantity still
                // comes from the projection above.
                DC.Entry(q.it).Reload();

                string siBodegaID = null;
                if (q.clasedoc == ClasesComprobante.SolicitudDeTrasladoDeInventario.Codigo || q.clasedoc == ClasesComprobante.TrasladoEntreBodegas.Codigo)
                    siBodegaID = q.bodegadocID;
                else
                    siBodegaID = q.bodegaID;

                var cantidadRevertir = q.cantidad.Value;
                RevertirCantidadConsumidaLimite(cantidadRevertir, q.articuloID, siBodegaID, q.limiteidaplicado.Value);

                // Sets null or true to false; false stays as it is.
                if (q.it.separado == null || q.it.separado.Value)
                    q.it.separado = false;
            }

            DC.SaveChanges();

            return true;
        }

        /// <summary>
        /// Follows the same subtract, clamp, save and retry cycle as RevertirSeparado, but against
        /// the limit row with this id. articuloID only appears in messages.
        /// </summary>
        public void RevertirCantidadConsumidaLimite(decimal cantidadAReverzar, string articuloID, string bodegaID, int limitepromoID)
        {
            var finished = false;

            while (!finished)
            {
                var limitepromo = DC.limitepromo.SingleOrDefault(ct => ct.id == limitepromoID);
                if (limitepromo == null)
                    throw new ApplicationException($"No se encontró el registro de limite de promoción con id: {limitepromoID} para el articuloID: {articuloID}");

                var x = limitepromo.cantidadcumplida;
                limitepromo.cantidadcumplida -= cantidadAReverzar;

                // For example, 10 consumed with 12 to reverse gives -2, which is logged and stored
                // as 0.
                if (limitepromo.cantidadcumplida < 0)
                {
                    Trace.TraceInformation($"La cantidad consumida para el limite id: {limitepromoID} del articulo: {articuloID} se volvió negativo: {limitepromo.cantidadcumplida}. Cantidad consumida antes de reversar: {x}, Cantidad a reversar: {cantidadAReverzar}. El sistema lo ajusta a CERO para evitar un daño mayor.");
                    limitepromo.cantidadcumplida = 0;
                }
                
                try
                {
                    DC.SaveChanges();
                    finished = true;
                }
                catch (DbUpdateConcurrencyException ex)
                {
                    
                    // Reloaded entries carry database values, so the loop repeats the subtraction
                    // on the latest cantidadcumplida.
                    foreach (var entry in ex.Entries)
                    {
                        entry.Reload();
                    }
                }
                catch (Exception exx)
                {
                    throw exx;
                }
            }
        }

        /// <summary>
        /// Adds the line's quantity to its reserve counter and marks the line as reserved, without
        /// saving. Callers reserving several lines in one batch pass separadosAdded, because a
        /// query on DC.separado does not return entities still in the Added state. Without that
        /// list, a second line for the same pair would create a duplicate counter.
        /// </summary>
        public async Task<bool> SepararDocumentoSinValidarExistencia(List<separado> separadosAdded, itart it, int factorSumResta = 1, bool noCambiarEstado = false)
        {
            var articuloID = it.articuloID;
            var bodegaID = it.bodegaID;
            var articulo = it.articulo;

            separado Sep = null;

            // El articulo ya se asoció con la bodega
            if (separadosAdded?.Any(t => t.articuloID == articuloID && t.bodegaID == bodegaID) == true)
                Sep = separadosAdded.SingleOrDefault(ct => ct.articuloID == articuloID && ct.bodegaID == it.bodegaID);
            else
                Sep = DC.separado.SingleOrDefault(ct => (ct.articuloID == articuloID && ct.bodegaID == it.bodegaID));


            if (Sep == null)
            {
                // There is no counter yet for this pair, so one is created, tracked and recorded
                // in the batch list when there is one.
                Sep = new separado()
                {
                    articuloID = articuloID,
                    bodegaID = it.bodegaID,
                };

                DC.separado.Add(Sep);
                separadosAdded?.Add(Sep);
            }

            // A null line quantity adds nothing.
            Sep.cantidad += it.cantidad ?? 0;

            // noCambiarEstado skips the status change to Separado, but the flag below is still
            // set.
            if(!noCambiarEstado)
                await WorkFlowHelper.ChangeStatusItart(DC, DocumentoPick, it, EstadoDocumento.Separado, CreateByUser, null, DC.GetDateTimeWithElapsedTime(-1), true);

            it.separado = true;

            return true;
        }

        #region IDisposable Support
        private bool disposedValue = false; // Para detectar llamadas redundantes

        /// <summary>
        /// Releases nothing and only records the call. DC and UoW are not disposed here and stay
        /// owned by whoever supplied them.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
            }

            disposedValue = true;
        }

       
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
