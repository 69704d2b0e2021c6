using ERP.Entities;
using ERP.Core;
using ERP.Core.Exceptions;
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using ERP.Entities.Results.Purchase;
using ERP.Entities.Results.Document;
using ERP.Core.DatosExtra;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Constants;
using System.Diagnostics;
using ERP.Core.DocumentProcessor;
using Microsoft.EntityFrameworkCore;
using ERP.Core.Documents.Clone;
using ERP.Constants.PurchaseManagement;
using static ERP.Core.Purchase.PurchaseOrderManagement;
using Fennetix.Common.DataIO.Excel;
using Fennetix.Common.Serialization;

namespace ERP.Core.Purchase
{
    /// <summary>
    /// Reglas de negocio para la recepción de las ordenes de compra
    /// </summary>
    public class PurchaseReceiptManagement
    {
        private Func<UnitOfWorkEF> DelegateCreateUoW;
        public UnitOfWorkEF UoW { get; set; }
        public ERPContext DC { get; set; }

        private PurchaseCompanySettings ParametrosCompra;
        private InventoryCompanySettings ParametrosInventario;

        public PurchaseOrderSubModule PurchaseSubModule { get; set; }

        public PurchaseOrderTypeOperation? TypeOperation { get; set; }

        public PurchaseReceiptManagement(PurchaseOrderSubModule purchaseOrderSubModule, PurchaseOrderTypeOperation? purchaseOrderTypeOperation, UnitOfWorkEF uow, Func<UnitOfWorkEF> delegateCreateUoW, PurchaseCompanySettings parametrosCompra, InventoryCompanySettings parametrosInventario)
        {
            UoW = uow;
            DC = uow.DC;
            DelegateCreateUoW = delegateCreateUoW;
            PurchaseSubModule = purchaseOrderSubModule;
            TypeOperation = purchaseOrderTypeOperation;
            ParametrosCompra = parametrosCompra;
            ParametrosInventario = parametrosInventario;
        }

        public async Task<List<int>> GetSalesOrderItemsIdsRelatedToPurchaseOrder(int itartOrdenCompraID, bool incluirItemPadre = false)
        {

            //Compra directa
            List<DocumentIdField> ids = await DC.Set<DocumentIdField>().FromSqlInterpolated(
                    $@"SELECT itped.id FROM itart itped
                                            INNER JOIN itordcomprarelaitpedido itordrelped ON itped.id = itordrelped.itpedID
                                            INNER JOIN itart itordcompra ON itordrelped.itordcompraID = itordcompra.id
                                            INNER JOIN itpedreladoccedi ON itped.id = itpedreladoccedi.itpedID
                                            WHERE itordcompra.id = {itartOrdenCompraID} AND itpedreladoccedi.itremidespID IS NULL
                                            UNION ALL
                                            SELECT itpedpadre.id FROM itart itped
                                            INNER JOIN itart itpedpadre ON itped.documentID = itpedpadre.documentID AND itped.ordenpadre = itpedpadre.orden
                                            INNER JOIN itordcomprarelaitpedido itordrelped ON itped.id = itordrelped.itpedID
                                            INNER JOIN itart itordcompra ON itordrelped.itordcompraID = itordcompra.id
                                            INNER JOIN itpedreladoccedi ON itped.id = itpedreladoccedi.itpedID
                                            WHERE {incluirItemPadre}=1 AND itOrdCompra.id = {itartOrdenCompraID} AND itpedreladoccedi.itremidespID IS NULL "
                    ).ToListAsync();
            return ids.Select(t => t.id).ToList();
        }

