/*
 * Reserves warehouse stock for the lines of an inventory note document while checking what is
 * available. For each line, the stock balance up to DateUntilStock is reduced by what is already
 * reserved in the separado row for that article and warehouse. The line's quantity is cut when it
 * exceeds what remains, and the reservation grows by whatever the line keeps. Each line is saved
 * on its own inside a retry loop, and a concurrency conflict reloads the affected entities so the
 * whole calculation runs again from fresh data. ValidarExistenciaYSepararV2 drives the V2 routine
 * over the lines that still need reserving and then saves once more.
 */
using ERP.Constants;
using ERP.DAL.Repositories;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.WMS
{
    public class InventoryTransferPicking : CommonPicking
    {
        #region ATRIBUTOS
        /// <summary>
        /// Document whose lines are reserved; its Documento supplies the warehouse, and its company
        /// settings decide whether availability is judged in boxes.
        /// </summary>
        private InventoryNoteDocument InventNoteDoc  { get; set; }

        #endregion

        #region CONTRUCTORES
        /// <summary>
        /// The base receives the document's entity, the stock cutoff date and the user; the note
        /// itself is kept for its settings and for quantity changes.
        /// </summary>
        public InventoryTransferPicking(UnitOfWorkEF UoW, InventoryNoteDocument inventNoteDoc, DateTime dateUntilStock, string usuario)
           : base(UoW, dateUntilStock, inventNoteDoc.Documento, usuario)
        {
            this.InventNoteDoc = inventNoteDoc;
        }
        #endregion


        #region METODOS

        /// <summary>
        /// Returns true when the line's quantity had to be cut to what is available, a cut to zero
        /// included, and false when the whole quantity was reserved.
        /// </summary>
        public bool ValidExistenciaYSepararPedidoABodegaV2(itart it, int factorSumResta = 1)
        {
            var tipDoc = InventNoteDoc.TipDoc;
            decimal? difCantidad = null;
            // With no inventory settings, quantities are compared in units rather than boxes.
            var seprarEvaluarExistPorCaja = InventNoteDoc.InventoryCompanySett?.SeparaEvaluExistPorCaja.Value ?? false;
            var guardado = false;

            // Repeats until SaveChanges succeeds; every pass recomputes availability from current
            // data, which is why difCantidad is reset at the top.
            while (!guardado)
            {
                difCantidad = null;
                decimal cantbodegaD = 0;

                var bodegaID = InventNoteDoc.Documento.bodegaID;
                var articuloID = it.articuloID;
                var art = it.articulo;
                var cantbodega = InventoryUtility.GetSaldoCant(DC, articuloID, bodegaID, DateUntilStock, null, false);
                // One reservation row per article and warehouse; more than one would make
                // SingleOrDefault throw.
                var separadoEnLinea = DC.separado.SingleOrDefault(ct => ct.articuloID == articuloID && ct.bodegaID == bodegaID);
                //INICIO VALIDACION SEPARADO

                if (separadoEnLinea != null)
                {
                    // Reload replaces the tracked values with the database row, so reservations
                    // saved by other writers since the row was first loaded are counted.
                    DC.Entry(separadoEnLinea).Reload();
                    if (it.estadoproceso == TipoLineaEvento.ModificadasPorCentral)
                    {
                        // A centrally modified line was already reserved with its original
                        // quantity, so that amount is taken out before the new quantity is added
                        // back; reserved 50 including this line's original 10 becomes 40.
                        separadoEnLinea.cantidad = separadoEnLinea.cantidad - (it.cantidadoriginal ?? 0);
                    }
                    if (cantbodega > 0)
                    {
                        // Available is stock minus reserved, floored at zero: stock 30 with 40
                        // reserved gives 0, not -10; zero or negative stock leaves available at 0.
                        cantbodegaD = cantbodega - separadoEnLinea.cantidad;

                        cantbodegaD = cantbodegaD > 0 ? cantbodegaD : 0;

                    }
                }
                else
                {
                    // A new reservation row is tracked as Added and inserted by the SaveChanges
                    // below; all current stock counts as available.
                    separadoEnLinea = new separado { articuloID = articuloID, bodegaID = bodegaID };
                    DC.separado.Add(separadoEnLinea);
                    if (cantbodega > 0)
                    {
                        cantbodegaD = cantbodega;
                    }
                }
                //fin de calculo

                var cantOriginal = it.cantidad.GetValueOrDefault();
                // Requested and available quantities both go through the article's packaging
                // conversion so they can be compared in boxes.
                decimal cantEmbalaje = art.GetCantEmbalaje(cantOriginal);
                decimal cantBodega = art.GetCantEmbalaje(cantbodegaD);
                decimal factorEmbalaje = art.GetFactorEmbalaje();


                // Si se evalua la existencia por caja y lo pedido en cajas supera lo disponible en cajas:
                // en las bases de datos listadas se separan solo cajas completas, en las demas no se separa cantidad
                if (seprarEvaluarExistPorCaja
                    && factorEmbalaje != 0
                    && cantEmbalaje > cantBodega)
                {
                    // cantidadsugerida keeps the first presentation quantity asked for; later
                    // passes do not overwrite it once set.
                    if (it.cantidadsugerida == null) it.cantidadsugerida = it.cantidadpres;

                    // The database name of the current connection selects the rule: for the listed
                    // names only whole boxes are reserved, elsewhere nothing is.
                    if (new string[] { "brirotix", "pocketx", "pruebaM", "pruebatorvomex" }.Contains(DC.Database.GetDbConnection().Database))
                    {
                        // Orders of at least 10 boxes get nothing when fewer than 2 boxes are
                        // available.
                        if (cantEmbalaje >= 10 && cantBodega < 2)
                        {
                            difCantidad = 0;
                        }
                        else if (cantEmbalaje >= 1)
                        {
                            // Whole available boxes times the factor: with 5 boxes requested, 2.5
                            // available and a factor of 12, difCantidad is 2 × 12 = 24.
                            difCantidad = Math.Floor(cantBodega) * factorEmbalaje;
                        }
                        else
                        {
                            // An order under one box takes all available units.
                            difCantidad = cantbodegaD;
                        }
                    }
                    else
                    {
                        difCantidad = 0;
                    }

                }
                //Si el documento no separa por caja y la cantidad solicitada es mayor a la existente en la bodega y separado se marca la diferencia como faltante
                else if (it.cantidad > cantbodegaD)
                {
                    if (it.cantidadsugerida == null) it.cantidadsugerida = it.cantidadpres;

                    // Unit comparison: requesting 8 with 5 available reserves 5 and flags the
                    // line.
                    difCantidad = cantbodegaD;
                }


                //Separado se cala con la diferencia en caso de existir. En caso de ser separado vacio se toma la cantidad
                separadoEnLinea.cantidad = separadoEnLinea.cantidad + (difCantidad ?? it.cantidad ?? 0);

                //Ajuste en la cantidad del documento en caso de existir diferencia
                if (difCantidad != null)
                {
                    // The cut quantity is in base units and is divided by the presentation factor,
                    // so 24 units with factorpres 12 sets the presentation quantity to 2 through
                    // SetCantidadPres.
                    decimal cantidadActual = difCantidad.Value * 1 / (decimal)it.factorpres;
                    this.InventNoteDoc.SetCantidadPres(cantidadActual, it);
                }

                // By now the reservation has grown by difCantidad when cut, or else by the full
                // requested quantity; marking the line reserved keeps ValidarExistenciaYSepararV2
                // from picking it again unless central changes it.
                it.separado = true;
                //FIN VALIDACION SEPARADO


                try
                {
                    // Saves the reservation, the line and the document together for this one line.
                    DC.SaveChanges();
                    guardado = true;
                }

                catch (DbUpdateConcurrencyException ex)
                {
                    // Entries in conflict are reloaded from the database so the next pass works on
                    // current values.
                    foreach (var entry in ex.Entries)
                    {
                        entry.Reload();
                    }
                    // A reservation row added in this pass is detached, so the next pass either
                    // finds a row another writer inserted or adds a fresh one instead of inserting
                    // twice.
                    if (DC.Entry(separadoEnLinea).State == EntityState.Added)
                    {
                        DC.Entry(separadoEnLinea).State = EntityState.Detached;
                    }
                    // Pending changes to this reservation, this line and this document that were
                    // not in the conflict are reloaded too, discarding this pass's increment so
                    // the retry applies it once rather than on top of itself.
                    foreach (var entry in DC.ChangeTracker.Entries<separado>().Where(t => t.State == EntityState.Modified).ToList())
                    {
                        if (!ex.Entries.Contains(entry) && entry.Entity == separadoEnLinea)
                        {
                            entry.Reload();
                        }
                    }
                    foreach (var entry in DC.ChangeTracker.Entries<itart>().Where(t => t.State == EntityState.Modified).ToList())
                    {
                        if (!ex.Entries.Contains(entry) && entry.Entity == it)
                        {
                            entry.Reload();
                        }
                    }

                    foreach (var entry in DC.ChangeTracker.Entries<documento>().Where(t => t.State == EntityState.Modified).ToList())
                    {
                        if (!ex.Entries.Contains(entry) && entry.Entity == this.InventNoteDoc.Documento)
                        {
                            entry.Reload();
                        }
                    }
                }
                catch (Exception ex)
                {

                    // Any other failure ends the loop and reaches the caller.
                    throw ex;
                }


            }

            return difCantidad != null;
        }
        /// <summary>
        /// Same reservation and retry flow as ValidExistenciaYSepararPedidoABodegaV2, but the
        /// existing reservation row is not reloaded and no centrally modified quantity is taken
        /// out, so the row is used as currently tracked.
        /// </summary>
        public bool ValidExistYSeparTraslaPed(itart it, int factorSumResta = 1)
        {
            var tipDoc = InventNoteDoc.TipDoc;
            decimal? difCantidad = null;
            var seprarEvaluarExistPorCaja = InventNoteDoc.InventoryCompanySett?.SeparaEvaluExistPorCaja.Value ?? false;
            var guardado = false;


            while (!guardado)
            {
                difCantidad = null;
                decimal cantbodegaD = 0;

                var bodegaID = InventNoteDoc.Documento.bodegaID;
                var cantbodega = InventoryUtility.GetSaldoCant(DC, it.articuloID, bodegaID, DateUntilStock, null, false);
                // An existing row keeps its tracked values here until a conflict reloads it in the
                // catch below.
                var separadoEnLinea = DC.separado.SingleOrDefault(ct => ct.articuloID == it.articuloID && ct.bodegaID == bodegaID);
                //INICIO VALIDACION SEPARADO

                if (separadoEnLinea != null)
                {
                    if (cantbodega > 0)
                    {
                        // Same floor at zero as in the V2 routine: stock 30 with 40 reserved
                        // leaves 0 available.
                        cantbodegaD = cantbodega - separadoEnLinea.cantidad;

                        cantbodegaD = cantbodegaD > 0 ? cantbodegaD : 0;

                    }
                }
                else
                {
                    separadoEnLinea = new separado { articuloID = it.articuloID, bodegaID = bodegaID };
                    DC.separado.Add(separadoEnLinea);
                    if (cantbodega > 0)
                    {
                        cantbodegaD = cantbodega;
                    }
                }
                //fin de calculo

                decimal cantEmbalaje = it.articulo.GetCantEmbalaje(it.cantidad ?? 0);
                // Available stock goes through the same packaging conversion as the requested
                // quantity so both are in boxes.
                decimal cantBodega = it.articulo.GetCantEmbalaje(cantbodegaD);
                decimal factorEmbalaje = it.articulo.GetFactorEmbalaje();



                // Si se evalua la existencia por caja y lo pedido en cajas supera lo disponible en cajas:
                // en las bases de datos listadas se separan solo cajas completas, en las demas no se separa cantidad
                if (seprarEvaluarExistPorCaja
                    && factorEmbalaje != 0
                    && cantEmbalaje > cantBodega)
                {
                    if (it.cantidadsugerida == null) it.cantidadsugerida = it.cantidadpres;

                    // Same rule by database name: whole boxes only for the listed names, nothing
                    // elsewhere.
                    if (new string[] { "brirotix", "pocketx", "pruebaM", "pruebatorvomex" }.Contains(DC.Database.GetDbConnection().Database))
                    {
                        if (cantEmbalaje >= 10 && cantBodega < 2)
                        {
                            difCantidad = 0;
                        }

                        else if (cantEmbalaje >= 1)
                        {
                            difCantidad = Math.Floor(cantBodega) * factorEmbalaje;
                        }
                        else
                        {
                            difCantidad = cantbodegaD;
                        }
                    }
                    else
                    {
                        difCantidad = 0;
                    }

                }
                //Si el documento no separa por caja y la cantidad solicitada es mayor a la existente en la bodega y separado se marca la diferencia como faltante
                else if (it.cantidad > cantbodegaD)
                {
                    if (it.cantidadsugerida == null) it.cantidadsugerida = it.cantidadpres;

                    // Unit shortage: the available quantity replaces the request and the line is
                    // flagged.
                    difCantidad = cantbodegaD;
                }


                //Separado se cala con la diferencia en caso de existir. En caso de ser separado vacio se toma la cantidad
                separadoEnLinea.cantidad = separadoEnLinea.cantidad + (difCantidad ?? it.cantidad ?? 0);


                //Ajuste en la cantidad del documento en caso de existir diferencia
                if (difCantidad != null)
                {
                    // Converted back to presentation units exactly as in the V2 routine.
                    decimal cantidadActual = difCantidad.Value * 1 / (decimal)it.factorpres;
                    InventNoteDoc.SetCantidadPres(cantidadActual, it);
                }

                it.separado = true;
                //FIN VALIDACION SEPARADO


                try
                {
                    // Saved per line; a concurrency conflict sends control to the reload steps and
                    // another pass.
                    DC.SaveChanges();
                    guardado = true;
                }

                catch (DbUpdateConcurrencyException ex)
                {
                    foreach (var entry in ex.Entries)
                    {
                        entry.Reload();
                    }
                    // Detaching a row added in this pass keeps the retry from inserting a second
                    // row for the same article and warehouse.
                    if (DC.Entry(separadoEnLinea).State == EntityState.Added)
                    {
                        DC.Entry(separadoEnLinea).State = EntityState.Detached;
                    }
                    foreach (var entry in DC.ChangeTracker.Entries<separado>().Where(t => t.State == EntityState.Modified).ToList())
                    {
                        if (!ex.Entries.Contains(entry) && entry.Entity == separadoEnLinea)
                        {
                            entry.Reload();
                        }
                    }
                    foreach (var entry in DC.ChangeTracker.Entries<itart>().Where(t => t.State == EntityState.Modified).ToList())
                    {
                        if (!ex.Entries.Contains(entry) && entry.Entity == it)
                        {
                            entry.Reload();
                        }
                    }

                    foreach (var entry in DC.ChangeTracker.Entries<documento>().Where(t => t.State == EntityState.Modified).ToList())
                    {
                        if (!ex.Entries.Contains(entry) && entry.Entity == this.InventNoteDoc.Documento)
                        {
                            entry.Reload();
                        }
                    }

                }
                catch (Exception ex)
                {

                    throw ex;
                }


            }

            return difCantidad != null;
        }

        /// <summary>
        /// Runs the V2 reservation for each line not yet reserved, plus lines added or modified by
        /// central even when already reserved, then saves.
        /// </summary>
        public void ValidarExistenciaYSepararV2()
        {
            var docNota = this.InventNoteDoc.Documento;
            // The filter runs lazily during the loop over the document's lines; centrally modified
            // lines are reprocessed and have their original quantity taken out of the reservation
            // inside the V2 routine.
            var itarts = docNota.itarts.Where((itm) => !itm.separado.GetValueOrDefault(false) || itm.estadoproceso == TipoLineaEvento.AdicionadasEnCentral || itm.estadoproceso == TipoLineaEvento.ModificadasPorCentral).AsEnumerable();
            // Each call saves its own line and retries on conflict before the next line starts.
            foreach (var itmDoc in itarts)
            {
                //Llama funcion para validar y separar existencias en documento
                ValidExistenciaYSepararPedidoABodegaV2(itmDoc);
            }

            try
            {
                // Final save persists any changes still pending in the context; when no line
                // matched the filter it is the only save.
                DC.SaveChanges();
            }
            catch (Exception ex)
            {
                throw ex;
            }



        }
        #endregion
    }
}
