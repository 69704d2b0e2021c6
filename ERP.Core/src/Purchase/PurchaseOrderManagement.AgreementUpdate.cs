/*
 * Replaces selected lines of a purchase order with lines priced from the purchase agreements
 * currently in force. It first checks every selected line against the order's product costs. It
 * then builds a draft order from the agreements and removes the original lines through a
 * document-management object. Their links to order-request records are cleared, then added back
 * for the cloned draft lines. Finally it recalculates and saves the order. UoW, DC, docSaveManager
 * and WarningMessages are shared state from the rest of the partial class.
 */
using ERP.Constants;
using ERP.Constants.Documents;
using ERP.Core.Common;
using ERP.Core.Documents;
using ERP.Core.Documents.Clone;
using ERP.Core.Exceptions;
using ERP.Core.Taxes;
using ERP.Core.Validations;
using ERP.DAL.Repository;
using ERP.Entities;
using ERP.Entities.Infrastructure;
using ERP.Entities.Validator;
using ERP.Factories;
using static ERP.Constants.DocumentFields;

namespace ERP.Core.Purchase
{
    public partial class PurchaseOrderManagement
    {
        /// <summary>
        /// A null list means every line of the order. Otherwise each entry is compared with the
        /// line's articuloID. If nothing is selected the method returns without changes, and any
        /// failed check throws ValidationException before anything is removed.
        /// </summary>
        public async Task UpdatePurchaseOrderWithAgreement(documento originalPurchaseOrder, List<string>? updateOnlyExplicitItartIds)
        {
            // Costs are fetched for the whole order and are used only by the price-agreement check
            // below.
            var productCostByPurchaseOrder = await new PurchaseOrderSupplierUtility(UoW, DelegateCreateUoW)
                .GetProductCostByPurchaseOrder(originalPurchaseOrder);

            //Se filtran los items a modificar
            List<itart> originalItarts;
            if (updateOnlyExplicitItartIds is not null)
                originalItarts = originalPurchaseOrder.itarts.Where(itart => updateOnlyExplicitItartIds.Contains(itart.articuloID)).ToList();
            else
                originalItarts = originalPurchaseOrder.itarts.ToList();

            //validate if itarts grouped by article id match ItPadre

            if (originalItarts.Any())
            {
                // When a filter is given, the selection must hold every line of each article in
                // it. For example, if article A has 3 lines in the order and only 2 are selected,
                // the method throws.
                if (updateOnlyExplicitItartIds is not null)
                {
                    var originalItartWithGroupedIts = originalItarts
                     .GroupBy(t => t.articuloID)
                     .Select(Group => new Pair<string, int>(Group.Key!, Group.Count()))
                     .ToList();

                    var itartPadresWithGroupedIts = originalPurchaseOrder.itarts
                        .GroupBy(t => t.articuloID)
                        .Select(Group => new Pair<string, int>(Group.Key!, Group.Count()))
                        .ToList();


                    foreach (var item in originalItartWithGroupedIts)
                    {
                        // Single always finds a group here, because the selected lines are a
                        // subset of the order's lines.
                        Pair<string, int> totalGroup = itartPadresWithGroupedIts.Single(t => t.Key == item.Key);
                        if (item.nCount != totalGroup.nCount)
                        {
                            throw new ValidationException($"Esta operación requiere que se incluyan todos los items del articulo: {item.Key}, los cuales son: {totalGroup.nCount}");
                        }
                    }
                }

                var originalItartsNotFoundInPriceList = new List<string>();
                foreach (var itcompra in originalItarts)
                {
                    // A line passes only if some cost row has the same article, the same
                    // direct-dispatch flag (null counts as false) and a non-zero cost. A zero-cost
                    // row for the article therefore does not count.
                    if (!productCostByPurchaseOrder.Any(t => t.articuloID == itcompra.articuloID && t.despachodirecto == itcompra.despachodirecto.GetValueOrDefault() && t.vrcosto != 0 /*La condicion && t.vrcosto != 0 es para obtener precios con diferencia de tercero*/))
                    {
                        // This relies on the line's articulo being loaded; the failing lines are
                        // collected so that all of them are reported in one exception.
                        originalItartsNotFoundInPriceList.Add($"{itcompra.articuloID} - {itcompra.articulo!.detalle}");
                    }
                }

                if (originalItartsNotFoundInPriceList.Any())
                {
                    throw new ValidationException("Se encontraron articulos que no tienen un acuerdo de compra válido para los items de la orden de compra. Los articulos son: " + string.Join(",", originalItartsNotFoundInPriceList.ToArray()));
                }

                // Every removal, addition and recalculation below goes through this object, which
                // wraps the original order.
                var originalPurchaseOrderManagement = DocCompraFactory.Create(originalPurchaseOrder, UoW, DelegateCreateUoW);

                // Pasa a sobreescribir los itartID y los itpedid para todo el documento y resto de registros
                originalPurchaseOrderManagement.ReasignarOrdenIts = false;

                //Claculamos el maxima orden en itorden, para asignar el nuevo it auxiliar.
                var sumOrden = originalPurchaseOrder.itarts.Select(t => t.orden).Max();

                // The draft is built from the selected lines, the highest orden in the whole
                // order, the supplier and the document type. SingleOrDefault throws if more than
                // one document comes back.
                var documentos = await GetDraftPurchaseOrderBasedOnPurchaseAgreement(originalItarts, sumOrden, originalPurchaseOrder.terceroID1, originalPurchaseOrder.tipo);

                var documentoTemp = documentos.SingleOrDefault();

                if (documentoTemp == null)
                {
                    throw new ValidationException("No se pudo obtener información vigente de acuerdos de compra para los articulos indicados en la orden de compra " + originalPurchaseOrder.tipo + "-" + originalPurchaseOrder.numero);
                }

                // Both sides are grouped by article so that each original article can be matched
                // to its draft group.
                var originalItartsGrouped = originalItarts.GroupBy(t => t.articuloID).Select(Group => new Pair<string, int, IGrouping<string, itart>>(Group.Key!, Group.Count(), Group)).ToList();
                var actualizarItartsGrouped = documentoTemp.itarts.GroupBy(t => t.articuloID).Select(Group => new Pair<string, int, IGrouping<string, itart>>(Group.Key!, Group.Count(), Group)).ToList();

                // All selected original lines are removed before any replacement is added.
                foreach (var itcompra in originalItarts)
                {
                    originalPurchaseOrderManagement.RemoveItart(itcompra, false, false);

                    // Each order-request relation of a removed line is unlinked on its CEDI
                    // relation record. If the request line is a child, its parent's record is
                    // unlinked too.
                    foreach (var itordcrela in itcompra.itordcomprarelaitpedidos_itordcompraID)
                    {
                        var itpedreladoccedi = await UoW.ItPedRelaDocCediRepo.GetItPedRelaDocCediAsync(itordcrela.itpedID);
                        // The null-forgiving operator assumes the record exists; if it is missing,
                        // this throws a NullReferenceException.
                        itpedreladoccedi!.itordcompra = null;
                        itpedreladoccedi.itordcompraID = null;


                        // This finds the parent of the request line, which is the line in the same
                        // document whose orden equals the child's ordenpadre. It yields null for
                        // lines without ordenpadre.
                        var itpadreitprarelaitcompra = (from itpadre in UoW.DC.itart
                                                        join ithijo in UoW.DC.itart on new { itpadre.documentID, orden = itpadre.orden } equals new { documentID = ithijo.documentID, orden = (int)ithijo.ordenpadre! }
                                                        select new { itpadre, ithijo }
                                          into joined
                                                        where joined.ithijo.id == itordcrela.itpedID && joined.ithijo.ordenpadre != null
                                                        select new { id = joined.itpadre.id, documentID = joined.itpadre.documentID, ordenHijo = joined.ithijo.orden })
                                                    .SingleOrDefault();


                        if (itpadreitprarelaitcompra != null)
                        {
                            var itpadreRelaDocCedi = await UoW.ItPedRelaDocCediRepo.GetItPedRelaDocCediAsync(itpadreitprarelaitcompra.id);
                            itpadreRelaDocCedi!.itordcompra = null;
                            itpadreRelaDocCedi.itordcompraID = null;
                        }
                    }
                }

                var articuloIds = actualizarItartsGrouped.Select(t => t.Key).ToList();
                // The warehouse comes from the first selected line only, so the Single at the
                // warehouse lookup below throws if a draft line uses a different warehouse.
                var bodegaID = originalItarts.First().bodegaID;
                // Articles are loaded once for all draft keys, so the Single lookup per line does
                // not query again.
                var articulos = DC.articulo.Where(t => articuloIds.Contains(t.codigo)).ToList();
                var bodega = DC.bodega.Where(t => t.codigo == bodegaID).ToList();

                var modifiedAtLeastOneItart = false;

                foreach (var originalGroupItart in originalItartsGrouped)
                {
                    // Draft articles with no original counterpart are ignored, because this loop
                    // is driven by the original groups.
                    var groupItart = actualizarItartsGrouped.SingleOrDefault(t => t.Key == originalGroupItart.Key);

                    if (groupItart == null)
                    {
                        throw new ValidationException("No se pudo obtener un acuerdo de compra vigente para el articulo original: " + originalGroupItart.Key);
                    }

                    // Every draft line in the group is added, so the new line count for an article
                    // can differ from the original count.
                    foreach (var item in groupItart.Group)
                    {
                        modifiedAtLeastOneItart = true;

                        // Cloning is expected to yield exactly one line; Single throws otherwise.
                        var clonedItart = DocumentCloneHelper.GetClonedItart(item, UoW, true);

                        var itCompra = clonedItart.ItartsClonados.Single();
                        itCompra.articulo = articulos.Single(t => t.codigo == item.articuloID);
                        itCompra.bodega = bodega.Single(t => t.codigo == item.bodegaID);

                        //Se asigna la orden ya que esto se asigno utilizando el cache
                        itCompra.orden = item.orden;
                        // Copying orden and ordenpadre from the draft keeps parent/child links
                        // between lines. asignarItordenAutomatico false stops AdicionarItart from
                        // renumbering them.
                        itCompra.ordenpadre = item.ordenpadre;

                        originalPurchaseOrderManagement.AdicionarItart(itCompra, asignarItordenAutomatico: false);
                        // Line-level values are computed as each line is added; the document
                        // totals are computed once, after the loop.
                        originalPurchaseOrderManagement.CalculoHorizontal(itCompra);

                        // Relations are rebuilt from the draft line's relations, not from the
                        // removed line's.
                        foreach (var itordrelOri in item.itordcomprarelaitpedidos_itordcompraID)
                        {
                            itCompra.itordcomprarelaitpedidos_itordcompraID.Add(new itordcomprarelaitpedido() { itpedID = itordrelOri.itpedID, itordcompra = itCompra });
                            // Unlike the removal step, a missing CEDI relation record is created
                            // here rather than assumed.
                            var itpedreladoccedi = await UoW.ItPedRelaDocCediRepo.GetOrCreateItPedRelaDocCediAsync(itordrelOri.itpedID);
                            itpedreladoccedi.itordcompra = itCompra;

                            // Same parent lookup as in the removal step, so that the parent's
                            // record also points to the new line.
                            var itpadreitprarelaitcompra = (from itpadre in UoW.DC.itart
                                                            join ithijo in UoW.DC.itart on new { itpadre.documentID, orden = itpadre.orden } equals new { documentID = ithijo.documentID, orden = (int)ithijo.ordenpadre! }
                                                            select new { itpadre, ithijo }
                                                                into joined
                                                            where joined.ithijo.id == itordrelOri.itpedID && joined.ithijo.ordenpadre != null
                                                            select new { id = joined.itpadre.id, documentID = joined.itpadre.documentID, ordenHijo = joined.ithijo.orden })
                                                        .SingleOrDefault();


                            if (itpadreitprarelaitcompra != null)
                            {
                                var itpadreRelaDocCedi = await UoW.ItPedRelaDocCediRepo.GetItPedRelaDocCediAsync(itpadreitprarelaitcompra.id);
                                itpadreRelaDocCedi!.itordcompra = itCompra;
                            }
                        }
                    }
                }

                //Solo llama el repo vertical si primero se hizo alguna modificación
                if (modifiedAtLeastOneItart)
                {

                    // Document totals are recalculated from all lines before saving.
                    originalPurchaseOrderManagement.CalculoVertical();

                    // The document is saved with the Doc_Clone consecutive type.
                    await originalPurchaseOrderManagement.SaveDocumentAsync(docSaveManager, null, null, false, TipoConsecNuevoDoc.Doc_Clone);

                }
                else
                {
                    // If no line was added, nothing is saved and only a warning is recorded.
                    WarningMessages.AppendLine("No se encontraron cambios para realizar");
                }
            }
        }
    }
}