        public async Task LoadItPedidoVentaResults(ItartOrdenCompraResult itcompraResult)
        {
            Dictionary<int, string> itpedNumeroEstablecimientoIds;
            
            // The flag makes this a one-time load per result. A second call keeps the list and
            // branch names built the first time.
            if (!itcompraResult.CargadosItartsPedidoVentaRelacionados)
            {
                itcompraResult.ItartsPedidoVentaResults.Clear();
                var itarts = await UoW.DocumentoRepo.GetQueryPedidoVentaResultRelaOrdenCompra(itcompraResult.id).ToListAsync();
                itpedNumeroEstablecimientoIds = new Dictionary<int, string>();

                foreach (ItartPedidoVentaResult t in itarts.ToList())
                {
                    t.refprovee = itcompraResult.refprovee;

                    ItartPedidoVentaCyrivikDatosExtra itpedidoCyrivikExtra = DatosExtraHelper.FindObject<ItartPedidoVentaCyrivikDatosExtra>(t.datosextra);
                    if (itpedidoCyrivikExtra == null)
                        itpedidoCyrivikExtra = new ItartPedidoVentaCyrivikDatosExtra();
                    PedidoVentaCyrivikDatosExtra pededidoCyrivikExtra = DatosExtraHelper.FindObject<PedidoVentaCyrivikDatosExtra>(t.PedidoVentaResult.datosextra);
                    if (pededidoCyrivikExtra == null)
                        pededidoCyrivikExtra = new PedidoVentaCyrivikDatosExtra();

                    t.ItartPedidoCyrivikExtraResult = itpedidoCyrivikExtra.CloneTo<ItartPedidoCyrivikDatosExtraResult>();
                    t.ItartPedidoCyrivikExtraResult.PedidoCyrivikDatosExtraResult = pededidoCyrivikExtra.CloneTo<PedidoCyrivikDatosExtraResult>();
                    if (!string.IsNullOrEmpty(t.ItartPedidoCyrivikExtraResult.PedidoCyrivikDatosExtraResult.NumeroIDEstablecimiento))
                    {
                        itpedNumeroEstablecimientoIds.Add(t.id, t.ItartPedidoCyrivikExtraResult.PedidoCyrivikDatosExtraResult.NumeroIDEstablecimiento);
                    }
                    itcompraResult.ItartsPedidoVentaResults.Add(t);
                };

                if (itpedNumeroEstablecimientoIds.Any())
                {
                    // Only customers with a short name that differs from their full name are used
                    // to label a branch.
                    var idsestablecimiento = DC.tercero.Where(cli => itpedNumeroEstablecimientoIds.Select(t => t.Value).Contains(cli.id) && cli.nombrec != null && cli.nombrecompleto != cli.nombrec)
                      .Select(cli => new { cli.id, cli.nombrec }).ToList();
                    // The loop walks itarts and not ItartsPedidoVentaResults, because both hold
                    // the same objects; the branch name appended here is therefore seen through
                    // the result list as well.
                    foreach (var itPedResult in itarts.ToList())
                    {
                        string numeroIDEstablecimiento = itPedResult.ItartPedidoCyrivikExtraResult.PedidoCyrivikDatosExtraResult.NumeroIDEstablecimiento;
                        if (itpedNumeroEstablecimientoIds.Any(t => t.Key == itPedResult.id)
                            && idsestablecimiento.Any(t => t.id == numeroIDEstablecimiento))
                        {
                            // Single cannot fail here: Any on the line above has already confirmed
                            // a match, and tercero ids are unique.
                            string nomestablecimiento = idsestablecimiento.Where(cli => cli.id == itPedResult.ItartPedidoCyrivikExtraResult.PedidoCyrivikDatosExtraResult.NumeroIDEstablecimiento).Select(cli => cli.nombrec).Single();
                            itPedResult.nomcliente = itPedResult.nomcliente + " - (" + nomestablecimiento.Trim() + ")";
                        }
                    };

                }
                itcompraResult.CargadosItartsPedidoVentaRelacionados = true;

            }
        }

