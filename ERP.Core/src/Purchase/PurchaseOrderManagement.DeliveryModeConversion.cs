/*
 * Converts an existing purchase order between warehouse delivery and direct dispatch by moving it
 * to another document type. It loads the order with its items and checks that every article has a
 * purchase agreement in the target mode. It also checks linked sales-order items for status
 * conflicts, then gives those items the new mode. Inside a database transaction it takes the next
 * consecutive number of the target type, recalculates costs and resets every purchase item to
 * pending through the workflow helper, saving everything at once. Exceptions raised inside the try
 * block are wrapped in an ApplicationException, while the earlier validation exceptions propagate
 * unchanged.
 */
using ERP.Constants;
using ERP.DAL;
using ERP.Entities;
using ERP.Core.Exceptions;
using ERP.Core.DatosExtra;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System;

using static ERP.Constants.ConstantsHelper;
using ERP.Entities.Results.Article;

namespace ERP.Core.Purchase
{
    public partial class PurchaseOrderManagement
    {
        /// <summary>
        /// convertirEnBodega true targets warehouse mode and false targets direct dispatch.
        /// createDocSaveManager builds the save manager used during cost recalculation, and
        /// notifyProgress, when supplied, receives progress messages.
        /// </summary>
        public async Task ConvertDirectBuyOrThatInWarehouseBuyAsync(string tipodocumentoAConvertir,
             string numerodocumentoAConvertir, bool convertirEnBodega, CreateDocSaveManager createDocSaveManager, Action<string> notifyProgress = null)
        {
            // Document numbers are stored as ten-digit zero-padded strings, so "123" becomes
            // "0000000123" before the lookup.
            numerodocumentoAConvertir = numerodocumentoAConvertir.PadLeft(10, '0');
            List<itart> originalPurchaseOrderItems = new();

            // The target document type comes from purchase parameters, with one type for warehouse
            // orders and another for direct orders.
            var tipoOrdenCompra = convertirEnBodega ? ParametrosCompra.TipodocOrdenCompraAprovisionaPedidoVenta.Value
                : ParametrosCompra.TipodocOrdenCompraDirectaAprovisionaPedidoVenta.Value;
            var tipodocnuevo = UoW.TipoDocRepo.GetById(tipoOrdenCompra);

            // Items are loaded with their article, used in error text, and with their links to
            // sales-order items. SingleOrDefault throws if more than one document matches the type
            // and number.
            documento documento = DC.documento
                    .Include(t => t.itarts)
                    .ThenInclude(t => t.articulo)
                    .Include(t => t.itarts)
                    .ThenInclude(t => t.itordcomprarelaitpedidos_itordcompraID)
                    .Where(d => d.tipo == tipodocumentoAConvertir && d.numero == numerodocumentoAConvertir).SingleOrDefault();

            if (documento == null)
                throw new ValidationException($"No existe el documento {tipodocumentoAConvertir}-{numerodocumentoAConvertir}");

            notifyProgress?.Invoke($"Cambiando modalidad {documento.tipo}-{documento.numero}");

            string tipoOldDoc = documento.tipo;
            string numeroOldDoc = documento.numero;

            // Type and number change only in memory here. This number is provisional and is
            // replaced inside the transaction once the consecutive has actually been incremented.
            documento.tipo = tipodocnuevo.codigo;
            documento.numero = tipodocnuevo.consec.ToString().PadLeft(10, '0');
            documento.despachodirecto = !convertirEnBodega;

            PurchaseOrderSupplierUtility supplier = new PurchaseOrderSupplierUtility(UoW, DelegateCreateUoW);
            // Best supplier costs are requested for the order's articles, passing the order's
            // current supplier terceroID1.
            List<ProvArtResult> provArtResults = await supplier.GetBestProductCostAmongMultipleSupplierAsync(
                documento.itarts.Select(t => t.articuloID).ToList(), documento.terceroID1);

            List<string> regsNotFound = new List<string>();
            foreach (var itcompra in documento.itarts)
            {
                if (convertirEnBodega)
                    itcompra.despachodirecto = null;
                else
                    itcompra.despachodirecto = true;

                // Warehouse mode leaves despachodirecto null, which GetValueOrDefault reads as
                // false, so it must match a supplier result with despachodirecto false; direct
                // mode needs one with true. Missing articles are collected so that a single
                // exception lists them all.
                if (!provArtResults.Any(t => t.articuloID == itcompra.articuloID && t.despachodirecto == itcompra.despachodirecto.GetValueOrDefault()))
                    regsNotFound.Add($"{itcompra.articuloID} - {itcompra.articulo.detalle}");
            }
            
            if (regsNotFound.Any())
                throw new ValidationException(
                    $"Se encontraron articulos que no tienen un acuerdo de compra válido para la modalidad de entrega: {(convertirEnBodega ? "Bodega" : "Directo")}. " +
                    $"Se debe crear un acuerdo de compra válido con el mismo proveedor: {documento.terceroID1} de la orden de compra actual. Los articulos son: {string.Join(",", regsNotFound.ToArray())}");


            foreach (var itart in documento.itarts.ToList())
            {
                notifyProgress?.Invoke($"Item: {itart.orden}, articuloID: {itart.articuloID}, Estado actual: {((EstadoDocumento)itart.estado).GetDescription()}");

                // Sales-order items linked to this purchase item are queried with their document's
                // customer and city and added to the shared list.
                List<int> relaItartsIDPedidoVenta = await UoW.ItOrdCompraRelaItPedidoRepo.GetItpedIdsAsync(itart.id);
                if (relaItartsIDPedidoVenta.Any())
                {
                    var itartsPedido = DC.itart
                        .Include(t => t.documento.tercero.ciudad)
                        .Where(itped => relaItartsIDPedidoVenta.Contains(itped.id));

                    originalPurchaseOrderItems.AddRange(itartsPedido);
                }

                foreach (var itped in originalPurchaseOrderItems)
                {
                    // Only linked sales-order items carrying ItartPedidoVentaCyrivikDatosExtra are
                    // checked. For those, any status different from the purchase item blocks the
                    // change.
                    if (DatosExtraHelper.FindObject<ItartPedidoVentaCyrivikDatosExtra>(itped.datosextra) != null && itped.estado != itart.estado)
                        throw new ValidationException(
                            $"No se puede cambiar la modalidad de entrega porque el item de compra: {itart.articuloID}, item: {itart.orden}, tiene uno o varios pedidos cuyo estado entra en conflicto con este cambio");
                }
            }

            notifyProgress?.Invoke($"Pedidos asociados a la orden de compra");
            // Linked sales-order items are tracked by the context, so the delivery mode set here
            // is persisted by the same SaveChangesAsync as the purchase order.
            foreach (var it in originalPurchaseOrderItems)
            {
                if (convertirEnBodega)
                    it.despachodirecto = null;
                else
                    it.despachodirecto = true;

                notifyProgress?.Invoke($"Item: {it.orden.ToString()}, articuloID: {it.articuloID}, estado: {((EstadoDocumento)it.estado).ToString()} ");
            }


            if (convertirEnBodega)
                notifyProgress?.Invoke($"OrdenCompra convertida a bodega, pedidos: {originalPurchaseOrderItems.Count}");
            else
                notifyProgress?.Invoke($"OrdenCompra convertida a directa, pedidos: {originalPurchaseOrderItems.Count}");


            try
            {
                // The counter increment, reload, number assignment and save share one transaction,
                // so a failure before Commit rolls back the consecutive too.
                using (var tran = DC.Database.BeginTransaction())
                {
                    await InitializePurchaseTransaction(documento);

                    // The consecutive is incremented in SQL rather than in memory, then the
                    // tracked entity is reloaded to read the stored value.
                    await DC.Database.ExecuteSqlRawAsync("UPDATE tipodoc SET consec += 1 WHERE codigo={0}", tipodocnuevo.codigo);

                    await DC.Entry(tipodocnuevo).ReloadAsync();

                    // The reloaded value is one past the number this order takes: if consec was
                    // 57, the update stores 58 and the order gets "0000000057".
                    var nconsec = tipodocnuevo.consec - decimal.One;
                    string numeroDocumento = nconsec.ToString().PadLeft(10, '0');

                    documento.numero = numeroDocumento;

                    IDocSaveManager docSaveManager = createDocSaveManager(UoW, documento);

                    notifyProgress?.Invoke($"Recalculando costos..");
                    await UpdateProductCostPerSupplierOnPurchaseOrder(documento, docSaveManager);

                    // Every item returns to Pendiente. The workflow helper receives the previous
                    // status and a reason naming the old and new mode, with security checks
                    // bypassed.
                    foreach (var itart in documento.itarts.ToList())
                    {
                        var estadoAnterior = (EstadoDocumento)itart.estado;
                        itart.estado = (short)EstadoDocumento.Pendiente;
                        var motivo = $"Cambio de modalidad de entrega, de {(convertirEnBodega ? "Directo" : "Bodega")} a {(convertirEnBodega ? "Bodega" : "Directo")}";
                        await WorkFlowHelper.ChangeStatusItart(DC, documento, itart, estadoAnterior, DC.CurrentUser, motivo, DC.GetDateTimeWithElapsedTime(-1), bypasssecurity: true);
                    }

                    await DC.SaveChangesAsync();
                    tran.Commit();
                }

                notifyProgress?.Invoke($"Finalizando cambio de modalidad a: {(convertirEnBodega ? "Bodega" : "Directa")}");                
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception.
                throw new ApplicationException("Error cambiando modalidad de entrega para la orden de compra", ex);
            }            
        }
    }
}
