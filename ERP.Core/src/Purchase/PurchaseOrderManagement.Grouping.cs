/*
 * Merges a set of purchase orders into the first order in the id list, once a query has confirmed
 * that all of them share one document type, supplier and status. Each line of every other order is
 * folded into the target: it either adds its quantity to a target line with the same article and
 * other-costs flag or is cloned as a new line. Each line's links to itped rows are moved onto the
 * target line, and each source order is then voided. The target's lines are then renumbered,
 * other-costs lines are tied to their parent line and totals are recalculated. Finally the target
 * is saved with a purchase-order process inside one database transaction.
 */
using ERP.Entities;
using System.Linq.Expressions;
using System;
using System.Threading.Tasks;
using ERP.Core.DatosExtra;
using System.Collections.Generic;
using ERP.Constants;
using ERP.Core.Purchase;
using ERP.Core.Exceptions;
using Microsoft.EntityFrameworkCore.Storage;
using System.Security.Cryptography;
using Fennetix.Common.Data.Core;
using System.Linq;
using System.Web;
using ERP.Core.Helpers;
using Fennetix.Common.Serialization;
using ERP.Entities.Results.Purchase;
using ERP.Entities.Results.Sales;
using Microsoft.EntityFrameworkCore;
using System.Data;
using ERP.Core.DocumentProcessor;

namespace ERP.Core.Purchase
{