        /// <summary>
        /// Aprobación de la compras con cruce de órdenes de compra
        /// </summary>
        public async Task<List<ItartCompraCruzado>> ProcesarYObtenerItsIdOrdenCompraCruzados(documento doc, EstadoDocumento nuevoestadodoc, bool entradaParcial = false)
        {
            List<ItartCompraCruzado> itsordenCompraCruzados = new List<ItartCompraCruzado>();
            foreach (itart it in doc.itarts)
            {
                EstadoDocumento ordCompraEstadoDespuesEntradaParcialMercancia = nuevoestadodoc;

                //Los otros costos se reciben cuando se recibe el artículo al que se aplican
                bool esOtroCosto = it.otroscostos.GetValueOrDefault() && it.ordenpadre.HasValue;
                if (it.cantidadrecibe.GetValueOrDefault() == 0 && !esOtroCosto)
                    continue;

                itart itPadre = null;
                if (esOtroCosto)
                {
                    // SingleOrDefault throws if two lines share the same orden, and the next line
                    // needs the parent to exist.
                    itPadre = doc.itarts.SingleOrDefault(t => t.orden == it.ordenpadre);
                    if (itPadre.cantidadrecibe.GetValueOrDefault() == 0)
                        continue;
                }

                itsordenCompraCruzados.Add(new ItartCompraCruzado { It = it, cantidadrecibe = it.cantidadrecibe.GetValueOrDefault(), OtrosCostos = it.otroscostos.GetValueOrDefault() });
                if (nuevoestadodoc == EstadoDocumento.EnProceso)
                {
                    // For an other-cost line, completeness is judged by the parent item's
                    // quantities and not by the cost line itself.
                    itart itCantidades = esOtroCosto && itPadre != null ? itPadre : it;
                    decimal cantidadrecibida = itCantidades.cantidadrecibe.GetValueOrDefault();
                    decimal cantidadcruzada = itCantidades.cantcruza.GetValueOrDefault();
                    // Partial entry: when received plus previously crossed quantity is still below
                    // the ordered quantity, the line does not move to the requested state.
                    // Requisitions keep the line's current state; other submodules mark it
                    // EnEntregaParcial.
                    if (entradaParcial && cantidadrecibida + cantidadcruzada < itCantidades.cantidadpres)
                    {
                        if (PurchaseSubModule == PurchaseOrderSubModule.Requisiciones)
                            ordCompraEstadoDespuesEntradaParcialMercancia = (EstadoDocumento)it.estado;
                        else
                            ordCompraEstadoDespuesEntradaParcialMercancia = EstadoDocumento.EnEntregaParcial;
                    }
                }
                await WorkFlowHelper.ChangeStatusItart(DC, doc, it, ordCompraEstadoDespuesEntradaParcialMercancia, DC.CurrentUser, null, DC.GetDateTimeWithElapsedTime(-1), true);
            }
            // The document state changes only when at least one line was received and every line,
            // including skipped ones, now holds the new state. A partial receipt therefore leaves
            // the header unchanged.
            if (itsordenCompraCruzados.Any() && doc.itarts.All(t => t.estado == (int)nuevoestadodoc))
            {
                WorkFlowHelper.ChangeStatusDocument(DC, doc, nuevoestadodoc, DC.CurrentUser, null, DC.GetDateTimeWithElapsedTime(-1));

                //si el estado es En proceso podemos hacerlo aprobado también aprovechando que se guarda el documento para 
                //generar la póliza automáticamente
                if (nuevoestadodoc == EstadoDocumento.EnProceso)
                {
                    //enviar a aprobado esta venta de una vez
                    WorkFlowHelper.ChangeStatusDocument(DC, doc, EstadoDocumento.Aprobado, DC.CurrentUser, null, DC.GetDateTimeWithElapsedTime(500));
                }
            }
            return itsordenCompraCruzados;
        }

