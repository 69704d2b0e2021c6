/*
 * Builds one draft purchase order per supplier from a list of purchase lines. It consolidates the
 * lines, prices them with each supplier's best cost, and splits direct-dispatch lines by the city
 * of the customers whose sales-order lines they serve. A first pass copies the usable lines into a
 * shared list, gives them new orden values from a running counter and gathers the linked
 * sales-order line IDs. A second pass runs once per supplier group. It clones that list into a new
 * document through a document core, sets cost and freight, and copies the links. The running
 * counter carries on into the split step, so split lines get orden values after all earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fennetix.Common.Serialization;
using ERP.Constants;
using ERP.Core.Documents.Clone;
using ERP.DAL.Core;
using ERP.Entities;
using ERP.Entities.Results.Article;
using Microsoft.EntityFrameworkCore;

namespace ERP.Core.Purchase
{
    public partial class PurchaseOrderManagement
    {
        public async Task<List<documento>> BreakUpItartsWithDifferentCity(int tipodocID, List<itart> dataOfArticleToPurchase, decimal currentMaxOrder, string proveedorID)
        {
            try
            {

                var dummylistpadre = new List<itart>();
                var listOfMultipleItart = new List<documento>();
                var itartPedidoVentaIds = new List<int>();

                // Lines with otroscostos set to true are dropped, and null counts as false.
                // Because the article IDs for pricing are read from this filtered list, dropped
                // lines are never priced either.
                dataOfArticleToPurchase = dataOfArticleToPurchase.Where(t => t.otroscostos is null || t.otroscostos == false).ToList();


                var maxOrder = currentMaxOrder;

                foreach (var sourcePurchaseItem in dataOfArticleToPurchase)
                {

                    maxOrder += 1;
                    var dummy = new itart();
                    var docOriginIDs = new List<int>();

                    // An entry is merged only when article, cantidadpres and orden all match an
                    // entry already collected. The match compares against the orden already
                    // reassigned from the counter, not the source orden.
                    if (dummylistpadre.Any(t => t.articuloID == sourcePurchaseItem.articuloID && t.cantidadpres == sourcePurchaseItem.cantidadpres && t.orden == sourcePurchaseItem.orden))
                    {
                        dummy = dummylistpadre.Single(t => t.articuloID == sourcePurchaseItem.articuloID && t.cantidadpres == sourcePurchaseItem.cantidadpres && t.orden == sourcePurchaseItem.orden);
                        dummy.cantidadpres += sourcePurchaseItem.cantidadpres;
                        // The merged line's sales-order links are added to the existing entry, so
                        // one consolidated line can serve several sales-order lines.
                        docOriginIDs = await UoW.ItOrdCompraRelaItPedidoRepo.GetItpedIdsAsync(sourcePurchaseItem.id);
                        if (docOriginIDs.Any())
                        {
                            foreach (var docOriginID in docOriginIDs)
                            {
                                var itordcomprarelaitpedido = new itordcomprarelaitpedido
                                {
                                    itpedID = docOriginID
                                };
                                dummy.itordcomprarelaitpedidos_itordcompraID.Add(itordcomprarelaitpedido);
                            }
                        }

                    }
                    else
                    {
                        // The consolidated list holds clones, so the caller's itart objects keep
                        // their own orden and ordenpadre.
                        dummy = sourcePurchaseItem.Clone<itart>();
                        dummy.orden = maxOrder;
                        dummy.ordenpadre = null;
                        dummylistpadre.Add(dummy);

                        docOriginIDs = await UoW.ItOrdCompraRelaItPedidoRepo.GetItpedIdsAsync(sourcePurchaseItem.id);
                        foreach (var docOriginID in docOriginIDs)
                        {
                            var itordcomprarelaitpedido = new itordcomprarelaitpedido
                            {
                                itpedID = docOriginID
                            };
                            dummy.itordcomprarelaitpedidos_itordcompraID.Add(itordcomprarelaitpedido);
                        }

                    }
                    if (docOriginIDs.Any())
                        itartPedidoVentaIds.AddRange(docOriginIDs.Except(itartPedidoVentaIds));
                    // Clearing the local variable leaves the entry stored in dummylistpadre
                    // untouched.
                    dummy = null;
                }

                var ps = new PurchaseOrderSupplierUtility(UoW, DelegateCreateUoW);
                // Best-cost rows are fetched for the distinct article IDs. Grouping them by
                // proveedorID below yields exactly one draft document per supplier found.
                var provArtDetalle = await ps.GetBestProductCostAmongMultipleSupplierAsync(dataOfArticleToPurchase.Select(t => t.articuloID).Distinct().ToList(), proveedorID, true);

                foreach (var supplier in provArtDetalle.GroupBy(t => t.proveedorID))
                {
                    var newDraftPurchaseOrder = new documento { tipo = tipodocID, terceroID1 = supplier.Key };
                    var ocCore = DocCompraFactory.Create(newDraftPurchaseOrder, DelegateCreateUoW.Invoke(),DelegateCreateUoW);


                    // Every consolidated line is added to every supplier's draft. The supplier row
                    // supplies only that line's cost, direct-dispatch flag and freight data.
                    foreach (var dataPurchaseItem in dummylistpadre)
                    {
                        var itartDataSource = supplier.SingleOrDefault(t => t.articuloID == dataPurchaseItem.articuloID);
                        var itartxy = DocumentCloneHelper.GetClonedItart(dataPurchaseItem, ocCore.UoWEF, true).ItartsClonados.Single();

                        // On an empty draft the clone keeps its copied orden. Later clones take
                        // the highest orden in the draft plus one.
                        if (ocCore.Itarts.Any())
                            itartxy.orden = ocCore.Itarts.Max(t => t.orden) + 1;

                        ocCore.AdicionarItart(itartxy, false);
                        ocCore.setVrCosto(itartDataSource.vrcosto ?? 0, itartxy, false);
                        itartxy.despachodirecto = itartDataSource.despachodirecto;

                        // Fresh link objects carry only itpedID, so each draft line gets its own
                        // link records.
                        foreach (var item in dataPurchaseItem.itordcomprarelaitpedidos_itordcompraID)
                        {
                            var xx = new itordcomprarelaitpedido
                            {
                                itpedID = item.itpedID
                            };
                            itartxy.itordcomprarelaitpedidos_itordcompraID.Add(xx);
                        }
                        CalculateFreight(ocCore, itartxy, itartDataSource);
                    }

                    if (newDraftPurchaseOrder.itarts.Any(t => t.despachodirecto.GetValueOrDefault()))
                    {
                        // The split runs only when at least one of this supplier's rows is tied to
                        // a city.
                        if (supplier.Any(t => t.ciudadID is not null))
                        {

                            // Loads the collected sales-order lines together with their document's
                            // tercero and city, then projects them to quantity and city per line.
                            var joinPedidoItart = ocCore.OC.itart.Include(t => t.documento.tercero.ciudad).Where(itped => itartPedidoVentaIds.Contains(itped.id));
                            var b = joinPedidoItart.Select(itped => new { itped, itpedID = itped.id, articuloID = itped.articuloID, cantidadpres = itped.cantidadpres, ciudadID = itped.documento.tercero.ciudadID, nomciudad = itped.documento.tercero.ciudad.nombre }).ToList();


                            foreach (var originalDraftParentItart in newDraftPurchaseOrder.itarts.Where(t => t.despachodirecto.GetValueOrDefault()).ToList())
                            {
                                var x = originalDraftParentItart.itordcomprarelaitpedidos_itordcompraID.Select(t => t.itpedID).ToList();

                                var provartDetallesCiudades = supplier.Where(t => t.articuloID == originalDraftParentItart.articuloID).ToList();

                                var newSplitPartQuantity = 0m;

                                if (provartDetallesCiudades.Any())
                                {
                                    // Joins this line's linked sales-order IDs to the loaded lines
                                    // and groups them by customer city. Each group sums
                                    // cantidadpres and keeps the pairs of loaded line and linked
                                    // ID.
                                    var b2 = x.Join(b, t => t, ie => ie.itpedID, (t, ie) => new { t, ie }).GroupBy(a => new { a.ie.ciudadID, a.ie.nomciudad }, a => new { itped = a.ie, originitpedid = a.t }).Select(Group => new { ciudadID = Group.Key.ciudadID, nomciudad = Group.Key.nomciudad, cantidadpres = Group.Sum(i => i.itped.cantidadpres), Group }).ToList();
                                    // Nothing changes unless at least one customer city has a
                                    // matching supplier row for this article.
                                    if (b2.Where(t => provartDetallesCiudades.Select(t2 => t2.ciudadID).Contains(t.ciudadID)).ToList().Any())
                                    {
                                        // With several cities, each city that has a supplier row
                                        // is moved onto its own new line. Cities without a row
                                        // stay on the original line with their links.
                                        if (b2.Count() > 1)
                                        {
                                            foreach (var pedidoCiudad in b2)
                                            {
                                                if (provartDetallesCiudades.Select(t2 => t2.ciudadID).Contains(pedidoCiudad.ciudadID))
                                                {
                                                    maxOrder += 1;
                                                    // Each pass subtracts from the line's current
                                                    // cantidadpres. For example, 10 units linked to city
                                                    // A (6) and city B (4) go 10, 4, 0, giving new lines
                                                    // of 6 and 4.
                                                    newSplitPartQuantity = originalDraftParentItart.cantidadpres - pedidoCiudad.cantidadpres;
                                                    ocCore.SetCantidadPres(newSplitPartQuantity, originalDraftParentItart, true);

                                                    var art = provartDetallesCiudades.First(t => t.ciudadID == pedidoCiudad.ciudadID);
                                                    // The new line is cloned from the original, then
                                                    // given its own orden, the city's quantity and the
                                                    // city's supplier cost.
                                                    var newpurchasingItart = DocumentCloneHelper.GetClonedItart(originalDraftParentItart, ocCore.UoWEF, true).ItartsClonados.Single();
                                                    newpurchasingItart.orden = maxOrder;

                                                    ocCore.AdicionarItart(newpurchasingItart, false);
                                                    ocCore.SetCantidadPres(pedidoCiudad.cantidadpres, newpurchasingItart, true);
                                                    ocCore.setVrCosto(art.vrcosto ?? 0, newpurchasingItart, true);

                                                    ProvArtResult cfg;
                                                    // Links for this city's sales-order lines are
                                                    // removed from the original and recreated on the new
                                                    // line, so each link ends on exactly one line.
                                                    foreach (var t in pedidoCiudad.Group)
                                                    {
                                                        foreach (var item in originalDraftParentItart.itordcomprarelaitpedidos_itordcompraID.ToList())
                                                        {
                                                            if (item.itpedID == t.originitpedid)
                                                            {
                                                                originalDraftParentItart.itordcomprarelaitpedidos_itordcompraID.Remove(item);
                                                            }
                                                        }

                                                        var yy = new itordcomprarelaitpedido
                                                        {
                                                            itpedID = t.originitpedid
                                                        };

                                                        newpurchasingItart.itordcomprarelaitpedidos_itordcompraID.Add(yy);
                                                    }

                                                    //Calculate freight
                                                    cfg = supplier.SingleOrDefault(t => t.ciudadID == originalDraftParentItart.documento.tercero.ciudadID);
                                                    // The remaining original line is charged freight
                                                    // with the supplier row whose city matches the draft
                                                    // document's tercero city. That row may be null when
                                                    // no row matches.
                                                    CalculateFreight(ocCore, originalDraftParentItart, cfg);
                                                    CalculateFreight(ocCore,newpurchasingItart, art);

                                                }
                                            }
                                            // An original line whose whole quantity moved to city
                                            // lines is removed from the draft.
                                            if (originalDraftParentItart.cantidadpres == 0)
                                            {
                                                ocCore.RemoveItart(originalDraftParentItart, false, true);
                                            }
                                        }
                                        else if (b2.Count() == 1)
                                        {
                                            // With a single city there is no split. The line keeps
                                            // its quantity and is repriced in place with that
                                            // city's cost and freight.
                                            var a2 = b2.Single();
                                            var vh = provartDetallesCiudades.First(t => t.ciudadID == a2.ciudadID);
                                            ocCore.setVrCosto(vh.vrcosto ?? 0, originalDraftParentItart, true);
                                            CalculateFreight(ocCore, originalDraftParentItart, vh);
                                        }
                                    }
                                }

                            }
                        }
                    }

                    // Each supplier's draft is returned whether or not any line was split.
                    listOfMultipleItart.Add(newDraftPurchaseOrder);
                }


                return listOfMultipleItart;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
