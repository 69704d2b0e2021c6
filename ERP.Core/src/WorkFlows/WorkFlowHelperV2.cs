/*
 * Records state changes for documents (documento) and their items (itart) and keeps each one's
 * list of past states. For each change it also adds a flujodoc row. The document-level path goes
 * either through tracked Entity Framework entities (ChangeStatusDocument, AddDocumentFlow) or
 * through one raw SQL batch (ChangeStatusDocumentDirectly). Item changes can also add or update
 * webhook log rows when the document's loyalty program appears in a company setting. The JSON
 * history from BuildStatusHistory and the state code from GetEquivalentStateForEstadofludoc feed
 * every path. The helper shares one UnitOfWorkEF context and caches the program list per instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ERP.Entities;
using ERP.Constants;
using Newtonsoft.Json;
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using Microsoft.EntityFrameworkCore;
using System.Text.Json;
using Fennetix.Common.Core;
using System.Data.Common;

namespace ERP.Core.WorkFlows
{
    /// <summary>
    /// Holds no transaction logic of its own. Every entity change goes into the injected unit of
    /// work's context, and the raw SQL runs on that context's database connection.
    /// </summary>
    public class WorkFlowHelperV2
    {
        /// <summary>
        /// Source of the shared context; the same instance is reused by every method in this
        /// helper.
        /// </summary>
        private readonly UnitOfWorkEF _unitOfWorkEF;
        /// <summary>
        /// Shorthand for the context; every query, tracked add and raw SQL command in this class
        /// goes through it.
        /// </summary>
        private ERPContext OC => _unitOfWorkEF.DC;
        /// <summary>
        /// Trimmed program IDs read from a company setting. The list stays null until the first
        /// ChangeStatusItart call that raises webhook events, then is reused for the life of this
        /// instance.
        /// </summary>
        private string[] fideProgramasValidosWebHook = null;

        public WorkFlowHelperV2(UnitOfWorkEF unitOfWorkEF)
        {
            _unitOfWorkEF = unitOfWorkEF;
        }
        /// <summary>
        /// Crea el JSOn con el histórico de estados del documento (la propiedad estadohistorico del doc)
        /// </summary>
        /// <param name="newState">Nuevo estado</param>
        /// <param name="historicalStateField">Contenido anterior de la propiedad estadohistorico</param>
        /// <returns>JSON a actualizar en la propiedad estadohistorico</returns>
        public string BuildStatusHistory(EstadoDocumento newState, string historicalStateField)
        {
            // An empty or null stored field starts a new, empty history.
            List<short> values = new List<short>();
            if (!string.IsNullOrEmpty(historicalStateField))
            {
                values = JsonConvert.DeserializeObject<List<short>>(historicalStateField);
            }
            // The history is a set kept in insertion order. If the stored text is "[3,5]" and the
            // new state's short value is 7, the result is "[3,5,7]". If the value is 5, the
            // original string is returned unchanged and is not reserialized.
            if(!values.Contains((short)newState))
            {
                values.Add((short)newState);
                historicalStateField = JsonConvert.SerializeObject(values);
            }
            return historicalStateField;
        }
        /// <summary>
        /// Builds an INSERT for one flujodoc row with values in the listed column order. Observac
        /// and usuario are appended to valores and referenced as {n} placeholders, so ExecuteSqlRaw
        /// sends them as parameters. The other values are written into the text. Placeholder
        /// numbers come from valores.Count, so the list may already hold earlier parameters.
        /// </summary>
        private string GetSQLCommandAddDocumentFlow(int documentoID, EstadoDocumento estado, DateTime? fecha, string observac, string usuario, List<object> valores, int? itartID = null)
        {
            var comando = new System.Text.StringBuilder();
            comando.AppendLine("INSERT INTO [dbo].[flujodoc]\r\n" +
                                        "           ([documentID]\r\n" +
                                        "           ,[itartID]\r\n" +
                                        "           ,[fechahora]\r\n" +
                                        "           ,[estado]\r\n" +
                                        "           ,[estadoi]\r\n" +
                                        "           ,[observac]\r\n" +
                                        "           ,[usuario]\r\n" +
                                        "           ,[empresaID])\r\n" +
                                        "     VALUES(\r\n           ");
            // The document ID fills documentID, the first column; the nullable item ID follows.
            comando.AppendLine($"{documentoID}");
            if (itartID.HasValue)
            {
                comando.AppendLine($",{itartID}");
            }
            else
            {
                comando.AppendLine($",NULL");
            }
            // With no date the server clock fills fechahora; otherwise the given date is written
            // as a literal without fractional seconds.
            if (!fecha.HasValue)
            {
                comando.AppendLine($",GETDATE()");
            }
            else
            {
                comando.AppendLine($",'{fecha.Value.ToString("yyyy-MM-ddTHH:mm:ss")}'");
            }
            // The text state code is only filled for document-level rows, as in AddDocumentFlow;
            // item-level rows get NULL in estado.
            string estadofludoc = (!itartID.HasValue)?GetEquivalentStateForEstadofludoc(estado):null;
            if (!string.IsNullOrEmpty(estadofludoc))
            {
                comando.AppendLine($",'{estadofludoc}'");
            }
            else
            {
                comando.AppendLine($",NULL");
            }
            // estadoi always stores the numeric enum value, whether the row is for a document or
            // an item.
            comando.AppendLine($",{Convert.ToInt32(estado)}");
            valores.Add(observac ?? string.Empty);
            // With an empty valores list, observac becomes {0} and a given usuario {1}; a null
            // observac is sent as an empty string.
            comando.AppendLine($",{{{valores.Count - 1}}}");
            if (!string.IsNullOrEmpty(usuario))
            {
                valores.Add(usuario);
                comando.AppendLine($",{{{valores.Count - 1}}}");
            }
            else
            {
                // Without a user, the SQL Server login name of the connection is recorded.
                comando.AppendLine($",SUSER_SNAME()");
            }            
            // The company ID is taken from the context at build time and written into the text.
            comando.AppendLine($",{OC.CurrentTransactionEnterpriseID}");

            comando.AppendLine($")");

            return comando.ToString();
        }

        /// <summary>
        /// Derives the order's state from its items by checking states in a fixed priority order
        /// and taking the first one any item holds. If no item matches any listed state, including
        /// when the list is empty, the order's current state is returned.
        /// </summary>
        public EstadoDocumento GetMinimiunStatusForDocumentInSalesOrderApprovalFlow(documento pedido, List<itart> its)
        {
            EstadoDocumento newStatus = (EstadoDocumento)pedido.estado;
            // Order matters: one item blocked for credit outweighs all others. For example, items
            // in Facturado and Pendiente give Pendiente, because Pendiente is checked first.
            if (its.Any(t => t.estado == (short)EstadoDocumento.BloqueadoPorCartera))
            {
                newStatus = EstadoDocumento.BloqueadoPorCartera;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.Pendiente))
            {
                newStatus = EstadoDocumento.Pendiente;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.EnProceso))
            {
                newStatus = EstadoDocumento.EnProceso;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.Confirmado))
            {
                newStatus = EstadoDocumento.Confirmado;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.EjecutaAprobComercial))
            {
                newStatus = EstadoDocumento.EjecutaAprobComercial;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.EjecutaAprobCartera))
            {
                newStatus = EstadoDocumento.EjecutaAprobCartera;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.AprobacionComercialPendiente))
            {
                newStatus = EstadoDocumento.AprobacionComercialPendiente;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.AprobacionCarteraPendiente))
            {
                newStatus = EstadoDocumento.AprobacionCarteraPendiente;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.AprobacionEspecial))
            {
                newStatus = EstadoDocumento.AprobacionEspecial;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.EntradaRecibidaFisica))
            {
                newStatus = EstadoDocumento.EntradaRecibidaFisica;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.Facturado))
            {
                newStatus = EstadoDocumento.Facturado;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.Aprobado))
            {
                newStatus = EstadoDocumento.Aprobado;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.Despachado))
            {
                newStatus = EstadoDocumento.Despachado;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.EnAlistamiento))
            {
                newStatus = EstadoDocumento.EnAlistamiento;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.EnRutado))
            {
                newStatus = EstadoDocumento.EnRutado;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.Entregado))
            {
                newStatus = EstadoDocumento.Entregado;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.DevuelvoInconformidad))
            {
                newStatus = EstadoDocumento.DevuelvoInconformidad;
            }
            
            return newStatus;
        }
        /// <summary>
        /// Maps the numeric document state to the text code stored in estadofludoc and
        /// flujodoc.estado. Any state not listed falls back to the SinEstado code instead of
        /// throwing.
        /// </summary>
        public string GetEquivalentStateForEstadofludoc(EstadoDocumento estado)
        {
            switch (estado)
            {
                case EstadoDocumento.AprobadoCartera:
                    return EstadosFludoc.AprobaCartera.Codigo;
                case EstadoDocumento.AprobadoComercial:
                    return EstadosFludoc.AprobaComercial.Codigo;
                case EstadoDocumento.Aprobado:
                    return EstadosFludoc.AprobadoCompleto.Codigo;
                case EstadoDocumento.CotizacionAFactura:
                    return EstadosFludoc.CotizacionAFactura.Codigo;
                case EstadoDocumento.PedidoAFactura:
                    return EstadosFludoc.PedidoAFactura.Codigo;
                case EstadoDocumento.PedidoPreFacturado:
                    return EstadosFludoc.PreFacturado.Codigo;
                case EstadoDocumento.PrefacturaFacturada:
                    return EstadosFludoc.PrefacturaFacturada.Codigo;
                case EstadoDocumento.PreFacturaRequerida:
                    return EstadosFludoc.PreFacturaRequerida.Codigo;
                case EstadoDocumento.TrasladoDeInventarioDespachado:
                    return EstadosFludoc.TrasladoDeInventarioDespachado.Codigo;
                case EstadoDocumento.DevuelvoInconformidad:
                    return EstadosFludoc.DevueltoInconformidad.Codigo;
                case EstadoDocumento.DivisionRequeridaDocumentoBodegaDual:
                    return EstadosFludoc.DocBodegaDual.Codigo;
                case EstadoDocumento.FlujoDeAprobacionPedidosEjecutado:
                    return EstadosFludoc.EjecutaAprobacion.Codigo;
                case EstadoDocumento.EnRutado:
                    return EstadosFludoc.EnRutado.Codigo;
                case EstadoDocumento.EntradaRecibidaFisica:
                    return EstadosFludoc.EntradaRecibidaFisica.Codigo;
                case EstadoDocumento.Entregado:
                    return EstadosFludoc.Entregado.Codigo;
                case EstadoDocumento.NoEntregado:
                    return EstadosFludoc.NoEntregado.Codigo;
                case EstadoDocumento.EntregadoParcial:
                    return EstadosFludoc.EntregadoParcial.Codigo;
                case EstadoDocumento.EnviadoAERPExterno:
                    return EstadosFludoc.EnviadoAERPExterno.Codigo;
                case EstadoDocumento.LegalizacionEnCurso:
                    return EstadosFludoc.LegalizacionEnCurso.Codigo;
                case EstadoDocumento.LegalizacionFinalizada:
                    return EstadosFludoc.LegalizacionFinalizada.Codigo;
                case EstadoDocumento.NoAprobado:
                    return EstadosFludoc.PedidoRechazado.Codigo;
                case EstadoDocumento.PreAprobadoVentapp:
                    return EstadosFludoc.PreAprobadoVentapp.Codigo;
                case EstadoDocumento.RecibidoDesdeMovil:
                    return EstadosFludoc.RecibidoEnServidor.Codigo;
                case EstadoDocumento.ReciboCajaInvalidado:
                    return EstadosFludoc.ReciboInvalidado.Codigo;
                case EstadoDocumento.ReciboCajaPosfechado:
                    return EstadosFludoc.ReciboPosfechado.Codigo;
                case EstadoDocumento.ReDespacho:
                    return EstadosFludoc.ReDespacho.Codigo;
                case EstadoDocumento.SegmentacionArticulosToxicosCompletada:
                    return EstadosFludoc.SegmentacionCompleta.Codigo;
                case EstadoDocumento.SeparacionFisicaIniciada:
                    return EstadosFludoc.SeparacionIniciada.Codigo;
                case EstadoDocumento.SeparacionFisicaEnChequeo:
                    return EstadosFludoc.SeparacionChequeo.Codigo;
                case EstadoDocumento.SeparacionFisicaConfirmada:
                    return EstadosFludoc.SeparacionConfirmada.Codigo;
                case EstadoDocumento.DocumentoConArticulosToxicos:
                    return EstadosFludoc.Toxico.Codigo;
                case EstadoDocumento.Woocommerce_cancelled:
                    return EstadosFludoc.Woocommerce_Cancelled.Codigo;
                case EstadoDocumento.Woocommerce_completed:
                    return EstadosFludoc.Woocommerce_Completed.Codigo;
                case EstadoDocumento.Woocommerce_failed:
                    return EstadosFludoc.Woocommerce_Failed.Codigo;
                case EstadoDocumento.Woocommerce_OnHold:
                    return EstadosFludoc.Woocommerce_OnHold.Codigo;
                case EstadoDocumento.Woocommerce_Pending:
                    return EstadosFludoc.Woocommerce_Pending.Codigo;
                case EstadoDocumento.Woocommerce_processing:
                    return EstadosFludoc.Woocommerce_Processing.Codigo;
                case EstadoDocumento.Woocommerce_refunded:
                    return EstadosFludoc.Woocommerce_Refunded.Codigo;
                default:
                    return EstadosFludoc.SinEstado.Codigo;
            }
        }
        /// <summary>
        /// Fills the fields shared by document and item flow rows. A missing date comes from the
        /// context's clock, and a null or empty user falls back to the context's current user; the
        /// state fields are left to the caller.
        /// </summary>
        private flujodoc CreateBaseDocumentFlow(documento doc, DateTime? fecha, string usuario, string observac, itart itartRela = null)
        {
            flujodoc flujodoc = new flujodoc();
            flujodoc.documento = doc;
            if (!fecha.HasValue)
            {
                fecha = OC.GetDateTime();
            }
            flujodoc.fechahora = fecha.Value;
            flujodoc.usuario = (!string.IsNullOrEmpty(usuario)) ? usuario : OC.CurrentUser;
            flujodoc.observac = observac;
            flujodoc.itart = itartRela;

            return flujodoc;
        }

        /// <summary>
        /// Adds a tracked flow row to the context and returns it. Nothing is written to the
        /// database until the context saves changes. An exception raised while building or adding
        /// the row is rethrown as an ApplicationException that wraps the cause.
        /// </summary>
        public flujodoc AddDocumentFlow(documento doc, EstadoDocumento estado, DateTime? fecha, string usuario, string observac, itart itartRela = null)
        {
            try
            {
                flujodoc flujodoc = CreateBaseDocumentFlow(doc, fecha, usuario, observac, itartRela);
                flujodoc.estadoi = (short)estado;
                // Item-level rows keep only the numeric state, matching the raw SQL path, which
                // writes NULL for them.
                if (itartRela == null)
                {
                    flujodoc.estado = GetEquivalentStateForEstadofludoc(estado);
                }
                OC.flujodoc.Add(flujodoc);
                return flujodoc;
            }
            catch (Exception exc)
            {
                throw new ApplicationException("Error agregando registro de estado de flujo de documento", exc);
            }
        }

        /// <summary>
        /// Changes one item's state, stamps its date and history, and adds an item-level flow row.
        /// Unless setJobEvent is false, it then adds or updates a webhook log row for the item when
        /// the document's program is listed. It returns true in every path that does not throw.
        /// </summary>
        public async Task<bool> ChangeStatusItart(documento doc, itart it, EstadoDocumento estado, string usuario, string observac, DateTime? fechahora = null, bool setJobEvent = true)
        {
            // Awaiting a zero delay completes at once, so the method runs synchronously.
            await Task.Delay(0);
            // A repeated request for the same state is a success with no flow row and no webhook
            // activity.
            if (it.estado == (short)estado)
            {
                // Si el documento ya se encuentra en el estado que se está solicitando lo tomamos como un éxito
                return true;
            }
            it.estado = (short)estado;
            // The state date is set before the flow row is added so both carry the same timestamp.
            it.fechaestado = fechahora ?? OC.GetDateTime();
            it.estadohistorico = BuildStatusHistory(estado, it.estadohistorico);

            AddDocumentFlow(doc, estado, it.fechaestado, usuario, observac, it);

            if (!setJobEvent)
                return true;

            if (fideProgramasValidosWebHook == null)
            {
                // The setting is read through a new UnitOfWorkEF wrapped around this same context,
                // split on commas, and trimmed. A value "1, 4" gives the IDs "1" and "4".
                fideProgramasValidosWebHook = new SpecialCompanySettings(new UnitOfWorkEF(OC), null, false).ProgramasFidelizaReportarWebHookValePro.Value.Split(',');
                fideProgramasValidosWebHook = fideProgramasValidosWebHook.Select(x => x.Trim()).ToArray();
            }

            // The match is on text, so the document's program ID is compared through ToString
            // against the trimmed entries.
            if (fideProgramasValidosWebHook.Contains(doc.fideprogramaID.ToString()))
            {
                // Any pending or queued webhook event for the item table is reused; FirstOrDefault
                // with no ordering picks an arbitrary one when several exist.
                var availableOrNewWebhookEvent = OC.WebhookEventStatus.Where(w => w.TableId == (short)TableColumnLabelMapping.ItArt && (w.Status == (int)WebhookEventStatusEnum.Pending || w.Status == (int)WebhookEventStatusEnum.InQueue)).FirstOrDefault();

                if (availableOrNewWebhookEvent == null)
                    throw new Exception("No se pudo desencadenar la notificación de estado");

                // At most one log row is kept per event and item: an existing one gets the latest
                // state, otherwise a new one is added.
                var wel = OC.WebhookEventStatusLog.FirstOrDefault(wel => wel.WebhookEventStatusId == availableOrNewWebhookEvent.Id && wel.RecordId == it.id);
                if (wel == null)
                {
                    var webhookEvent = new WebhookEventStatusLog
                    {
                        TenantId = 0,
                        RecordId = it.id,
                        Message = null,
                        Status = it.estado,
                        WebhookEventStatus = availableOrNewWebhookEvent,
                        WebhookEventStatusId = availableOrNewWebhookEvent.Id
                    };
                    OC.WebhookEventStatusLog.Add(webhookEvent);
                }
                else
                {
                    wel.Status = it.estado;
                    OC.WebhookEventStatusLog.Update(wel);
                }
            }

            return true;
        }

        /// <summary>
        /// Tracked-entity version of a document state change. It returns null when the document is
        /// already in the requested state, otherwise the new flow row. That row is only tracked
        /// until the context saves.
        /// </summary>
        public flujodoc ChangeStatusDocument(
            documento doc,
            EstadoDocumento estado,
            string usuario,
            string observac,
            DateTime? fechahora = null
        )
        {
            if (doc.estado == (short)estado)
            {
                // Si el documento ya se encuentra en el estado que se está solicitando lo tomamos como un éxito
                return null;
            }

            doc.estado = (short)estado;
            // The numeric state and its text code are kept in step on the document itself.
            doc.estadofludoc = GetEquivalentStateForEstadofludoc(estado);
            if (estado == EstadoDocumento.SeparacionFisicaConfirmada)
            {
                // la separación solo se confirma una vez            
                doc.separacionconfirmada = true;
            }
            // The same date is passed to AddDocumentFlow below, so the document and its flow row
            // match.
            doc.fechaestado = fechahora??OC.GetDateTime();
            doc.estadohistorico = BuildStatusHistory(estado, doc.estadohistorico);

            return AddDocumentFlow(doc, estado, doc.fechaestado, usuario, observac);
        }

        /// <summary>
        /// Changes a document's state with one raw SQL batch, an UPDATE plus the flow INSERT,
        /// without loading or tracking the entity. A tracked copy of the document in this context
        /// is therefore not refreshed. The return value is the affected-row count of that batch.
        /// </summary>
        public int ChangeStatusDocumentDirectly(int documentoID, 
                                                EstadoDocumento estado, 
                                                string usuario, 
                                                string observac)
        {
            var command = new StringBuilder();
            // Only id and the history are read; Single throws if no document has this ID.
            var targetDoc = OC.documento.Where(d => d.id == documentoID).Select(d => new { id = d.id, estadohistorico = d.estadohistorico }).Single();

            var estadohistorico = BuildStatusHistory(estado, targetDoc.estadohistorico);

            var estadoId = (short)estado;
            var estadofludoc = GetEquivalentStateForEstadofludoc(estado);
            // One timestamp from the context's clock is used for both fechaestado and the flow
            // row's fechahora.
            var fechaestado = OC.GetDateTime();
            // As in ChangeStatusDocument, confirming physical separation also sets
            // separacionconfirmada.
            if (estadoId == (short)EstadoDocumento.SeparacionFisicaConfirmada)
            {
                command.AppendLine($"UPDATE dbo.documento SET estado={estadoId}, estadofludoc='{estadofludoc}', fechaestado='{fechaestado.ToString("yyyy-MM-ddTHH:mm:ss")}', estadohistorico='{estadohistorico}',  separacionconfirmada=1 WHERE id = {documentoID};");
            }
            else
            {
                command.AppendLine($"UPDATE dbo.documento SET estado={estadoId}, estadofludoc='{estadofludoc}', fechaestado='{fechaestado.ToString("yyyy-MM-ddTHH:mm:ss")}', estadohistorico='{estadohistorico}' WHERE id = {documentoID};");
            }
            // The UPDATE has no placeholders, so observac and usuario become {0} and {1} in the
            // appended INSERT.
            var parametros = new List<object>();
            var flujodocCommand = GetSQLCommandAddDocumentFlow(documentoID, estado, fechaestado, observac, usuario, parametros);
            command.AppendLine(flujodocCommand);
            // The UPDATE and INSERT run as one command, and the count covers the batch rather than
            // the webhook insert below.
            int result = OC.Database.ExecuteSqlRaw(command.ToString(), parametros);

            // Only when the connection's database name contains this text, a pending
            // document-table webhook event is inserted after the state change.
            if(OC.Database.GetDbConnection().Database.Contains("cyrivik"))
            {
                WebhookEventStatus availableOrNewWebhookEvent = new WebhookEventStatus();
                availableOrNewWebhookEvent.ChangeOperation = "I";
                availableOrNewWebhookEvent.TenantId = 0;
                // CreatedAt uses the application machine's local clock, unlike fechaestado, which
                // comes from the context.
                availableOrNewWebhookEvent.CreatedAt = DateTime.Now;
                availableOrNewWebhookEvent.TableId = (short)TableColumnLabelMapping.Doc;
                availableOrNewWebhookEvent.Status = (int)WebhookEventStatusEnum.Pending;
                availableOrNewWebhookEvent.WebhookUrl = "/award-catalogs-api/api/v1/Awards/erp/awards";
                availableOrNewWebhookEvent.ProcessedAt = null;
                availableOrNewWebhookEvent.ResponseCode = null;
                // The document ID is stored as JSON text, so ID 1234 becomes "1234".
                availableOrNewWebhookEvent.ResponseContent = System.Text.Json.JsonSerializer.Serialize(targetDoc.id);
                availableOrNewWebhookEvent.RetryCount = 0;

                // Values follow the column list; the identity column is left to the server.
                string sqlIspwebhook = "insert into WebhookEventStatus (TenantId, CreatedAt, TableId, ChangeOperation, WebhookUrl, Status, ProcessedAt, ResponseCode, ResponseContent, RetryCount) Values({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9})";

                // The ten values bind in order to {0} through {9} as parameters; null ProcessedAt
                // and ResponseCode are sent as nulls.
                OC.Database.ExecuteSqlRaw(sqlIspwebhook,
                    availableOrNewWebhookEvent.TenantId,
                    availableOrNewWebhookEvent.CreatedAt,
                    availableOrNewWebhookEvent.TableId,
                    availableOrNewWebhookEvent.ChangeOperation,
                    availableOrNewWebhookEvent.WebhookUrl,
                    availableOrNewWebhookEvent.Status,
                    availableOrNewWebhookEvent.ProcessedAt,
                    availableOrNewWebhookEvent.ResponseCode,
                    availableOrNewWebhookEvent.ResponseContent,
                    availableOrNewWebhookEvent.RetryCount);
            }
            // Only the count from the state-change batch is returned; the webhook insert does not
            // affect it.
            return result;
        }
    }
}