        /// <summary>
        /// Crear una compra o una remision de entrada a partir de orden de compra
        /// </summary>
        /// <returns></returns>
        public async Task<documento> CrearCompraORemision(OrdenCompraResult ordenResult, EstadoDocumento nuevoEstadoDoc, CreateDocSaveManager createDocSaveManager, bool entradaParcial = false, Action<string> notifyProgress = null, string codigoTipoDocCompra = null)
        {
            
            #region Creando la compra

            using var trans = UoW.DC.Database.BeginTransaction();

            // En caso se este seleccionado mas de un documento de ordenes de compra (al enviar a En Proceso), se recorre cada documento un le enviar a En Proceso
            // Cuando se ejecutan varios procesos en paralelo a la vez (varios usuarios enviando a En proceso mismo tiempo), el valida que el documento no haya sido procesado por otro usuario anteriormente antes de procesar.
            if (UoW.DC.Database.ExecuteSqlRaw(@"UPDATE dbo.documento SET estado=documento.estado FROM documento inner join documento espejo ON espejo.id=documento.id WHERE documento.id={0} AND espejo.versionfila={1}  ", ordenResult.documentoID, ordenResult.versionfila) != 0)
            {
                notifyProgress?.Invoke($"{ordenResult.Tipo}-{ordenResult.numeroInt}");

                //Actualizando la propiedad estatus en el resultado, al ser una propiedad que no tiene información de base datos es utilizada para pasar información adicional a la interfaz del usuario
                ordenResult.estadonom = "Procesando..";

                documento doc = await UoW.DocumentoRepo.GetWithDetailsAsync(ordenResult.documentoID, true, true, true, true, false, false, false, false, false, false, true, false, false, false);

                // Only documents whose background processing has finished may be received. The
                // exception propagates before the transaction commits, so it is rolled back on
                // dispose and nothing is saved for this order.
                if (doc.estadoproceso != (short)EstadoProcesoSistema.Procesado)
                {
                    //lanzar excepción para que esta orden de compra no de de baja
                    var msgValidation = $"El documento {doc.tipo}-{doc.numero} no está procesado. Se omitirá la aprobación...";
                    Trace.TraceInformation(msgValidation);
                    throw new ValidationException(msgValidation);
                }
                List<ItartCompraCruzado> itsordenCompraCruzados = await ProcesarYObtenerItsIdOrdenCompraCruzados(doc, nuevoEstadoDoc, entradaParcial);
                // Nothing was received on any line, so no purchase is created. Throwing inside the
                // using block rolls back the line state changes made above.
                if (!itsordenCompraCruzados.Any())
                {
                    ordenResult.estadonom = "No ha cruzado cantidades";
                    throw new ValidationException(ordenResult.estadonom);
                }


                //Cargar un duplicado de este documento y limpiar campos por default
                ClonedDocumentElement clonedDoc = DocumentCloneHelper.GetClonedDocument(doc, UoW, true, true, true, false, false, true, false, true);

                var docClonado = clonedDoc.DocClonado;
                ClaseDocRecepcionOrdenCompra claseDocRecepcionOrdenCompra = ClaseDocRecepcionOrdenCompra.FacturaCompra;

                string? codigotipodoc = null;
                List<itart> itsClonados = itsordenCompraCruzados.Select(t => t.It).ToList();

                //Es <see cref="PostActionConfigView.CopyID"/> por ser una clonación se debe asignar el documentoid original para luego en la 
                //lógica que actualiza el documento original setear el documentoid original en el documento clonado
                int idoriginal = doc.id;

                // These receipt-specific fields are cleared on the original order after it has
                // been cloned, so the copy keeps them while the order is ready for the next
                // receipt.
                doc.numexterno = null;
                doc.clasedocrecepcionordencompra = null;
                doc.fecharecibe = null;
                doc.fecha1 = null;
                doc.fecha2 = null;

                #region Documentos de compra a afectarse
                // A class that is neither purchase nor delivery note leaves codigotipodoc null,
                // which is then passed to GetById.
                switch (docClonado.clasedocrecepcionordencompra ?? 0)
                {
                    case (short)ClaseDocRecepcionOrdenCompra.FacturaCompra:
                        claseDocRecepcionOrdenCompra = ClaseDocRecepcionOrdenCompra.FacturaCompra;
                        // An explicit document type from the caller takes priority over the
                        // inventory setting, but only for purchases. Delivery notes always use the
                        // setting.
                        if (!string.IsNullOrEmpty(codigoTipoDocCompra))
                            codigotipodoc = codigoTipoDocCompra;
                        else
                            codigotipodoc = ParametrosInventario.TipodocCompraParaRecepcionOrdenCompra.Value;

                        if (string.IsNullOrEmpty(codigotipodoc))
                            throw new ValidationException("No se definió un documento de compra para la recepción de orden de compra");
                        break;
                    case (short)ClaseDocRecepcionOrdenCompra.RemisionEntradaABodega:
                        claseDocRecepcionOrdenCompra = ClaseDocRecepcionOrdenCompra.RemisionEntradaABodega;
                        //por remision de entrada
                        codigotipodoc = ParametrosInventario.TipodocRemisionParaRecepcionOrdenCompra.Value;

                        if (string.IsNullOrEmpty(codigotipodoc))
                            throw new ValidationException("No se definió un documento de remisión de entrada para la recepción de orden de compra");
                        break;
                }


                tipodoc tipodocclonado = UoW.TipoDocRepo.GetById(codigotipodoc);

                #endregion


                foreach (itart itcompraClonado in clonedDoc.ItartsClonados.OrderBy(t => t.orden).ToList())
                {

                    //El it    refereceido por orderid es el it de compra, el orden de ese it le corresponde al id que lo relaciona en la orden de compra
                    itcompraClonado.orden = 0;
                    // Only lines that were actually crossed in this receipt are carried into the
                    // new document.
                    if (!itsClonados.Any(t => t.id == itcompraClonado.originalID))
                    {
                        clonedDoc.ItartsClonados.Remove(itcompraClonado);
                        continue;
                    }

                    var itOrdenCompra = ordenResult.ItartsOrdenCompraResults.Single(t => t.id == itcompraClonado.originalID);
                    if (!itOrdenCompra.CargadosItartsPedidoVentaRelacionados)
                        await LoadItPedidoVentaResults(itOrdenCompra);

                    //Puede ser que no los traiga la columna
                    var itcompraModelo = itsordenCompraCruzados.Single(t => t.It.id == itcompraClonado.originalID);
                    decimal cantidadporentrar = itcompraModelo.cantidadrecibe;
                    // Lines are taken oldest first so that, when the received quantity is short,
                    // the earliest sales order lines are the ones linked.
                    foreach (ItartPedidoVentaResult itPedResult in itOrdenCompra.ItartsPedidoVentaResults.OrderBy(t => t.fecha).ToList())
                    {
                        #region relacionar pedido con la compra 
                        //Si el item pedido ya tiene una compra (normal o directa), lo excluimos
                        if (itPedResult.Estado == EstadoDocumento.EnEntregaParcial || (!string.IsNullOrEmpty(docClonado.numexterno) && (itPedResult.ItartPedidoCyrivikExtraResult.NumExternoRemisionFactura == docClonado.numexterno || itPedResult.ItartPedidoCyrivikExtraResult.NumExternoRemision == docClonado.numexterno) && itPedResult.ItRemisionCompraID == null && itPedResult.ItRemiDespachoID == null && itPedResult.ItCompraID == null))
                        {
                            if (cantidadporentrar > 0)
                            {
                                //pedido llego completo, indicar que ya fue recibido los items de ese pedido
                                itcompraClonado.itordcomprarelaitpedidos_itordcompraID.Add(new itordcomprarelaitpedido
                                {
                                    itpedID = itPedResult.id
                                });

                                itpedreladoccedi itPedRelaDocCedi = await UoW.ItPedRelaDocCediRepo.GetOrCreateItPedRelaDocCediAsync(itPedResult.id);

                                if (tipodocclonado.clasedoc == ClasesComprobante.Compras.Codigo)
                                {
                                    itPedRelaDocCedi.itcompra = itcompraClonado;
                                }
                                else if (tipodocclonado.clasedoc == ClasesComprobante.RemisionRecepcionOrdenDeCompra.Codigo)
                                {
                                    itPedRelaDocCedi.itremicompra = itcompraClonado;
                                }

                            }

                            // Each matching sales order line consumes one unit of the received
                            // quantity, whatever its own quantity is. Example: receiving 2 against
                            // three matching lines links the first two by date; the third passes
                            // the test but is not linked because cantidadporentrar is already 0.
                            cantidadporentrar -= 1;
                        }
                        #endregion
                    }
                }

                foreach (itfpago itfpago in clonedDoc.ItfpagosClonados.OrderBy(t => t.orden).ToList())
                {
                    itfpago.orden = 0;
                }

                DC.documento.Add(docClonado);

                docClonado.tipodoc = tipodocclonado;
                docClonado.tercero = doc.tercero;
                docClonado.areadatos = doc.areadatos;
                // Lazy loading is switched on for the shared context and is not switched off again
                // in this method, so later work on the same DC runs with it enabled.
                DC.ChangeTracker.LazyLoadingEnabled = true;

                var docCompra = DocCompraFactory.Create(docClonado, UoW, DelegateCreateUoW);
                //el orden de ya asignado, se debe concervar el orden para que un trazador pueda configurar la referencia por orden ya establecido
                docCompra.ReasignarOrdenIts = false;

                string strTipoDocProcesado = claseDocRecepcionOrdenCompra == ClaseDocRecepcionOrdenCompra.FacturaCompra ? "compra" : "remision de entrada";
                // The registration date is required. The check runs inside the transaction, and
                // the throw rolls everything back.
                if (!ordenResult.FechaRegistro.HasValue)
                    throw new ValidationException($"Debe especificar fecha de registro para la {strTipoDocProcesado}");
                docCompra.Documento.fecha = ordenResult.FechaRegistro.Value;

                notifyProgress?.Invoke($"Creando {strTipoDocProcesado}");

                //Trazado con orden de compra
                docClonado.docrela1ID = idoriginal;
                if (claseDocRecepcionOrdenCompra == ClaseDocRecepcionOrdenCompra.RemisionEntradaABodega)
                {
                    //cargar condici{on de pago del tercero
                    clonedDoc.ItfpagosClonados.Clear();
                    docCompra.SetCondicionPagoTercero(docCompra.Documento.tercero, true);

                }
                else
                {
                    foreach (itfpago itfpago in clonedDoc.ItfpagosClonados)
                    {
                        //Son los mismos itfpago clonados de la orden de compra, se debe instanciar uno nuevo
                        docCompra.AddItfpago(itfpago);
                    }
                }

                #region Flujo

                //Flujo clonado
                foreach (ERP.Entities.flujodoc flujodoc in clonedDoc.FlujodocsClonados)
                {
                    //Sete el valor para que Entity framework marque el objeto como agregado y ose inserte despues del graboi osrt el docuemntID que ya no tendrá todos los valores en cero
                    flujodoc.documentID = -1;
                    docClonado.flujodocs.Add(flujodoc);
                }

                #endregion

                #region ItArtsClonados
                foreach (itart itarttToClone in clonedDoc.ItartsClonados)
                {
                    int itOriginalID = itarttToClone.originalID;
                    itarttToClone.bodegaID = itarttToClone.bodegaID;
                    docCompra.AdicionarItart(itarttToClone, false);

                    ItartCompraCruzado itordenCompra = itsordenCompraCruzados.Single(t => t.It.id == itOriginalID);

                    //Generar el costo por items en caso de otros costos
                    if (itordenCompra.OtrosCostos)
                    {

                        // Actualizamos el valor de los costos del item a recibir
                        var itarticuloqueleaplicanloscostos = itsordenCompraCruzados.SingleOrDefault(t => t.It.orden == itordenCompra.It.ordenpadre);

                        // Other-cost lines are prorated by the share of the parent item received.
                        // Example: cost total 300, parent ordered 10, parent receiving 4, gives
                        // 300 / 10 * 4 = 120.00, rounded to 2 decimals. With an ordered quantity
                        // of 0 the cost is copied unchanged.
                        if (itarticuloqueleaplicanloscostos.It.cantidadpres > 0)
                            itarttToClone.vrcostototal = decimal.Round((itarttToClone.vrcostototal / itarticuloqueleaplicanloscostos.It.cantidadpres * itarticuloqueleaplicanloscostos.cantidadrecibe), 2);
                    }

                    // The new document's quantity is the amount received now, not the amount
                    // ordered.
                    docCompra.SetCantidadPres(itordenCompra.cantidadrecibe, itarttToClone, true);

                    // Actualizar la cantidad cruzada en la compra y dejar la cantidad de entrada de mercancia 
                    itarttToClone.cantcruza = null;
                    itarttToClone.cantidadrecibe = null;

                    itart actualizarItart = doc.itarts.Single(t => t.id == itOriginalID);

                    // The received amount accumulates into cantcruza on the order line, and
                    // cantidadrecibe is cleared so that the same receipt cannot be crossed twice.
                    // Example: crossed 3, receiving 2, gives a new cantcruza of 5.
                    actualizarItart.cantcruza = actualizarItart.cantcruza.GetValueOrDefault() + itordenCompra.cantidadrecibe;
                    actualizarItart.cantidadrecibe = null;

                    // Links the new line back to the order line for traceability.
                    itarttToClone.itartrID = itOriginalID;

                }
                #endregion

                docCompra.RecalcularFechaVencimientoTodo();
                docCompra.CalculoVertical();

                //Calcular campos que dependen de la cantidad de otros campos
                #region Nueva compra en proceso en el mismo flujo por default
                try
                {

                    List<proceso> procesosseleccionados = new List<proceso>();

                    //En proceso seria el estado chulo, por defecto
                    EstadoDocumento estadoDeProcesar = EstadoDocumento.EnProceso;

                    // Requisitions go straight to Procesado, and their sales order lines keep
                    // their state.
                    if (PurchaseSubModule == PurchaseOrderSubModule.Requisiciones)
                        estadoDeProcesar = EstadoDocumento.Procesado;

                    //Configurando un nuevo proceso que trasnforme el documento de approbado a enproceso
                    ConfiguracionProcesoOrdenCompra configuracionProceso = new ConfiguracionProcesoOrdenCompra { NuevoEstadoc = (int)estadoDeProcesar };

                    EstadoDocumento? nuevoEstadoItsPedidoVenta = PurchaseSubModule == PurchaseOrderSubModule.Requisiciones ? (EstadoDocumento?)null : EstadoDocumento.EnProceso;
                    configuracionProceso.ConfigOperationChangeStatusDocument = new ConfigurationOperationChangeStatusDocument { NewStatusForItartsPedidoVentas = { new NewStatusForItart { NewStatus = nuevoEstadoItsPedidoVenta } } };

                    ERP.Entities.proceso proceso = DocumentProcessUtil.CreateProcessBussines(configuracionProceso, DC.CurrentUser);
                    procesosseleccionados.Add(proceso);

                    //Se agrega la particularidad del invetario ordenes de compra el doc men
                    //Se debe enviar tambien el numero de la orden de compra un un campo libre y tambien el numero ano de la orden de compra un campo libre del docmen
                    //por defecto vendra el tipo de documento cedulado DOC-MEN que se configura teniendo en cuenta el tipo de documento cedulado de remision en caso
                    //de remision
                    var docMen = createDocSaveManager(UoW, docCompra.Documento);

                    await docCompra.SaveDocumentAsync(docMen, procesosseleccionados);

                    ordenResult.estadonom = Enum.GetName(typeof(EstadoDocumento), docCompra.Documento.estado);
                    ordenResult.TipoRela = docCompra.Documento.tipo ?? "";
                    ordenResult.NumeroRela = docCompra.Documento.numero ?? "";
                    ordenResult.TipoNumeroRela = $"{ordenResult.TipoRela}-{ordenResult.NumeroRela}";
                    notifyProgress?.Invoke($"Finalizando compra {docCompra.Documento.tipo}-{docCompra.Documento.numero} para la orden de compra {doc.tipo}-{doc.numero}");

                    // The commit covers the order line updates, the new document and the sales
                    // order links. Any failure during saving rolls all of them back and is wrapped
                    // in ApplicationException.
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    throw new ApplicationException("Error creando compra basado en orden de compra", ex);
                }

                #endregion

                return docClonado;
            }
            return null;
            #endregion
        }

