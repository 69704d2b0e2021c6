/*
 * Withdraws purchase-order items and re-activates the sales-order items linked to them. It first
 * checks the selection, then marks zero-quantity items of the original order as withdrawn. Items
 * with nothing to withdraw are dropped from the working purchase document, and their parent item's
 * freight is recalculated. Finally it saves that document inside a database transaction, together
 * with a process that sets the selected sales-order items to Active. The original order's itarts
 * list and the working document built from it are shared by all steps, so every removal happens
 * before the save.
 */
using AutoMapper;
using ERP.Constants;
using ERP.Core.DatosExtra;
using ERP.Entities;
using ERP.Entities.Results.Article;
using Microsoft.EntityFrameworkCore;
using OrganismResult = ERP.Core.Purchase;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.DocumentProcessor;
using ERP.Core.Exceptions;
using System;

namespace ERP.Core.Purchase
{
    public partial class PurchaseOrderManagement 
    {
        /// <summary>
        /// Each entry pairs a purchase item id with its quantity to withdraw and its sales-order
        /// relations, which carry a Seleccionado flag. createDocSaveManager is invoked once, with
        /// the unit of work and the working document, to build the save manager. notifyProgress may
        /// be null.
        /// </summary>
        public async Task AddOrRemovePurchaseOrderRelationsForPedidoVentaBasedOnItartsStatus(List<ItartCompraCantRetira> itartscompraCantRetiras, documento ordenCompraOriginal, CreateDocSaveManager createDocSaveManager, Action<string> notifyProgress)
        {
            // At least one entry needs a positive quantity. For example, quantities [0, 0] fail
            // here, while [2, 0] pass and the zero entry is handled further down.
            if (!itartscompraCantRetiras.Any(t => t.Cantidadretira > 0))
                throw new Core.Exceptions.ValidationException("No hay una selección válida de artículos para retirar");

            //Validamos que ningun pedido cambió de estado. Puede darse este caso si uno de los pedidos de alguno de los items ya recibió una recepción de compra parcial
            if (
                itartscompraCantRetiras.SelectMany(itOrdCompraRetira => itOrdCompraRetira.ItartPedidoRelasARetirar.Where(t => t.Seleccionado), (itOrdCompraRetira, itpedRes) => new { itOrdCompraRetira, itpedRes })
                .Where(a => a.itpedRes.Estado != a.itOrdCompraRetira.Estado).Select(a => new { a.itOrdCompraRetira, a.itpedRes }).Any()
            )
                throw new Core.Exceptions.ValidationException("Hay pedidos que se están retirando cuyo estado no pertenece al estado actual del item de compra actual. Es posible que alguno de los pedidos a retirar ya tenga una recepción de compra parcial.");

            //objeto DOC compra con el que se trabaja durante este proceso
            var docCompra = DocCompraFactory.Create(ordenCompraOriginal, UoW, DelegateCreateUoW);

            //Retiro los itarts de la orden de compra original con cantidad igual a 0.
            var itemsParentToRetirar = ordenCompraOriginal.itarts.Where(t => (t.cantidad == 0) && (t.otroscostos != true)).ToList();
            // Stays empty unless some entry has a withdraw quantity of zero.
            List<itart> itemsParentToActivar = new List<itart>();
            // With quantities [2, 0], only the second entry's id lands here, so only the matching
            // item of the original order is collected below.
            var itartsCompraCantRetiraCeroIds = itartscompraCantRetiras.Where(t => t.Cantidadretira == 0).Select(t => t.Id).ToList();
            if (itartsCompraCantRetiraCeroIds.Any())
                itemsParentToActivar = ordenCompraOriginal.itarts.Where(itOrdenCompraOriginal => itartsCompraCantRetiraCeroIds.Contains(itOrdenCompraOriginal.id)).ToList();

            if (itemsParentToRetirar.Any())
            {
                // Items can be removed from ordenCompraOriginal.itarts inside this loop because
                // the loop walks a separate list built with ToList.
                foreach (var itOrdenCompraOriginalToRetirar in itemsParentToRetirar)
                {
                    string observacionesModificacionEstado = string.Empty;
                    observacionesModificacionEstado = $"Item: {itOrdenCompraOriginalToRetirar.orden}, articuloID: {itOrdenCompraOriginalToRetirar.articuloID}, retirado para dejar activos los pedidos relacionados";
                    // The previous status is captured before it is overwritten, so
                    // ChangeStatusItart receives the old status as an argument and sees the new
                    // one on the item.
                    var estadoActualItart = (EstadoDocumento)itOrdenCompraOriginalToRetirar.estado;
                    itOrdenCompraOriginalToRetirar.estado = (short)EstadoDocumento.Retirado;

                    await WorkFlowHelper.ChangeStatusItart(
                        this.DC,
                        ordenCompraOriginal,
                        itOrdenCompraOriginalToRetirar,
                        estadoActualItart,
                        DC.CurrentUser,
                        observacionesModificacionEstado,
                        DC.GetDateTimeWithElapsedTime(-1),
                        true);
                    // Eliminar de la lista el ítem retirado
                    ordenCompraOriginal.itarts.Remove(itOrdenCompraOriginalToRetirar);
                }
            }

            //Se quitan del documento de compra los items con cantidad a retirar 0 y se recalculan los fletes de su item padre
            if (itemsParentToActivar.Any())
            {
                foreach (var ii in itemsParentToActivar)
                {
                    // Drops the item from the working purchase document. Its parent is then looked
                    // up in the original order by an equal orden value.
                    docCompra.RemoveItart(ii, false, true);
                    itart itemParentItCompraOriginal = null;
                    try
                    {
                        //Si hay itarts con el mismo orden, puede ocurrir la excepción "Sequence contains more than one matching element"
                        itemParentItCompraOriginal = ordenCompraOriginal.itarts.SingleOrDefault(t => t.orden == ii.orden);
                        // When no item shares the orden value, freight is left unchanged.
                        if (itemParentItCompraOriginal != null)
                            await CalculateFreight(docCompra, itemParentItCompraOriginal);
                    }
                    catch (Exception)
                    {
                        // Any exception from the lookup or from CalculateFreight surfaces with
                        // this message.
                        throw new Exception("Error al intentar obtener el item padre del flete. Esto puede deberse a que el campo itart.orden está repetido en los items del documento");
                    }

                }
            }

            // Gathers the ids of every selected relation across all entries, including entries
            // whose withdraw quantity is zero.
            var itartPedRelASeCambiaStatus = itartscompraCantRetiras.SelectMany(t => t.ItartPedidoRelasARetirar.Where(t => t.Seleccionado)).Select(t => t.Id).ToList();
            var listprocess = new List<proceso>();

            ConfigurationOperationChangeStatusDocument configuration = new ConfigurationOperationChangeStatusDocument();
            // A single rule sets every collected sales-order item to Activo. It reaches the save
            // through the process list passed to SaveDocumentAsync.
            configuration.NewStatusForItartsPedidoVentas.Add(new NewStatusForItart { NewStatus = EstadoDocumento.Activo, ItartsIDToApplyNewStatus = itartPedRelASeCambiaStatus });
            var procesoUpdateItartPedVtas = DocumentProcessUtil.CreateProcessBussines(new ConfiguracionProcesoOrdenCompra() { ConfigOperationChangeStatusDocument = configuration }, DC.CurrentUser);
            listprocess.Add(procesoUpdateItartPedVtas);

            try
            {
                // If anything throws before Commit, disposing the uncommitted transaction rolls
                // back the work done inside it.
                using (var transact = DC.Database.BeginTransaction())
                {
                    // Initialization runs inside the transaction, before the save manager is built
                    // from the working document.
                    await InitializePurchaseTransaction(ordenCompraOriginal);
                    var createDocSaveManagerBusiness = createDocSaveManager(this.UoW, docCompra.Documento);
                    await docCompra.SaveDocumentAsync(createDocSaveManagerBusiness, listprocess);
                    transact.Commit();
                }
                // Progress is reported only after a successful commit.
                notifyProgress?.Invoke($"Finalizando movimiento hacia {docCompra.Documento.tipo}-{docCompra.Documento.numero}");
            }
            catch (Exception exinit)
            {
                // Every failure in the save block is rethrown under one message, with the original
                // exception kept as the inner exception.
                throw new System.ApplicationException(
                    "Error creando nueva orden de compra",
                    exinit);
            }
        }
    }
}
