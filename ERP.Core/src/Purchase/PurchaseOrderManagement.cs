/*
 * Handles purchase orders through the unit of work and EF context given to the constructor. It
 * lists orders, finds direct-dispatch invoices still awaiting receipt, checks for concurrent
 * edits, recalculates supplier costs inside a transaction, builds freight lines and drafts new
 * orders from contract-linked items. UpdatePurcharseCosts opens a database transaction and then
 * calls InitializePurchaseTransaction, which refuses to run without one. Freight lines hang off
 * their parent line through ordenpadre. Purchasing and inventory settings are captured once at
 * construction and read by the query and draft methods.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Transactions;
using ERP.Constants;
using ERP.DAL.Repositories;
using ERP.DAL.Exceptions;
using ERP.Entities;
using ERP.Entities.Exceptions;
using ERP.Constants.Documents;
using ERP.Constants.Messages;
using ERP.Constants.ERP.Application;
using ERP.Constants.ERP.Business;
using ERP.Constants.Inventory;
using ERP.Constants.Purchase;
using ERP.Constants.PurchaseManagement;
using ERP.Utilities;
using ERP.Entities.Results;
using ERP.Entities.Results.Article;
using ERP.Entities.Customize.ERP.Client.CRM;
using Microsoft.EntityFrameworkCore;
using ERP.DAL.Core;
using StringUtil = ERP.Utilities.StringUtil;
using ERP.Entities.Customize.Fortune;
using ERP.Core.Exceptions;
using ERP.Entities.Results.Purchase;
using ERP.Constants.Extension;
using ERP.DAL.Core.Exceptions;

namespace ERP.Core.Purchase
{
    public partial class PurchaseOrderManagement
    {
        
            
        #region Constructors and Dependencies
        /// <summary>
        /// DC is copied from UoW only in the constructor, so assigning a different UoW later
        /// through this public setter leaves DC pointing at the old context.
        /// </summary>
        public UnitOfWorkEF UoW { get; set; }
        public ERPContext DC { get; set; }
        private Func<UnitOfWorkEF> DelegateCreateUoW;
        private PurchaseCompanySettings ParametrosCompra;
        private InventoryCompanySettings ParametrosInventario;


        public PurchaseOrderSubModule PurchaseSubModule { get; set; }

        /// <summary>
        /// Nullable: callers may construct the manager without a specific operation type.
        /// </summary>
        public PurchaseOrderTypeOperation? TypeOperation { get; set; }
        /// <summary>
        /// Starts as an empty builder for each manager instance.
        /// </summary>
        public StringBuilder WarningMessages { get; set; }
        /// <summary>
        /// uow must not be null, because its DC is read straight away. The settings objects are
        /// stored as given and read later by the query and draft methods.
        /// </summary>
        public PurchaseOrderManagement(PurchaseOrderSubModule purchaseSubModule,
                                         PurchaseOrderTypeOperation? typeOperation,                                         
                                         UnitOfWorkEF uow,
                                         Func<UnitOfWorkEF> delegateCreateUoW,
                                         PurchaseCompanySettings parametrosCompra,
                                         InventoryCompanySettings parametrosInventario)
        {
            this.UoW = uow;
            this.DC = uow.DC;
            this.DelegateCreateUoW = delegateCreateUoW;

            this.PurchaseSubModule = purchaseSubModule;
            TypeOperation = typeOperation;
            this.ParametrosCompra = parametrosCompra;
            this.ParametrosInventario = parametrosInventario;
            this.WarningMessages = new StringBuilder();
        }

        /// <summary>
        /// Forwards to the repository, adding the inventory setting ValidarUsuarioArea and three
        /// fixed flags (false, true, then the caller's ordering choice) between the caller's
        /// arguments.
        /// </summary>
        public async Task<List<OrdenCompraResult>> GetOrdenes(EstadoDocumento[] estados, DateTime fechaDesde, string claseDoc, bool modalidadDirectas, bool orderByDescendingNumExterno, List<int> comprasIds = null)
        {
            return await UoW.ItartRepo.GetOrdenesAEditar(estados,
                                                        fechaDesde,
                                                        ParametrosInventario.ValidarUsuarioArea,
                                                        claseDoc,
                                                        modalidadDirectas,
                                                        false,
                                                        true, orderByDescendingNumExterno, comprasIds);
        }


        public async Task<List<OrdenCompraIdNumExterno>> GetPendingDirectSupplierInvoicesForReceipt()
        {
            // Returns one row per purchase order, invoice number and invoice date. A row qualifies
            // when the order is in the Despachado state and is linked to a direct-dispatch line
            // with tipoit 0. That line's JSON extra data must carry an invoice number, and its EDI
            // link must have neither a purchase nor a dispatch remission yet. The double OPENJSON
            // reads each element of datosextra as a nested JSON value and maps it with the WITH
            // schema. GROUP BY removes duplicates when several lines of one order carry the same
            // invoice. The state is passed as the {0} parameter rather than concatenated.
            return await DC.Set<OrdenCompraIdNumExterno>().FromSqlRaw(@"SELECT itOrdCompra.documentID OrdenCompraID, 
                                            itpedPellarelDatosExtra.NumExternoRemisionFactura AS NumExterno,
                                            itpedPellarelDatosExtra.FechaFactura AS FechaFactura
                                FROM dbo.itart itOrdCompra 
                                INNER JOIN dbo.itordcomprarelaitpedido ON itOrdCompra.id = itordcomprarelaitpedido.itordcompraID
                                INNER JOIN dbo.itart itped ON itordcomprarelaitpedido.itpedID = itped.id
                                INNER JOIN dbo.itpedreladoccedi ON itped.id = itpedreladoccedi.itpedID
                                CROSS APPLY OPENJSON(itped.datosextra) itpedDatextra0
                                CROSS APPLY OPENJSON(itpedDatextra0.value)
                                    WITH(NumeroGuia nvarchar(30)
                                    , OrdenCompraID int
                                    , CompraID int
	                                , RemisionDespachoPedidoID int
                                    , NumExternoRemisionFactura nvarchar(100)
                                    , NumExternoRemision nvarchar(100)
                                    , FechaFactura date
                                    ) AS itpedPellarelDatosExtra
                                WHERE itOrdCompra.estado = {0} AND itped.despachodirecto = 1 AND itped.tipoit = 0
                                AND itpedPellarelDatosExtra.NumExternoRemisionFactura IS NOT NULL
                                AND (itpedreladoccedi.itcompraID IS NULL AND itpedreladoccedi.itremidespID IS NULL)
                                GROUP BY itOrdCompra.documentID, itpedPellarelDatosExtra.NumExternoRemisionFactura, itpedPellarelDatosExtra.FechaFactura", EstadoDocumento.Despachado).ToListAsync();
        }

        #endregion

        #region Main methods

        /// <summary>
        /// Must run inside a transaction the caller has already begun on DC. It throws before
        /// touching the database if there is none.
        /// </summary>
        public async Task InitializePurchaseTransaction(documento ordenCompraOriginal)
        {
            var trans = DC.Database.CurrentTransaction;
            if (trans == null)
            {
                throw new ApplicationException("Debe inicializar una transacción previamente antes de usar este método InitializePurchaseTransaction");
            }

            // A no-op update that sets estado to itself. The self-join filters on the versionfila
            // the caller loaded, so zero affected rows means the stored version no longer matches,
            // or the id is missing. In SQL Server the update also holds a row lock until the
            // transaction ends, so other writers wait.
            var filasAfectadas = await DC.Database.ExecuteSqlRawAsync("UPDATE dbo.documento SET estado=documento.estado FROM documento inner join documento espejo ON espejo.id=documento.id WHERE documento.id={0} AND espejo.versionfila={1}  ",
                                                                      ordenCompraOriginal.id,
                                                                      ordenCompraOriginal.versionfila);
            if (filasAfectadas == 0)
            {
                // Rolls back the caller's transaction before throwing, so the caller finds it
                // already ended.
                trans.Rollback();
                throw new ApplicationException("Otro usuario modificó concurrentemente este documento. Se perderán los datos realizados por el usuario actual");
            }

            // Copies the current database values into the entry's original values. Later change
            // tracking then compares against what is stored now, and the in-memory current values
            // are left as they are.
            var entry = DC.Entry(ordenCompraOriginal);
            var originalValues = entry.OriginalValues;
            var databaseValues = await entry.GetDatabaseValuesAsync();
            originalValues.SetValues(databaseValues);

            // The check runs after the refresh, so it sees the stored estadoproceso; 1 is the only
            // accepted value.
            if (ordenCompraOriginal.estadoproceso != 1)
            {
                trans.Rollback();
                throw new ApplicationException($"El documento {ordenCompraOriginal.tipo}-{ordenCompraOriginal.numero} no está procesado. Se omitirá la acción..");
            }
        }

        /// <summary>
        /// Runs a cost update for one order as a single transaction. The order is loaded with the
        /// details selected by the boolean flags, and createDocSaveManager builds the save manager
        /// from the shared UoW and that order. ValidationException passes through unchanged; any
        /// other failure is wrapped with a generic message and the original kept as inner
        /// exception.
        /// </summary>
        public async Task UpdatePurcharseCosts(int purchaseOrderID, CreateDocSaveManager createDocSaveManager, Action<string> notifyProgress = null, List<int> updateOnlyExplicitItartIds = null)
        {
            var ordenCompra = await UoW.DocumentoRepo.GetWithDetailsAsync(purchaseOrderID, true, true, true, true, false, false, false, false, false, false, true, false, false, false);
            // Early check on the loaded entity. It is repeated inside the transaction after the
            // values are refreshed from the database.
            if (ordenCompra.estadoproceso != 1)
            {
                throw new ERP.Core.Exceptions.ValidationException($"El documento {ordenCompra.tipo}-{ordenCompra.numero} se encuentra en un estado sin procesar. Se omitirá la operación actual hasta que se complete el proceso anterior.", null);
            }

            try
            {
                // Leaving this using block without Commit disposes the transaction, which rolls it
                // back. Any exception from the steps below therefore undoes the cost changes.
                using (var trans = DC.Database.BeginTransaction())
                {
                    await InitializePurchaseTransaction(ordenCompra);
                    var docSaveManager = createDocSaveManager(UoW, ordenCompra);
                    notifyProgress?.Invoke("Actualizando costos para la orden..");
                    await UpdateProductCostPerSupplierOnPurchaseOrder(ordenCompra, docSaveManager, updateOnlyExplicitItartIds);
                    trans.Commit();
                }

                // Reported only after a successful commit; the callback is optional.
                notifyProgress?.Invoke("Finalizando actualizacion de costos " + ordenCompra.tipo + "-" + ordenCompra.numero);
            }
            catch (ERP.Core.Exceptions.ValidationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Error actualizando costos para la orden de compra", ex);
            }
        }

        /// <summary>
        /// Looks up the best cost for the parent line's article among suppliers, using the
        /// document's terceroID1, then delegates to the overload below. First throws
        /// InvalidOperationException if the lookup returns no rows.
        /// </summary>
        public async Task<ERP.Entities.itart> CalculateFreight(DocCompra DocBCompra, itart parentItartCompra)
        {
            var docBSolOC = new DocSolOC(this.UoW, null);
            var articleIdList = new List<string>() { parentItartCompra.articuloID };
            List<ProvArtResult> provArtVsCosoResultList = null;

            provArtVsCosoResultList = await docBSolOC.GetBestProductCostAmongMultipleSupplierAsync(articleIdList, DocBCompra.Documento.terceroID1, true);                       

            return CalculateFreight(DocBCompra, parentItartCompra, provArtVsCosoResultList.First());

        }
        /// <summary>
        /// Rebuilds the freight line for one parent line. Every existing child line of the parent
        /// (same ordenpadre) is removed first, so repeated calls do not stack freight. A null cost
        /// result returns null before removing anything. A zero freight cost removes the old
        /// children and returns null without adding a new line.
        /// </summary>
        public itart CalculateFreight(DocCompra DocBCompra, itart parentItartCompra, ProvArtResult provArtResult)
        {
            if (provArtResult == null)
                return null;

            var relatedItarts = DocBCompra.Itarts.Where(t => t.ordenpadre == parentItartCompra.orden).ToList(); 
            if(relatedItarts.Any() )
            {
                foreach(var relatedItart in relatedItarts )
                {
                    DocBCompra.RemoveItart(relatedItart, false, true);
                }
            }


            if (provArtResult.vrcostoflete != 0)
            {
                // Single requires exactly one tax rate with the freight tax code in the order's
                // tariva set; it throws on none or on duplicates.
                var query = from t in DocBCompra.OC.tariva
                            where t.codigo == provArtResult.tarivafleteID
                            select new { t.codigo, t.piva };

                var piva = query.Single();

                if (parentItartCompra.articulo == null)
                {
                    throw new ApplicationException($"El item principal {parentItartCompra.id} de la orden de compra, no tiene cargado la propiedad articulo");
                }
                // The freight line reuses the parent's article and is linked back through
                // ordenpadre and flagged as otroscostos. The state, dispatch mode and presentation
                // factor below are copied from the parent so the freight follows it.
                var itart = DocBCompra.AdicionarItart(parentItartCompra.articulo, 0, true);
                itart.ordenpadre = parentItartCompra.orden;
                itart.otroscostos = true;

                
                itart.estado = parentItartCompra.estado;
                itart.fechaestado = DC.GetDateTimeWithElapsedTime(-1);
                itart.despachodirecto = parentItartCompra.despachodirecto;
                itart.areadatosID = DocBCompra.Documento.areadatosID;
                DocBCompra.SetFactorpres(parentItartCompra.factorpres, itart, false);
                DocBCompra.SetIva(provArtResult.tarivafleteID, piva.piva, itart, false);

                // The unit cost is zeroed and the freight amount is set as the line total just
                // below.
                DocBCompra.setVrCosto(0, itart, false);

                // Default freight scales with quantity. For example, vrcostoflete 1.50, factorpres
                // 12 and cantidadpres 10 give 1.50 × 12 × 10 = 180.00, rounded to 2 decimals.
                var vrcostoFleteFinal = (decimal)Decimal.Round(provArtResult.vrcostoflete * (decimal)parentItartCompra.factorpres * parentItartCompra.cantidadpres, 2);
                if(itart.despachodirecto == true)
                {
                    // For direct dispatch, freight is charged once per distinct linked sales order
                    // rather than per quantity. With the same 1.50 and factorpres 12, lines linked
                    // to 3 different sales documents give 1.50 × 12 × 3 = 54.00. Without links,
                    // the quantity-based value above stays.
                    List<int> relaItartsIDPedidoVenta = parentItartCompra.itordcomprarelaitpedidos_itordcompraID.Select(t => t.itpedID).ToList();
                    if (relaItartsIDPedidoVenta.Count > 0)
                    {
                        // Counts distinct documentID values among lines in OC.itart whose id is in
                        // the linked sales line ids. Links whose lines are absent from that set
                        // add nothing to the count.
                        var OC_relaPEd_UniquePedidoCount = DocBCompra.OC.itart.Where(itped => relaItartsIDPedidoVenta.Contains(itped.id)).Select(itped => itped.documentID).Distinct().ToList();
                        vrcostoFleteFinal = (decimal)Decimal.Round(provArtResult.vrcostoflete * (decimal)parentItartCompra.factorpres * OC_relaPEd_UniquePedidoCount.Count, 2);
                    }


                    // Only direct-dispatch freight is required to be non-zero. A count of 0, or a
                    // zero quantity or factor, ends here with an exception.
                    if (vrcostoFleteFinal == 0)
                    {
                        throw new ApplicationException("No se generó un costo de flete para el articulo '" + itart.articuloID + "'");
                    }
                }

                DocBCompra.setVrCostoTotal(vrcostoFleteFinal,
                                   itart, false);

                DocBCompra.SetBodegaItem(itart, parentItartCompra.bodegaID);
                
                // The extra data is cleared, and the detail is set to "Flete para" plus the
                // article description so the line reads as freight.
                itart.datosextra = null;
                itart.detalle = "Flete para " + itart.articulo.detalle;

                return itart;
            }

            return null;
        }

        /// <summary>
        /// Builds unsaved draft purchase orders, one per group of contract-linked items. The given
        /// lines are turned into a DataTable, and the repository returns the articles tied to a
        /// contract, narrowed to proveedorID when one is given. Totals and the quantities still
        /// pending on authorized sales orders are then added to those items.
        /// </summary>
        public async Task<List<documento>> GetDraftPurchaseOrderBasedOnPurchaseAgreement(List<itart> dataOfArticleToPurchase, int currentMaxOrder,  string proveedorID = null, string tipodocID = null)
        {
            var tableDataOfArticleToPurchase = dataOfArticleToPurchase.ToDataTable();
            if ((tableDataOfArticleToPurchase == null) && (tableDataOfArticleToPurchase.Rows.Count > 0))
                return null;

            var propiedadRequeridasDocCompraRel = new List<string>() { "itart.factorpres" };

            var cloneItems = UoW.ItartRepo.GetArticlesAssociatedToContract(tableDataOfArticleToPurchase, proveedorID);
            if (cloneItems.Count > 0)
            {
                UoW.ItartRepo.AddTotal(cloneItems);
                UoW.ItartRepo.AddCantPendienteAEntregarPedVta(cloneItems, estadoDocumento: EstadoDocumento.Autorizado);
            }
            
            // Keeps items with no related purchase order, items that replace a referenced order,
            // and drafts. They are sorted direct dispatch first, then undefined, then non-direct.
            // Each distinct combination of dispatch mode, replaced order, supplier, notes, draft
            // flag and supplier description becomes one order. For example, two items from one
            // supplier, one direct and one not, produce two orders.
            var groupingOrdersToCreate = from it in cloneItems
                                         .Where(it => it.ordCompraIdRelated == 0
                                         || it.ReplaceQueReferenciaOrdCompraID != 0
                                         || it.IsBorrador)
                                         .OrderBy(t =>
                                         t.despachodirecto == true
                                              ? 0
                                              : t.despachodirecto == null ? 1 : 2)
                                         .GroupBy(t => new
                                         {
                                             t.despachodirecto,
                                             t.ReplaceQueReferenciaOrdCompraID,
                                             t.proveedorID,
                                             t.observaciones,
                                             t.IsBorrador,
                                             t.desProveedor
                                         })
                                         .ToList()                                         
                                         select new
                                         {
                                             grupoOrden = it.ToList()
                                         };
            if(groupingOrdersToCreate is null)
                return null;


            var priceListService = GetPriceListService();

            var ordenesCompraGeneradas = new List<documento>();

            // Fetched once before the loop. With no tipodocID the repository is asked with a final
            // argument of 1; otherwise only the first entry for that type is kept. When the list
            // is non-empty, its first entry supplies tipodoc and numero for each order built
            // below.
            var consecutivos = tipodocID == null ?
                                        (await priceListService.UoW.DocumentoRepo.GetConsecutivosAsync(UseType.OrdenCompra.ToString(),
                                                                              (int)DocumentoOrigen.Nacional,
                                                                              null,
                                                                              1)).ToList() :
                                        (await priceListService.UoW.DocumentoRepo.GetConsecutivosByTipoDocIDAsync(tipodocID, UseType.OrdenCompra.ToString(),
                                                                              (int)DocumentoOrigen.Nacional,
                                                                              null))
                                                                              .Take(1)
                                                                              .ToList();

            foreach (var ordenPorGrupo in groupingOrdersToCreate)
            {
                // Loads a new document (id 0) with itart.factorpres available. A null dispatch
                // flag on the group's first item becomes false for tipodocinventario.
                var doc = await priceListService.UoW.DocumentoRepo.LoadAsync(0, true, propiedadRequeridasDocCompraRel);
                doc.tipodocinventario = ordenPorGrupo.grupoOrden.FirstOrDefault().despachodirecto.GetValueOrDefault();

                // Every group receives the same order value, currentMaxOrder + 1, together with
                // the supplier of the group's first item.
                var docCompra = await NewDocumentOrden(priceListService,
                                                                             doc,
                                                                             ordenPorGrupo.grupoOrden.FirstOrDefault().proveedorID,
                                                                             currentMaxOrder + 1,
                                                                             true);

                docCompra.Documento.desProveedor = ordenPorGrupo.grupoOrden.FirstOrDefault().desProveedor;

                if (consecutivos.Count > 0)
                {
                    docCompra.Documento.tipodoc = consecutivos[0].tipo;
                    docCompra.Documento.numero = consecutivos[0].numero;
                }

                // Appends the group's notes after a space to whatever observation the new document
                // already has.
                docCompra.Documento.observacion += " " + ordenPorGrupo.grupoOrden.FirstOrDefault().observaciones;
                var itartOrdenCompra = ordenPorGrupo.grupoOrden;
                var costosposibles = itartOrdenCompra.Select(it => it.articuloID).ToList();

                // Asks for the best supplier cost of each article in the group, filtered by the
                // group's dispatch mode and the new document's third party.
                List<ProvArtResult> coctosXArticulo = await priceListService.GetBestMultipleSupplierCostItemsAsync(costosposibles,
                                                                                                                                    ordenPorGrupo.grupoOrden.FirstOrDefault().despachodirecto,
                                                                                                                                    docCompra.Documento.terceroID,
                                                                                                                                    null,
                                                                                                                                    null,
                                                                                                                                    false,
                                                                                                                                    true
                                              );

                // Adds the group's lines to the draft using those costs, the third party of the
                // document's first extra copy, the group's items and its draft flag.
                await priceListService.AddItartsToOrdenCompra(docCompra.Documento.numero,
                                                               docCompra.Documento.tipodoc,
                                                               docCompra.Documento.documentoCopiaDocumentoExtras.FirstOrDefault().terceroID,
                                                               ordenPorGrupo.grupoOrden.FirstOrDefault().despachodirecto,
                                                               coctosXArticulo,
                                                               itartOrdenCompra.Select(it => it.articuloID).ToList(),
                                                               null,
                                                               null,
                                                               null,
                                                               null,
                                                               ordenPorGrupo.grupoOrden.ToList(),
                                                               ordenPorGrupo.grupoOrden.FirstOrDefault().IsBorrador);
                // Each document is collected here; nothing in this method saves it.
                ordenesCompraGeneradas.Add(docCompra.Documento);
            }

            return ordenesCompraGeneradas;
        }
        #endregion


    }
}