        public async Task CompletarCompraDirectaEnProceso(OrdenCompraResult ordenResult, EstadoDocumento nuevoEstadoDoc, Action<string> notifyProgress = null)
        {

            using var trans = UoW.DC.Database.BeginTransaction();

            // En caso se este seleccionado mas de un documento de ordenes de compra (al enviar a En Proceso), se recorre cada documento un le enviar a En Proceso
            // Cuando se ejecutan varios procesos en paralelo a la vez (varios usuarios enviando a En proceso mismo tiempo), el valida que el documento no haya sido procesado por otro usuario anteriormente antes de procesar.
            if (UoW.DC.Database.ExecuteSqlRaw(@"UPDATE dbo.documento SET estado=documento.estado FROM documento inner join documento espejo ON espejo.id=documento.id WHERE documento.id={0} AND espejo.versionfila={1}  ", ordenResult.documentoID, ordenResult.versionfila) != 0)
            {
                notifyProgress?.Invoke($"{ordenResult.Tipo}-{ordenResult.numeroInt}");

                //Actualizando la propiedad estatus en el resultado, al ser una propiedad que no tiene información de base datos es utilizada para pasar información adicional a la interfaz del usuario
                ordenResult.estadonom = "Procesando..";

                documento compra = await UoW.DocumentoRepo.GetWithDetailsAsync(ordenResult.documentoID, true, true, true, true, false, false, false, false, false, false, true, false, false, false);
                if (compra.estadoproceso != (short)EstadoProcesoSistema.Procesado)
                {
                    //lanzar excepción para que esta compra no de de baja
                    var msgValidation = $"El documento {compra.tipo}-{compra.numero} no está procesado. Se omitirá la aprobación...";
                    Trace.TraceInformation(msgValidation);
                    throw new ValidationException(msgValidation);
                }
                // Every line moves to the new state, with no partial-entry check, and the document
                // is stamped after the lines.
                foreach (var it in compra.itarts)
                {
                    await WorkFlowHelper.ChangeStatusItart(DC, compra, it, nuevoEstadoDoc, DC.CurrentUser, null, DC.GetDateTimeWithElapsedTime(-1), true);
                }
                WorkFlowHelper.ChangeStatusDocument(DC, compra, nuevoEstadoDoc, DC.CurrentUser, null, DC.GetDateTimeWithElapsedTime(500));
                notifyProgress?.Invoke("Completando compra directa");


                try
                {
                    await DC.SaveChangesAsync();
                    trans.Commit();

                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    throw new ApplicationException("Error completando una compra directa que esta en proceso", ex);
                }
            }
        }

        #region News
        public void SuggestReceptionOfDirectPurchases()
        {
        }
        #endregion
    }
}
