/*
 * Changes the status of the selected purchase order lines and of the order itself, then saves the
 * order with a generated business process inside one database transaction. A closed order first
 * gets a new date and recalculated due dates. For each selected line that links to sales order
 * lines, an entry carries the new status to those lines through the process configuration saved
 * with the document.
 */
using ERP.Constants;
using ERP.Core.DocumentProcessor;
using ERP.DAL;
using ERP.Entities;
using Microsoft.EntityFrameworkCore.Storage;

namespace ERP.Core.Purchase;

public partial class PurchaseOrderManagement
{
    public async Task ChangeStatusPurchaseOrdenAsync(List<int> ItartIdsToChange, Action<string> notifyProgress, documento ordenCompra, CreateDocSaveManager createDocSaveManager,
        EstadoDocumento nuevoEstadodoc)
    {
        notifyProgress?.Invoke($"Cambiando estado: {ordenCompra.tipo}-{ordenCompra.numero}");
        if (ordenCompra.estado == EstadoDocumento.Cerrado)
        {
            var docCompra = DocCompraFactory.Create(ordenCompra, UoW, DelegateCreateUoW);
            ordenCompra.fecha = DC.GetDateTimeWithElapsedTime(-1);
            docCompra.RecalcularFechaVencimientoTodo();
        }

        var configProcessOrdenCompra = new DatosExtra.ConfiguracionProcesoOrdenCompra
        {
            TipoDocID = ordenCompra.tipo,
            NumeroDoc = ordenCompra.numero
        };
        var configOperationChangeStatusDocument = new ConfigurationOperationChangeStatusDocument();
        configProcessOrdenCompra.ConfigOperationChangeStatusDocument = configOperationChangeStatusDocument;


        var newStatusForItarts = new List<NewStatusForItart>();

        // ItartIdsToChange holds line orden values, not database ids, so they are mapped to ids to
        // fetch every sales order link in one query.
        var itartDbIdsToChange = ordenCompra.itarts.Where(t => ItartIdsToChange.Contains(t.orden)).Select(t => t.id).ToList();
        var itOrdeCompra = DC.itordcomprarelaitpedido.Where(t => itartDbIdsToChange.Contains(t.itordcompraID)).Select(t => new { t.itordcompraID, t.itpedID }).ToList();
        foreach (var it in ordenCompra.itarts.Where(t => ItartIdsToChange.Contains(t.orden)).ToList())
        {
            var changeStatusItart = await WorkFlowHelper.ChangeStatusItart(DC, ordenCompra, it, nuevoEstadodoc, DC.CurrentUser, null, DC.GetDateTimeWithElapsedTime(-1), true);

            // A line with no linked sales order line adds no entry, so the list can end up empty.
            var itartsPedidoVentaIds = itOrdeCompra.Where(t => t.itordcompraID == it.id).Select(t => t.itpedID).ToList();
            if (itartsPedidoVentaIds.Any())
            {
                newStatusForItarts.Add(new NewStatusForItart
                {
                    NewStatus = nuevoEstadodoc,
                    ItartsIDToApplyNewStatus = itartsPedidoVentaIds
                });
            }
        }

        // The document status is derived from all lines, unselected ones included, after the
        // selected lines have changed.
        var newMinimiumStatusDoc = WorkFlowHelper.GetMinimiunStatusForDocumentInSalesOrderApprovalFlow(ordenCompra, ordenCompra.itarts.ToList());
        // The document change is stamped with offset 500, while the lines use -1.
        WorkFlowHelper.ChangeStatusDocument(DC, ordenCompra, newMinimiumStatusDoc, DC.CurrentUser, null, DC.GetDateTimeWithElapsedTime(500));
        // This object was already attached to configProcessOrdenCompra, so the process created
        // next sees this list.
        configOperationChangeStatusDocument.NewStatusForItartsPedidoVentas = newStatusForItarts;

        var processesBussines = ERP.Core.DocumentProcessor.DocumentProcessUtil.CreateProcessBussines(configProcessOrdenCompra, DC.CurrentUser);
        var lstDocuProcessesGenerated = new List<proceso> {processesBussines};

        try
        {
            // Initialization and save run in one transaction; if either throws, Commit is skipped
            // and disposal rolls the work back.
            using (var transaction = DC.Database.BeginTransaction())
            {
                await InitializePurchaseTransaction(ordenCompra);

                await createDocSaveManager(UoW, ordenCompra).SaveDocumentAsync(docProcesos: lstDocuProcessesGenerated);

                transaction.Commit();
            }

            notifyProgress?.Invoke($"Finalizando cambio {ordenCompra.tipo}-{ordenCompra.numero}");
        }
        catch (Exception e)
        {
            // Any failure, including one from the final progress callback, is wrapped in this
            // exception.
            throw new ApplicationException("Error creando nueva orden de compra", e);
        }
    }
}