    public partial class PurchaseOrderManagement
    {
        /// <summary>
        /// The list must not be empty, because its first id becomes the receiving order.
        /// notifyProgress is optional and is called only at the start and after the commit.
        /// </summary>
        public async Task AgruparOrdenCompraAsync(List<int> ordenCompraParaAgrupamientoIds, CreateDocSaveManager createDocSaveManager, Action<string> notifyProgress = null)
        {
            //las ordenes que se agrupan deben estar en el mismo estado, tipo y tercero

            var notAnulledOrderList = DC.documento.Where(d => ordenCompraParaAgrupamientoIds.Contains(d.id))
                .GroupBy(d => new { d.tipo, d.terceroID1, d.estado })
                .Select(d => new { d.Key.tipo, d.Key.terceroID1, d.Key.estado })
                .ToList();

            // The query returns one row per distinct combination of type, supplier and status, so
            // more than one row means the selection mixes them. This check runs outside the try
            // block, so the ValidationException reaches the caller unwrapped.
            if (notAnulledOrderList.Count > 1)
                throw new ValidationException("No es posible agrupar los documentos seleccionados, porque deben ser del mismo tipo de documento, proveedor y estado", null);

            // If the list is empty, First throws InvalidOperationException before any data is
            // loaded.
            int ordenCompraAgrupadoraID = ordenCompraParaAgrupamientoIds.First();

            documento ordenCompraAgrupadora = await UoW.DocumentoRepo.GetWithDetailsAsync(ordenCompraAgrupadoraID, true, true, true, true);
            notifyProgress?.Invoke($"Realizando agrupamiento {ordenCompraAgrupadora.tipo}-{ordenCompraAgrupadora.numero}");
            using DocCompra ocManager = DocCompraFactory.Create(ordenCompraAgrupadora, UoW, DelegateCreateUoW);

            string notasAgrupamiento = string.Empty;

            // The receiving order's own id is filtered out so its lines are not merged into
            // themselves.
            foreach (int ordenCompraId in ordenCompraParaAgrupamientoIds.Where(oc => oc != ordenCompraAgrupadoraID).ToList())
            {
                documento ordenCompraAnterior = await UoW.DocumentoRepo.GetWithDetailsAsync(ordenCompraId, true, true, true, true);

                if (string.IsNullOrEmpty(notasAgrupamiento))
                    notasAgrupamiento = $"{ordenCompraAnterior.tipo}{ordenCompraAnterior.numero}";
                else
                    notasAgrupamiento += $",{ordenCompraAnterior.tipo}{ordenCompraAnterior.numero}";

                // Source lines are processed in their orden sequence, so new lines are appended to
                // the target in that order.
                foreach (itart itCompra in ordenCompraAnterior.itarts.OrderBy(t => t.orden).ToList())
                {
                    // The links are read into a list before any change, so the loop below can
                    // remove them from the source line and the context without changing the
                    // collection being iterated.
                    var itordcomprarelaitpedidos = DC.itordcomprarelaitpedido.Where(t => t.itordcompraID == itCompra.id).ToList();

                    // Lines are matched on article and the other-costs flag, and the first matching
                    // line receives the quantity. For example, 5 units plus 3 units of the same article
                    // become one line of 8.
                    itart itOrdenCompraAnt = ocManager.Documento.itarts.FirstOrDefault(t => t.articuloID == itCompra.articuloID && t.otroscostos == itCompra.otroscostos);
                    if (itOrdenCompraAnt != null)
                    {
                        // The quantity is captured before SetCantidadPres changes it, so the
                        // status note can show the sum as, for example, "5+3".
                        var cantidadAnterior = itOrdenCompraAnt.cantidadpres;
                        ocManager.SetCantidadPres(itOrdenCompraAnt.cantidadpres + itCompra.cantidadpres, itOrdenCompraAnt, true);
                        // For other-costs lines the cost total is summed as well, while ordinary
                        // lines only add quantity.
                        if (itCompra.otroscostos == true)
                            ocManager.setVrCostoTotal(itCompra.vrcostototal + itOrdenCompraAnt.vrcostototal, itOrdenCompraAnt, true);
                        // Each link is recreated on the target line with the same itpedID, and the
                        // itped's ItPedRelaDocCedi record is pointed at the target line. The old
                        // link is then detached from the source line and removed from the context,
                        // so the save deletes it.
                        foreach (var relaPedido in itordcomprarelaitpedidos.ToList())
                        {
                            itOrdenCompraAnt.itordcomprarelaitpedidos_itordcompraID.Add(
                                new itordcomprarelaitpedido
                                {
                                    itpedID = relaPedido.itpedID,
                                }
                            );
                            var itPedRelaDocCedi = await UoW.ItPedRelaDocCediRepo.GetOrCreateItPedRelaDocCediAsync(relaPedido.itpedID);
                            itPedRelaDocCedi.itordcompra = itOrdenCompraAnt;

                            itCompra.itordcomprarelaitpedidos_itordcompraID.Remove(relaPedido);//desvincula la relación de la order de compra antigua
                            DC.itordcomprarelaitpedido.Remove(relaPedido);
                        }
                        // The line's current status is kept and the field is reset to 0. That kept
                        // status and a note describing the merge are then passed to
                        // ChangeStatusItart.
                        var estadoItCompra = (EstadoDocumento)itOrdenCompraAnt.estado;
                        itOrdenCompraAnt.estado = 0;
                        await WorkFlowHelper.ChangeStatusItart(DC, ordenCompraAgrupadora, itOrdenCompraAnt, estadoItCompra, DC.CurrentUser, $"Se agrupa con el item Id:{itCompra.id}, ArticuloID: {itCompra.articuloID}, Cantidad: {cantidadAnterior}+{itCompra.cantidadpres}, OrdenCompra: {ordenCompraAnterior.tipo}-{Convert.ToInt32(ordenCompraAnterior.numero)} ", DC.GetDateTimeWithElapsedTime(-1), true);

                    }
                    else
                    {
                        // The clone gets id 0 so it is added as a new row, and its orden is set
                        // past the current count. That value is temporary, because all lines are
                        // renumbered after the merge.
                        itart itnuevoart = itCompra.Clone();

                        itnuevoart.id = 0;
                        itnuevoart.orden = ocManager.Itarts.Count() + 1;
                        // The article and warehouse navigation properties are assigned from the
                        // source line explicitly after cloning.
                        itnuevoart.articulo = itCompra.articulo;
                        itnuevoart.bodega = itCompra.bodega;
                        ocManager.AdicionarItart(itnuevoart);
                        var estadoItCompra = (EstadoDocumento)itnuevoart.estado;
                        itnuevoart.estado = 0;
                        await WorkFlowHelper.ChangeStatusItart(DC, ordenCompraAgrupadora, itnuevoart, estadoItCompra, DC.CurrentUser, $"Item copiado desde la OrdenCompra: '{ordenCompraAnterior.id}-{ordenCompraAnterior.tipo}-{Convert.ToInt32(ordenCompraAnterior.numero)}' por agrupamiento", DC.GetDateTimeWithElapsedTime(-1), true);

                        foreach (var relaPedido in itordcomprarelaitpedidos)
                        {
                            itnuevoart.itordcomprarelaitpedidos_itordcompraID.Add(
                                new itordcomprarelaitpedido
                                {
                                    itpedID = relaPedido.itpedID,
                                }
                            );
                            var itPedRelaDocCedi = await UoW.ItPedRelaDocCediRepo.GetOrCreateItPedRelaDocCediAsync(relaPedido.itpedID);
                            itPedRelaDocCedi.itordcompra = itnuevoart;
                            itCompra.itordcomprarelaitpedidos_itordcompraID.Remove(relaPedido);//desvincula la relación de la order de compra antigua
                            DC.itordcomprarelaitpedido.Remove(relaPedido);
                        }
                    }
                }
                // The source order is flagged as voided and moved to Anulado. This change uses a
                // time offset of 500, while the line status changes above use -1.
                ordenCompraAnterior.anulado = true;
                WorkFlowHelper.ChangeStatusDocument(DC, ordenCompraAnterior, EstadoDocumento.Anulado, DC.CurrentUser, $"Se retiran los items de esta orden de compra para agruparlos en la orden de compra: {ordenCompraAgrupadora.tipo}-{ordenCompraAgrupadora.numero}", DC.GetDateTimeWithElapsedTime(500));
            }

            //ASIGNA EL ORDEN
            int ordItem = 0;
            // Lines are renumbered 1..n in collection order, which replaces the temporary values
            // given to cloned lines.
            foreach (itart it in ocManager.Documento.itarts)
            {
                ordItem += 1;
                it.orden = ordItem;
            }
            // This must run after renumbering, because ordenpadre stores the parent's new orden.
            // Each other-costs line needs exactly one ordinary line with the same article. If none
            // exists an ApplicationException is thrown, and if several exist SingleOrDefault
            // throws.
            foreach (itart itCompraOtrosCostos in ocManager.Documento.itarts.Where(t => t.otroscostos == true))
            {
                itart itCompra = ocManager.Itarts.SingleOrDefault(t => t.articuloID == itCompraOtrosCostos.articuloID && t.otroscostos == false);
                if (itCompra == null)
                    throw new ApplicationException($"Error realizando agrupamiento porque el item de otros costos no encontró un item padre correspondiente. ArticuloID: {itCompraOtrosCostos.articuloID}, Orden: {itCompraOtrosCostos.orden} ");
                itCompraOtrosCostos.ordenpadre = itCompra?.orden;
            }
            // Totals are recalculated after quantities and costs have been merged and before the
            // document is saved.
            ocManager.CalculoVertical(); //Realiza cálculos de cambios antes de guardar

            var procesos = new List<proceso>();
            ConfigurationOperationChangeStatusDocument config = new ConfigurationOperationChangeStatusDocument();
            // The process configuration carries a single new status, EnAutorizacionDeCompra, for
            // the NewStatusForItartsPedidoVentas list.
            config.NewStatusForItartsPedidoVentas.Add(new NewStatusForItart { NewStatus = EstadoDocumento.EnAutorizacionDeCompra });//CUANDO HAY UN AGRUPAMIENTO SIEMPRE SE AUTORIZAN 
            var procesoOrdenCompra = DocumentProcessUtil.CreateProcessBussines(new ConfiguracionProcesoOrdenCompra { ConfigOperationChangeStatusDocument = config }, DC.CurrentUser);
            procesos.Add(procesoOrdenCompra);

            // Turning this off makes the save keep the numbering and ordenpadre links assigned
            // above.
            ocManager.ReasignarOrdenIts = false; //Ya se reasignaron manualmente
            try
            {
                using IDbContextTransaction transaction = DC.Database.BeginTransaction();
                try
                {
                    // Initialization and save run inside the transaction, so a failure in either
                    // one leaves nothing committed.
                    await InitializePurchaseTransaction(ocManager.Documento);
                    IDocSaveManager docSaveManager = createDocSaveManager(UoW, ocManager.Documento);
                    await ocManager.SaveDocumentAsync(docSaveManager, procesos, saveDocumentAsyncActions: null, false, TipoConsecNuevoDoc.AnulaConsecAnterior);

                    // Commit happens only after SaveDocumentAsync returns. On an exception the
                    // using block disposes the uncommitted transaction, and EF Core rolls it back.
                    transaction.Commit();
                    notifyProgress?.Invoke($"Finalizando agrupamiento {ocManager.Documento.tipo}-{ocManager.Documento.numero}");
                }
                catch
                {
                    throw;
                }

            }
            catch (Exception ex)
            {
                // Any failure during the save is rethrown wrapped in an ApplicationException, with
                // the original exception as the inner one.
                throw new ApplicationException("Error agrupando las ordenes de compra", ex);
            }

        }


        public async Task<List<documento>> GetRelatedDocsByParentDocumentIdAsync(int parentDocId)
        {
            return null;
        }
    }
}
