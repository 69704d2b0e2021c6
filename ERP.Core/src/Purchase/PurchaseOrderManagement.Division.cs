/*
 * Moves selected articles from an existing purchase order to a new order for another supplier. It
 * checks that the new supplier has a nonzero cost for every selected article, clones the original
 * order and keeps only the cloned items whose article was selected. Each kept item gets the
 * supplier's cost and the quantity being moved, is linked to the sales order lines chosen for it,
 * and gets a status log. Items left at zero quantity on the original order are then removed. The
 * new order is saved together with a business process inside one database transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.DAL.Core;
using Fennetix.Common.Data.Core;
using ERP.DAL;
using System.Data;
using ERP.Entities;
using ERP.Constants.PurchaseManagement;
using ERP.Constants;
using ERP.Entities.Results;
using ERP.Core.Documents;
using ERP.Core.Documents.Clone;
using ERP.Core.DocumentProcessor;
using ERP.Core.DatosExtra;

namespace ERP.Core.Purchase
{
    public partial class PurchaseOrderManagement
    {
        public async Task DivideOrderPurchaseAsync(List<ItartCompraCantRetira> itartscompraIDCantRetira, tercero nuevoProveedor, documento ordenCompraOriginal, EstadoDocumento nuevoestadodoc, CreateDocSaveManager createDocSaveManager, Action<string> notifyProgress = null)
        {
            //validaciones pre
            if (!itartscompraIDCantRetira.Any())
            {
                throw new Exceptions.ValidationException("No hay una selección válida de artículos para mover");
            }
            if (nuevoProveedor == null)
            {
                throw new Exceptions.ValidationException("No ha especificado un proveedor válido para la nueva orden de compra");
            }

            //validamos que articulos no se les pueda determinar el costo por el proveedor
            var pcsu = new PurchaseOrderSupplierUtility(this.UoW, this.DelegateCreateUoW);
            var listidarticulos = itartscompraIDCantRetira.Select(a => a.ArticuloID).ToList();
            var preciocostoandartrans = await pcsu.GetBestProductCostAmongMultipleSupplierAsync(listidarticulos, nuevoProveedor.id, true);
            var listErrorNotCost = new List<string>();
            foreach (var it in itartscompraIDCantRetira)
            {
                // An article fails if the cost lookup has no row for it, or if it has a row whose
                // vrcosto is 0. Every article that fails is collected, so the user sees all of
                // them at once.
                if (!preciocostoandartrans.Any(t => t.articuloID == it.ArticuloID) ||
                    preciocostoandartrans.Any(t => t.articuloID == it.ArticuloID && t.vrcosto == 0))
                {
                    listErrorNotCost.Add($"El proveedor: {nuevoProveedor.nombrecompleto}, no tiene base de costos para el articulo: {it.ArticuloID} - {it.Nomarticulo} ");
                }
            }
            if (listErrorNotCost.Any())
            {
                string doc = string.Empty;
                foreach (var t in listErrorNotCost)
                {
                    // Each message is placed after a line break, so the joined text also begins
                    // with "\r\n".
                    doc = doc + "\r\n" + t;
                }
                throw new Exceptions.ValidationException(doc);
            }


            //Clonamos la orden de compra
            var docBuilder = DocumentCloneHelper.GetClonedDocument(ordenCompraOriginal, this.UoW, true, true, true, false, false, true, false, true);
            var listidart = new List<Tuple<itart, decimal>>();
            var listidnews = new List<itfpago>();
            //Clonamos itfpagos 
            var listitfpagos = docBuilder.ItfpagosClonados.OrderBy(t => t.orden).ToList();
            foreach (var t in listitfpagos)
            {
                listidnews.Add(t);
            }
            //reganamos el documento clonado al DC
            var documentoClonado = docBuilder.DocClonado;
            // The clone is added to the context here, so it is tracked before its type, supplier
            // and items are changed below.
            this.DC.documento.Add(documentoClonado);

            //Validamos que el tipo de documento de la orden original sea orden de compra o el tipo de documento de orden está parametrizado para aprovisionar pedido venta.
            var tipodoc = ordenCompraOriginal.tipodoc;
            // The type is replaced only when the order is being approved and the original is not
            // of the purchase order class. The parameter's .Value throws when it is not set, and
            // Single throws unless exactly one tipodoc has that code.
            if (nuevoestadodoc == EstadoDocumento.Aprobado && ordenCompraOriginal.tipodoc.clasedoc != ClasesComprobante.OrdenDeCompra.Codigo)
            {
                var tipodocOrdenCompraID = this.ParametrosCompra.TipodocOrdenCompraAprovisionaPedidoVenta.Value;
                tipodoc = this.DC.tipodoc.Single(t => t.codigo == tipodocOrdenCompraID);
            }

            //Datos basicos del doc
            documentoClonado.tipodoc = tipodoc;
            documentoClonado.tercero = nuevoProveedor;
            if (documentoClonado.tipodoc.consecman)
            {
                // The new order is numbered when it is saved, so a document type with manual
                // numbering is rejected before anything is changed.
                throw new ApplicationException($"El consecutivo del tipo de documento '{documentoClonado.tipodoc.codigo}' no puede ser manual. Debe establecer el consecutivo automatico en el catalogo de tipos de documento.");
            }
            var docCompra = DocCompraFactory.Create(documentoClonado, this.UoW, this.DelegateCreateUoW);
            docCompra.ReasignarOrdenIts = false;

            docCompra.Documento.fecha = DC.GetDateTime();
            docCompra.Documento.numexterno = ordenCompraOriginal.numexterno;

            // The document's status change is stamped at an elapsed time of -1, the same as the
            // original items' changes below, while the cloned items use +500.
            WorkFlowHelper.ChangeStatusDocument(this.DC, docCompra.Documento, nuevoestadodoc, DC.CurrentUser, null, DC.GetDateTimeWithElapsedTime(-1));
            notifyProgress?.Invoke($"Dividiendo la orden de compra {ordenCompraOriginal.tipo}-{ordenCompraOriginal.numero}..");

            //Actualizamos docrela1, docrela2
            documentoClonado.docrela1ID = documentoClonado.originalID;

            //Actualizamos las cantidades
            foreach (var itCompNuevo in docBuilder.ItartsClonados.OrderBy(t=>t.orden).ToList())
            {
                //eliminamos el id de todos los itarts, para que sean nuevos
                itCompNuevo.documentID = 0;
                //Buscamos si el item seleccionado tiene pedidoventa a retirar
                var itdesdeseleccionado= itartscompraIDCantRetira.SingleOrDefault(a => a.ArticuloID == itCompNuevo.articuloID);

                if (itdesdeseleccionado!=null)
                {
                    foreach (var pedidoventaretira in itdesdeseleccionado.ItartPedidoRelasARetirar)
                    {
                        if (!pedidoventaretira.Seleccionado) continue;
                        //creamos la relacion de pedido venta.
                        var itpedrelaRetiraPedidoV = new itordcomprarelaitpedido();
                        itpedrelaRetiraPedidoV.itpedID = pedidoventaretira.Id;
                        itCompNuevo.itordcomprarelaitpedidos_itordcompraID.Add(itpedrelaRetiraPedidoV);
                        // The link between the sales order line and its distribution record is
                        // fetched or created, then pointed at the new cloned item.
                        var itpedrelaDocCedi = await this.UoW.ItPedRelaDocCediRepo.GetOrCreateItPedRelaDocCediAsync(pedidoventaretira.Id);
                        itpedrelaDocCedi.itordcompra = itCompNuevo;
                    }
                    //Agregamos al listado de items afectados
                    listidart.Add(new Tuple<itart, decimal>(itCompNuevo, itdesdeseleccionado.Cantidadretira));
                }
                
            }

            foreach (var itf in listitfpagos)
            {
                // Each cloned payment line takes its fpago from the original line whose id equals
                // its originalID. Single throws if there is no such line.
                itf.fpago = ordenCompraOriginal.itfpagos.Single(t => t.id == itf.originalID).fpago;
                docCompra.AddItfpago(itf);
            }



            //realizamos recalculo de costos y aprovisionamiento de items clonados
            foreach (var itClonadoOrdenCompraTuple in listidart)
            {
                var itartordenCompraOriginal = ordenCompraOriginal.itarts.Single(t => t.id == itClonadoOrdenCompraTuple.Item1.originalID);

                if (this.TypeOperation != null)
                {
                    // Only when TypeOperation is set is the original item's status captured, reset
                    // to 0 and then applied again through ChangeStatusItart, with a log naming the
                    // operation.
                    var estadoordençcompraaprobada = (EstadoDocumento)itartordenCompraOriginal.estado;
                    itartordenCompraOriginal.estado = 0;
                    // The quantity as loaded is read from the change tracker. This lets the log
                    // show whether cantidadpres was changed in memory, for example "Cantidad
                    // nueva: 1,500, Cantidad Original: 2,000".
                    var cantidadOrigi = Convert.ToDecimal(this.DC.Entry(itartordenCompraOriginal).OriginalValues["cantidadpres"]);
                    //Hacemos log cambio de estado del item
                    string logOper = $"Item: {itartordenCompraOriginal.orden}, articuloID:'{itartordenCompraOriginal.articuloID}', alterado por Acción: {this.TypeOperation}";
                    if (cantidadOrigi != itartordenCompraOriginal.cantidadpres)
                    {
                        logOper += $", Cantidad nueva: {itartordenCompraOriginal.cantidadpres.ToString("#,0.####")}, Cantidad Original: {cantidadOrigi.ToString("#,0.####")} ";
                    }
                    await WorkFlowHelper.ChangeStatusItart(this.DC, ordenCompraOriginal, itartordenCompraOriginal, estadoordençcompraaprobada, this.DC.CurrentUser, logOper, this.DC.GetDateTimeWithElapsedTime(-1), true);
                }

                // Despite its name, this variable holds the clone's bodegaID. The value is read
                // before the bodega entity is copied from the original item and written back
                // afterwards.
                var fpago = itClonadoOrdenCompraTuple.Item1.bodegaID;
                itClonadoOrdenCompraTuple.Item1.articulo = itartordenCompraOriginal.articulo;
                itClonadoOrdenCompraTuple.Item1.bodega = itartordenCompraOriginal.bodega;
                itClonadoOrdenCompraTuple.Item1.bodegaID = fpago;
                itClonadoOrdenCompraTuple.Item1.areadatos = itartordenCompraOriginal.areadatos;
                // First cannot fail here, because the validation above already rejected any
                // article with no cost row.
                var provArtResult = preciocostoandartrans.First(t => t.articuloID == itClonadoOrdenCompraTuple.Item1.articuloID);
                itClonadoOrdenCompraTuple.Item1.orden = 0;
                // Order numbers are not reassigned because ReasignarOrdenIts was set to false.
                docCompra.AdicionarItart(itClonadoOrdenCompraTuple.Item1,false);

                itClonadoOrdenCompraTuple.Item1.documento = docCompra.Documento;

                if (itClonadoOrdenCompraTuple.Item1.otroscostos ?? false)
                {
                    // For an "other costs" item, ordenpadre is the index of the last item in the
                    // new order. With three items it is 2.
                    itClonadoOrdenCompraTuple.Item1.ordenpadre = docCompra.Itarts.Count() - 1;
                }
                // The cost is set before the quantity. For example, a supplier cost of 10 and
                // Cantidadretira of 5 give the item the moved quantity at the new supplier's
                // price.
                docCompra.setVrCosto(provArtResult.vrcosto.Value, itClonadoOrdenCompraTuple.Item1, false);
                docCompra.SetCantidadPres(itClonadoOrdenCompraTuple.Item2, itClonadoOrdenCompraTuple.Item1, true);

                // itartrID keeps a link from the new item back to the original order item it was
                // copied from.
                itClonadoOrdenCompraTuple.Item1.itartrID = itClonadoOrdenCompraTuple.Item1.originalID;
                itClonadoOrdenCompraTuple.Item1.estado = 0;
                string logOperacion = $"Item copiado desde la orden de compra: ({ordenCompraOriginal.id}){ordenCompraOriginal.tipo}-{Convert.ToDecimal(ordenCompraOriginal.numero)}";
                if (this.TypeOperation != null)
                {
                    logOperacion += $", Acción: {ConstantsHelper.GetDescription(this.TypeOperation)}";
                }
                // The +500 elapsed time stamps the new item's status change after the original
                // item's change at -1, so its log entry sorts later.
                await WorkFlowHelper.ChangeStatusItart(this.DC, documentoClonado, itClonadoOrdenCompraTuple.Item1, nuevoestadodoc, this.DC.CurrentUser, logOperacion, this.DC.GetDateTimeWithElapsedTime(500), true);
            }

            //Hacemos recalculo vertical
            docCompra.CalculoVertical();
            // Items on the original order whose cantidad is 0 are removed from both the order's
            // collection and the repository. They are deleted when the context is saved.
            if (ordenCompraOriginal.itarts.Where(t => t.cantidad == 0).Any())
            {
                var listItemsCantidadcero = ordenCompraOriginal.itarts.Where(t => t.cantidad == 0).ToList();
                foreach (var returnItartOrinal in listItemsCantidadcero)
                {
                    ordenCompraOriginal.itarts.Remove(returnItartOrinal);
                    this.UoW.ItartRepo.Remove(returnItartOrinal);
                }
            }
            //Guardar la nueva orden de compra
            try
            {
                //Generamos proceso de negocio
                var listNewprocesos = new List<proceso>();

                ConfigurationOperationChangeStatusDocument configOperationCDoc = new ConfigurationOperationChangeStatusDocument();
                // The sales order items tied to this order receive the same status as the new
                // document.
                configOperationCDoc.NewStatusForItartsPedidoVentas.Add(new NewStatusForItart() { NewStatus = nuevoestadodoc });
                var proceso = DocumentProcessUtil.CreateProcessBussines(new ConfiguracionProcesoOrdenCompra { NuevoEstadoc = (int)nuevoestadodoc, ConfigOperationChangeStatusDocument = configOperationCDoc }, this.DC.CurrentUser);
                listNewprocesos.Add(proceso);
                // Purchase initialization, saving the document and its process all share one
                // transaction. If any step throws, Commit is not reached and disposing the
                // transaction discards the work.
                using (var dbContextTransaction = this.DC.Database.BeginTransaction())
                {
                    await this.InitializePurchaseTransaction(ordenCompraOriginal);
                    var docSaveManager = createDocSaveManager(this.UoW, docCompra.Documento);
                    await docCompra.SaveDocumentAsync(docSaveManager, listNewprocesos);
                    dbContextTransaction.Commit();
                }

                notifyProgress?.Invoke($"Finalizando nueva orden de compra {docCompra.Documento.tipo}-{docCompra.Documento.numero} para la orden de compra original {ordenCompraOriginal.tipo}-{ordenCompraOriginal.numero}");
            }
            catch (Exception e)
            {
                // Any failure during saving, including validation errors raised there, is wrapped
                // in this single error with the cause kept as the inner exception. Validation
                // failures from before the try are thrown unwrapped.
                throw new ApplicationException("Error creando la nueva orden de compra con los items a mover", e);
            }
        }
    }
}
