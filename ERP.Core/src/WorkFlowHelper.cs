/*
 * Records state changes for documents (documento) and their item lines (itart), keeping each
 * record's current state, its JSON state history and an audit row in flujodoc in step. Two paths
 * exist. The tracked methods change entities and add flujodoc rows to the ERPContext, and leave
 * saving to the caller. The "Directly" methods build SQL text and run it at once with
 * ExecuteSqlRaw. Both paths turn the numeric EstadoDocumento into the older string code with
 * GetEquivalentStateForEstadofludoc. Some state changes also queue webhook rows when the
 * connection's database name matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ERP.Entities;
using ERP.Constants;
using ERP.DAL.Core;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace ERP.Core
{
    /// <summary>
    /// Holds no state: every member is static and works only on the ERPContext and entities passed
    /// in.
    /// </summary>
    public class WorkFlowHelper
    {
        /// <summary>
        /// Builds an unsaved flujodoc with no state fields set; AddDocumentFlow fills those in. A
        /// null fecha falls back to the context clock, and a null or empty usuario falls back to
        /// OC.CurrentUser.
        /// </summary>
        private static flujodoc CreateBaseDocumentFlow(ERPContext OC, documento doc, DateTime? fecha, string usuario, string observac, itart itartRela = null)
        {
            var flujodoc = new flujodoc
            {
                documento = doc,
            };

            if (!fecha.HasValue)
            {
                fecha = OC.GetDateTime();
            }


            flujodoc.fechahora = fecha.Value;

            flujodoc.usuario = !string.IsNullOrEmpty(usuario) ? usuario : OC.CurrentUser;

            flujodoc.observac = observac;

            flujodoc.itart = itartRela;

            return flujodoc;
        }

        /// <summary>
        /// Adds a flujodoc row to the context without saving it and returns it. estadoi always
        /// holds the numeric state. Any exception, including one from CreateBaseDocumentFlow, is
        /// rethrown as an ApplicationException that wraps the original.
        /// </summary>
        public static flujodoc AddDocumentFlow(ERPContext OC, documento doc, EstadoDocumento estado, DateTime? fecha, string usuario, string observac, itart itartRela = null)
        {
            try
            {
                var flujodoc = CreateBaseDocumentFlow(OC, doc, fecha, usuario, observac, itartRela);

                flujodoc.estadoi = (short)estado;

                // Only document-level rows get the string code; rows tied to an item leave
                // flujodoc.estado unset, and GetSQLCommandAddDocumentFlow repeats this rule.
                if (itartRela == null)
                {
                    flujodoc.estado = GetEquivalentStateForEstadofludoc(estado);
                }

                OC.flujodoc.Add(flujodoc);
                return flujodoc;
            }
            catch (Exception e)
            {
                throw new ApplicationException("Error agregando registro de estado de flujo de documento", e);
            }
        }

        /// <summary>
        /// Inserts the flow row immediately, outside the change tracker, so it does not wait for a
        /// SaveChanges call. Returns the row count that ExecuteSqlRaw reports for the insert.
        /// </summary>
        public static int AddDocumentFlowDirectly(ERPContext OC, int documentoID, EstadoDocumento estado, DateTime? fecha, string observac, string usuario, int? itartID = null)
        {
            var sql = GetSQLCommandAddDocumentFlow(OC, documentoID, estado, fecha, observac, usuario, itartID);
            // The parameter array always has two entries, so the {0} and {1} placeholders in the
            // text can always be resolved.
            var rowsAffected = OC.Database.ExecuteSqlRaw(sql, GetSQLParametersAddDocumentFlow(observac, usuario));

            return rowsAffected;
        }

        /// <summary>
        /// Builds an INSERT whose values are written one per line, in the same order as the column
        /// list. Only observac and usuario are left as the placeholders {0} and {1}; every other
        /// value is written into the text itself. ChangeStatusDocumentDirectly appends this text to
        /// its own UPDATE, so the two run as one batch.
        /// </summary>
        private static string GetSQLCommandAddDocumentFlow(ERPContext OC, int documentoID, EstadoDocumento estado, DateTime? fecha, string observac, string usuario, int? itartID = null)
        {
            var sbSQL = new StringBuilder();
            var prms = new List<object>();

            sbSQL.AppendLine(@"INSERT INTO [dbo].[flujodoc]
                                        ([documentID]
                                        ,[itartID]
                                        ,[fechahora]
                                        ,[estado]
                                        ,[estadoi]
                                        ,[observac]
                                        ,[usuario]
                                        ,[empresaID])
                                    VALUES(
                                           ");
            prms.Add(documentoID);
            sbSQL.AppendLine($"{documentoID}");

            // A missing itartID writes NULL, which makes the row a document-level entry.
            if (itartID.HasValue)
            {
                prms.Add(itartID);
                sbSQL.AppendLine($",{itartID}");
            }
            else
            {
                sbSQL.AppendLine(",NULL");
            }

            // With no date given, the server's GETDATE() is used. The tracked path uses
            // OC.GetDateTime() instead.
            if (!fecha.HasValue)
            {
                sbSQL.AppendLine(",GETDATE()");
            }
            else
            {
                prms.Add(fecha);
                // The date is written as a quoted literal with whole seconds, so any fraction of a
                // second is dropped.
                sbSQL.AppendLine($",'{fecha.Value.ToString("yyyy-MM-ddTHH:mm:ss")}'");
            }

            // Same rule as AddDocumentFlow: the string code is written only when no item is given.
            var estadoFludoc = !itartID.HasValue ? GetEquivalentStateForEstadofludoc(estado) : null;

            // Both a null and an empty code end up as SQL NULL.
            if (!string.IsNullOrEmpty(estadoFludoc))
            {
                prms.Add(estadoFludoc);
                sbSQL.AppendLine($",'{estadoFludoc}'");
            }
            else
            {
                sbSQL.AppendLine(",NULL");
            }

            prms.Add(Convert.ToInt32(estado));
            // The numeric enum value fills the estadoi column.
            sbSQL.AppendLine($",{Convert.ToInt32(estado)}");

            prms.Add(observac);
            // Bound to observac by GetSQLParametersAddDocumentFlow, which turns a null into an
            // empty string.
            sbSQL.AppendLine(",{0}");

            // An empty usuario writes SUSER_SNAME(), the SQL Server login name, not OC.CurrentUser
            // as the tracked path uses; the second parameter is then left unreferenced.
            if (!string.IsNullOrEmpty(usuario))
            {
                sbSQL.AppendLine(",{1}");
            }
            else
            {
                sbSQL.AppendLine($",SUSER_SNAME()");
            }

            prms.Add(OC.CurrentTransactionEnterpriseID);
            // The company column comes from the context's current transaction enterprise.
            sbSQL.AppendLine($",{OC.CurrentTransactionEnterpriseID}");
           
            sbSQL.AppendLine(")");

            return sbSQL.ToString();
        }

        /// <summary>
        /// The order must match the placeholders: index 0 is observac and index 1 is usuario. Nulls
        /// become empty strings.
        /// </summary>
        private static object[] GetSQLParametersAddDocumentFlow(string observac, string usuario)
        {
            return new object[] { observac ?? string.Empty, usuario ?? string.Empty };
        }

        /// <summary>
        /// Keeps the history as a JSON array of shorts that acts as a set in first-seen order. A
        /// null or empty field starts a new list. For example, "[1,5]" with state 7 becomes
        /// "[1,5,7]", while "[1,5]" with state 5 returns the original string unchanged.
        /// </summary>
        public static string BuildStatusHistory(EstadoDocumento newState, string historicalStateField)
        {
            var historicalState = new List<short>();

            if (!string.IsNullOrEmpty(historicalStateField))
            {               
                historicalState = JsonConvert.DeserializeObject<List<short>>(historicalStateField);

            }

            // When the state is already present, the input string is returned as it was, without
            // being serialized again.
            if (!historicalState.Contains((short)newState))
            {
                historicalState.Add((short)newState);

                historicalStateField = JsonConvert.SerializeObject(historicalState);
            }

            return historicalStateField;
        }

        /// <summary>
        /// Returns null and writes nothing when the document already has this state. Otherwise it
        /// updates the state, the string code, the state time and the history, then adds a
        /// document-level flow row. The flow row takes doc.fechaestado, so the document and its
        /// audit row carry the same time.
        /// </summary>
        public static flujodoc ChangeStatusDocument(ERPContext OC, documento doc, EstadoDocumento estado, string usuario, string observac, DateTime? fechahora = default(DateTime?))
        {
            if (doc.estado == (short)estado)
            {
                return null;
            }

            doc.estado = (short)estado;
            doc.estadofludoc = GetEquivalentStateForEstadofludoc(estado);

            // The confirmation flag is only ever set here, never cleared; a later change to
            // another state leaves it true.
            if (estado == EstadoDocumento.SeparacionFisicaConfirmada)
            {
                doc.separacionconfirmada = true;
            }

            // A caller-supplied time wins; otherwise the context clock is used.
            doc.fechaestado = fechahora ?? OC.GetDateTime();

            doc.estadohistorico = BuildStatusHistory(estado, doc.estadohistorico);

            return AddDocumentFlow(OC, doc, estado, doc.fechaestado, usuario, observac);

        }

        /// <summary>
        /// Does the same work as ChangeStatusDocument through raw SQL, in a single batch of UPDATE
        /// followed by INSERT. Unlike the tracked version it has no early exit, so calling it with
        /// the current state still writes a flow row. Returns the row count reported for the batch;
        /// the webhook insert below is not counted.
        /// </summary>
        public static int ChangeStatusDocumentDirectly(ERPContext OC, int documentoID, EstadoDocumento estado, string usuario, string observac)
        {
            var sqlCommand = new StringBuilder();

            // Loads only the id and history. Single throws if no document, or more than one, has
            // this id.
            var itemDocument = OC.documento.Where(d => d.id == documentoID).Select(d => new { d.id, d.estadohistorico }).Single();

            var historicalState = BuildStatusHistory(estado, itemDocument.estadohistorico);

            short newStatus = (short)estado;
            string newStatusFludoc = GetEquivalentStateForEstadofludoc(estado);
            // One timestamp is used for both fechaestado and the flow row's fechahora, so the two
            // agree.
            DateTime newStatusDateTime = OC.GetDateTime();

            // Mirrors ChangeStatusDocument: only the confirmed-separation state also sets
            // separacionconfirmada to 1.
            if (newStatus == (short)EstadoDocumento.SeparacionFisicaConfirmada)
            {
                sqlCommand.AppendLine($"UPDATE dbo.documento SET estado={newStatus}, estadofludoc='{newStatusFludoc}', fechaestado='{newStatusDateTime:yyyy-MM-ddTHH:mm:ss}', estadohistorico='{historicalState}',  separacionconfirmada=1 WHERE id = {documentoID};");
            }
            else
            {
                sqlCommand.AppendLine($"UPDATE dbo.documento SET estado={newStatus}, estadofludoc='{newStatusFludoc}', fechaestado='{newStatusDateTime:yyyy-MM-ddTHH:mm:ss}', estadohistorico='{historicalState}' WHERE id = {documentoID};");
            }

            // No itartID is passed, so the inserted row is document-level and carries the string
            // code.
            var sqlCommandAddDocumentFlow = GetSQLCommandAddDocumentFlow(OC, documentoID, estado, newStatusDateTime, observac, usuario);

            sqlCommand.AppendLine(sqlCommandAddDocumentFlow);

            // One parameter array serves the whole batch, because only the INSERT part uses {0}
            // and {1}.
            int rowsAffect = OC.Database.ExecuteSqlRaw(sqlCommand.ToString(), GetSQLParametersAddDocumentFlow(observac, usuario));

            #region cambios webhook
            // The webhook row is queued only when the connected database name contains "cyrivik".
            if (OC.Database.GetDbConnection().Database.Contains("cyrivik"))
            {
                // Describes a pending event with zero retries. The document id, serialized as a
                // JSON number, goes into ResponseContent.
                var webhookEventStatus = new WebhookEventStatus()
                {

                    ChangeOperation = "I",
                    TenantId = 0,
                    CreatedAt = DateTime.Now,
                    TableId = 5,
                    Status = (short)WebhookEventStatusEnum.Pending,
                    WebhookUrl = "/award-catalogs-api/api/v1/Awards/erp/awards",
                    ProcessedAt = null,
                    ResponseCode = null,
                    ResponseContent = System.Text.Json.JsonSerializer.Serialize(itemDocument.id),
                    RetryCount = 0
                };


                // All ten values are bound as parameters in the column order listed, so the
                // object's values are never written into the text.
                string sqlInsertWebhook = "insert into WebhookEventStatus (TenantId, CreatedAt, TableId, ChangeOperation, WebhookUrl, Status, ProcessedAt, ResponseCode, ResponseContent, RetryCount) Values({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9})";
                OC.Database.ExecuteSqlRaw(sqlInsertWebhook, webhookEventStatus.TenantId, webhookEventStatus.CreatedAt, webhookEventStatus.TableId, webhookEventStatus.ChangeOperation, webhookEventStatus.WebhookUrl, webhookEventStatus.Status, webhookEventStatus.ProcessedAt, webhookEventStatus.ResponseCode, webhookEventStatus.ResponseContent, webhookEventStatus.RetryCount);

            }
            // Returns only the count from the main batch; the webhook insert result is discarded.
            return rowsAffect;
            #endregion
        }

        /// <summary>
        /// Changes an item's state and adds an item-level flow row to the context. When
        /// notification applies, it also records the item's new state against a webhook event.
        /// Always returns true; any exception, including the one thrown when no event row exists,
        /// reaches the caller. By then the item changes are already tracked but not saved.
        /// </summary>
        public static async Task<bool> ChangeStatusItart(ERPContext OC, documento doc, itart it, EstadoDocumento estado, string usuario, string observac, DateTime? fechahora = default(DateTime?), bool setJobEvent = true)
        {
            try
            {
                // Task.Delay(0) completes at once, so everything after it runs synchronously.
                await Task.Delay(0);
                // Notification can be turned off by the caller. When it is left on, it still
                // happens only when the database name contains "cyrivik".
                if (setJobEvent)
                {
                    setJobEvent = OC.Database.GetDbConnection().Database.Contains("cyrivik");
                }



                // An unchanged state returns before any flow row or notification is made.
                if (it.estado == (short)estado)
                {
                    return true;
                }

                it.estado = (short)estado;
                it.fechaestado = fechahora ?? OC.GetDateTime();

                it.estadohistorico = BuildStatusHistory(estado, it.estadohistorico);

                // Passing the item makes the flow row item-level, so no string code is stored on
                // it.
                AddDocumentFlow(OC, doc, estado, it.fechaestado, usuario, observac, it);

            if (setJobEvent == false) { return true; }

            // Takes the first event row with TableId 6 that is Pending or Processed. No ordering
            // is applied, so any matching row may be chosen.
            var availableOrNewWebhookEvent = OC.WebhookEventStatus.FirstOrDefault(w => w.TableId == 6 && (w.Status == (short)WebhookEventStatusEnum.Pending || w.Status == (short)WebhookEventStatusEnum.Processed));


            if (availableOrNewWebhookEvent == null)
            {
                throw new Exception("No se pudo desencadenar la notificación de estado");
            }

            var specialCompanySettings = new SpecialCompanySettings(new DAL.Repositories.UnitOfWorkEF(OC));

            // The setting is a comma-separated list that is trimmed before comparing; "10, 22"
            // becomes "10" and "22". The document's program id is compared as text against these
            // entries.
            var companieProgramReplication = specialCompanySettings.ProgramasFidelizaReportarWebHookValePro.Value.Split(',').Select(x => x.Trim()).ToArray();
            if (!companieProgramReplication.Contains(doc.fideprogramaID.ToString()))
            {
                return true;
            }

            // At most one log row is kept per event and item. Repeated changes overwrite its
            // Status instead of adding rows.
            var webhookEventStatusLog = OC.WebhookEventStatusLog.FirstOrDefault(wel => wel.WebhookEventStatusId == availableOrNewWebhookEvent.Id && wel.RecordId == it.id);


            if (webhookEventStatusLog == null)
            {
                var webhookEventStatusLogNew = new WebhookEventStatusLog()
                {
                    TenantId = 0,
                    RecordId = it.id,
                    Message = null,
                    Status = (int)it.estado,
                    WebhookEventStatus = availableOrNewWebhookEvent,
                    WebhookEventStatusId = availableOrNewWebhookEvent.Id,
                };

                OC.WebhookEventStatusLog.Add(webhookEventStatusLogNew);
            }
            else
            {
                webhookEventStatusLog.Status = (int)it.estado;
                OC.WebhookEventStatusLog.Update(webhookEventStatusLog);
            }

            return true;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Finds the most recent flow row for the document whose numeric state differs from the
        /// document's current state. The filter is on documentID only, so item-level rows count
        /// too. With no such row, FirstOrDefault yields the enum's zero value, and that is
        /// returned. Query errors are wrapped in an ApplicationException.
        /// </summary>
        public static EstadoDocumento GetPreviousStateDocument(ERPContext OC, documento doc)
        {
            EstadoDocumento? devolverestado = null;

            try
            {
                devolverestado = OC.flujodoc
                            .Where(fl => fl.documentID == doc.id && fl.estadoi != fl.documento.estado)
                            .OrderByDescending(fl => fl.fechahora)
                            .Select(fl => (EstadoDocumento)fl.estadoi)
                            .FirstOrDefault();
            }
            catch (Exception e)
            {
                throw new ApplicationException("Error devolviendo estado de flujo anterior del documento", e);
            }

            return devolverestado.GetValueOrDefault();
        }

        /// <summary>
        /// For each item with tipoit 1, gathers the items whose ordenpadre equals its orden, with a
        /// missing ordenpadre read as 0. It sets the parent's state to the one
        /// GetMinimiunStatusForDocumentInSalesOrderApprovalFlow picks from them. Each call uses the
        /// default setJobEvent, so notification rules apply to every parent changed.
        /// </summary>
        public static async Task<bool> SincronizarEstadoItartsKit(ERPContext OC, documento doc, DateTime fechahora, string usuario)
        {

            foreach (var it in doc.itarts)
            {
                if (it.tipoit == 1)
                {
                    var itarts = doc.itarts.Where(t => t.ordenpadre.GetValueOrDefault(0) == it.orden).ToList();

                    // With no child items the list is empty, and the document's own state is used.
                    var estadoITART = GetMinimiunStatusForDocumentInSalesOrderApprovalFlow(doc, itarts);

                    await ChangeStatusItart(OC, doc, it, estadoITART, usuario, null, fechahora);
                }
            }

            return true;
        }

        /// <summary>
        /// Tracks the separate estadofactuprog field. It does not touch fechaestado or the history,
        /// but does add an item-level flow row. Returns true whether or not anything changed.
        /// </summary>
        public static bool ChangeStatusFactuPrograItart(ERPContext OC, documento doc, itart it, EstadoDocumento estado, string usuario, string observac, DateTime? fechahora = default(DateTime?))
        {
            if (it.estadofactuprog == (short)estado)
            {
                return true;
            }

            it.estadofactuprog = (short)estado;

            AddDocumentFlow(OC, doc, estado, fechahora ?? OC.GetDateTime(), usuario, observac, it);

            return true;
        }

        /// <summary>
        /// Returns null when estadofactuprog is already this state. The flow row takes the existing
        /// doc.fechaestado, which this method does not update, instead of the current time.
        /// </summary>
        public static flujodoc ChangeStatusFactuPrograDocument(ERPContext OC, documento doc, EstadoDocumento estado, string usuario, string observac, DateTime? fechahora = default(DateTime?))
        {
            if (doc.estadofactuprog == (short)estado)
            {
                return null;
            }
            doc.estadofactuprog = (short)estado;

            return AddDocumentFlow(OC, doc, estado, doc.fechaestado, usuario, observac);
        }

        /// <summary>
        /// Maps an older string code back to the enum. Each comparison lowercases both sides, so
        /// case is ignored, and the first match wins. Unknown codes give SinEstado, and a null
        /// input throws NullReferenceException on ToLower. Codes such as the pre-invoice ones,
        /// which GetEquivalentStateForEstadofludoc can produce, have no entry here and also come
        /// back as SinEstado.
        /// </summary>
        public static EstadoDocumento GetEquivalentStateForTheOldState(string estadofldoc)
        {
            if (estadofldoc.ToLower() == EstadosFludoc.AprobaCartera.Codigo.ToLower()) return EstadoDocumento.AprobadoCartera;
            if (estadofldoc.ToLower() == EstadosFludoc.AprobaComercial.Codigo.ToLower()) return EstadoDocumento.AprobadoComercial;
            if (estadofldoc.ToLower() == EstadosFludoc.AprobadoCompleto.Codigo.ToLower()) return EstadoDocumento.Aprobado;
            if (estadofldoc.ToLower() == EstadosFludoc.CotizacionAFactura.Codigo.ToLower()) return EstadoDocumento.CotizacionAFactura;
            if (estadofldoc.ToLower() == EstadosFludoc.DevueltoInconformidad.Codigo.ToLower()) return EstadoDocumento.DevuelvoInconformidad;
            if (estadofldoc.ToLower() == EstadosFludoc.DocBodegaDual.Codigo.ToLower()) return EstadoDocumento.DivisionRequeridaDocumentoBodegaDual;
            if (estadofldoc.ToLower() == EstadosFludoc.EjecutaAprobacion.Codigo.ToLower()) return EstadoDocumento.FlujoDeAprobacionPedidosEjecutado;
            if (estadofldoc.ToLower() == EstadosFludoc.EnRutado.Codigo.ToLower()) return EstadoDocumento.EnRutado;
            if (estadofldoc.ToLower() == EstadosFludoc.EntradaRecibidaFisica.Codigo.ToLower()) return EstadoDocumento.EntradaRecibidaFisica;
            if (estadofldoc.ToLower() == EstadosFludoc.Entregado.Codigo.ToLower()) return EstadoDocumento.Entregado;
            if (estadofldoc.ToLower() == EstadosFludoc.NoEntregado.Codigo.ToLower()) return EstadoDocumento.NoEntregado;
            if (estadofldoc.ToLower() == EstadosFludoc.EntregadoParcial.Codigo.ToLower()) return EstadoDocumento.EntregadoParcial;
            if (estadofldoc.ToLower() == EstadosFludoc.EnviadoAERPExterno.Codigo.ToLower()) return EstadoDocumento.EnviadoAERPExterno;
            if (estadofldoc.ToLower() == EstadosFludoc.LegalizacionEnCurso.Codigo.ToLower()) return EstadoDocumento.LegalizacionEnCurso;
            if (estadofldoc.ToLower() == EstadosFludoc.LegalizacionFinalizada.Codigo.ToLower()) return EstadoDocumento.LegalizacionFinalizada;
            if (estadofldoc.ToLower() == EstadosFludoc.NoAprobado.Codigo.ToLower()) return EstadoDocumento.NoAprobado;
            if (estadofldoc.ToLower() == EstadosFludoc.TrasladoDeInventarioDespachado.Codigo.ToLower()) return EstadoDocumento.TrasladoDeInventarioDespachado;
            if (estadofldoc.ToLower() == EstadosFludoc.PedidoAFactura.Codigo.ToLower()) return EstadoDocumento.PedidoAFactura;
            // Two codes, NoAprobado and PedidoRechazado, both map to NoAprobado.
            if (estadofldoc.ToLower() == EstadosFludoc.PedidoRechazado.Codigo.ToLower()) return EstadoDocumento.NoAprobado;
            if (estadofldoc.ToLower() == EstadosFludoc.PreAprobadoVentapp.Codigo.ToLower()) return EstadoDocumento.PreAprobadoVentapp;
            if (estadofldoc.ToLower() == EstadosFludoc.RecibidoEnServidor.Codigo.ToLower()) return EstadoDocumento.RecibidoDesdeMovil;
            if (estadofldoc.ToLower() == EstadosFludoc.ReciboInvalidado.Codigo.ToLower()) return EstadoDocumento.ReciboCajaInvalidado;
            if (estadofldoc.ToLower() == EstadosFludoc.ReciboPosfechado.Codigo.ToLower()) return EstadoDocumento.ReciboCajaPosfechado;
            if (estadofldoc.ToLower() == EstadosFludoc.ReDespacho.Codigo.ToLower()) return EstadoDocumento.ReDespacho;
            if (estadofldoc.ToLower() == EstadosFludoc.SegmentacionCompleta.Codigo.ToLower()) return EstadoDocumento.SegmentacionArticulosToxicosCompletada;
            if (estadofldoc.ToLower() == EstadosFludoc.SeparacionIniciada.Codigo.ToLower()) return EstadoDocumento.SeparacionFisicaIniciada;
            if (estadofldoc.ToLower() == EstadosFludoc.SeparacionChequeo.Codigo.ToLower()) return EstadoDocumento.SeparacionFisicaEnChequeo;
            if (estadofldoc.ToLower() == EstadosFludoc.SeparacionConfirmada.Codigo.ToLower()) return EstadoDocumento.SeparacionFisicaConfirmada;
            if (estadofldoc.ToLower() == EstadosFludoc.Toxico.Codigo.ToLower()) return EstadoDocumento.DocumentoConArticulosToxicos;
            if (estadofldoc.ToLower() == EstadosFludoc.Woocommerce_Cancelled.Codigo.ToLower()) return EstadoDocumento.Woocommerce_cancelled;
            if (estadofldoc.ToLower() == EstadosFludoc.Woocommerce_Completed.Codigo.ToLower()) return EstadoDocumento.Woocommerce_completed;
            if (estadofldoc.ToLower() == EstadosFludoc.Woocommerce_Failed.Codigo.ToLower()) return EstadoDocumento.Woocommerce_failed;
            if (estadofldoc.ToLower() == EstadosFludoc.Woocommerce_OnHold.Codigo.ToLower()) return EstadoDocumento.Woocommerce_OnHold;
            if (estadofldoc.ToLower() == EstadosFludoc.Woocommerce_Pending.Codigo.ToLower()) return EstadoDocumento.Woocommerce_Pending;
            if (estadofldoc.ToLower() == EstadosFludoc.Woocommerce_Processing.Codigo.ToLower()) return EstadoDocumento.Woocommerce_processing;
            if (estadofldoc.ToLower() == EstadosFludoc.Woocommerce_Refunded.Codigo.ToLower()) return EstadoDocumento.Woocommerce_refunded;
            return EstadoDocumento.SinEstado;
        }

        /// <summary>
        /// Maps the enum to the string code stored in estadofludoc and flujodoc.estado. Unlisted
        /// states give the SinEstado code. The Directly methods write the result straight into
        /// quoted SQL.
        /// </summary>
        public static string GetEquivalentStateForEstadofludoc(EstadoDocumento estado)
        {
            switch (estado)
            {
                case EstadoDocumento.AprobadoCartera: return EstadosFludoc.AprobaCartera.Codigo;
                case EstadoDocumento.AprobadoComercial: return EstadosFludoc.AprobaComercial.Codigo;
                case EstadoDocumento.Aprobado: return EstadosFludoc.AprobadoCompleto.Codigo;
                case EstadoDocumento.CotizacionAFactura: return EstadosFludoc.CotizacionAFactura.Codigo;
                case EstadoDocumento.PedidoAFactura: return EstadosFludoc.PedidoAFactura.Codigo;
                case EstadoDocumento.PedidoPreFacturado: return EstadosFludoc.PreFacturado.Codigo;
                case EstadoDocumento.PrefacturaFacturada: return EstadosFludoc.PrefacturaFacturada.Codigo;
                case EstadoDocumento.PreFacturaRequerida: return EstadosFludoc.PreFacturaRequerida.Codigo;
                case EstadoDocumento.TrasladoDeInventarioDespachado: return EstadosFludoc.TrasladoDeInventarioDespachado.Codigo;
                case EstadoDocumento.DevuelvoInconformidad: return EstadosFludoc.DevueltoInconformidad.Codigo;
                case EstadoDocumento.DivisionRequeridaDocumentoBodegaDual: return EstadosFludoc.DocBodegaDual.Codigo;
                case EstadoDocumento.FlujoDeAprobacionPedidosEjecutado: return EstadosFludoc.EjecutaAprobacion.Codigo;
                case EstadoDocumento.EnRutado: return EstadosFludoc.EnRutado.Codigo;
                case EstadoDocumento.EntradaRecibidaFisica: return EstadosFludoc.EntradaRecibidaFisica.Codigo;
                case EstadoDocumento.Entregado: return EstadosFludoc.Entregado.Codigo;
                case EstadoDocumento.NoEntregado: return EstadosFludoc.NoEntregado.Codigo;
                case EstadoDocumento.EntregadoParcial: return EstadosFludoc.EntregadoParcial.Codigo;
                case EstadoDocumento.EnviadoAERPExterno: return EstadosFludoc.EnviadoAERPExterno.Codigo;
                case EstadoDocumento.LegalizacionEnCurso: return EstadosFludoc.LegalizacionEnCurso.Codigo;
                case EstadoDocumento.LegalizacionFinalizada: return EstadosFludoc.LegalizacionFinalizada.Codigo;
                // NoAprobado writes the PedidoRechazado code, and GetEquivalentStateForTheOldState
                // reads that code back as NoAprobado.
                case EstadoDocumento.NoAprobado: return EstadosFludoc.PedidoRechazado.Codigo;
                case EstadoDocumento.PreAprobadoVentapp: return EstadosFludoc.PreAprobadoVentapp.Codigo;
                case EstadoDocumento.RecibidoDesdeMovil: return EstadosFludoc.RecibidoEnServidor.Codigo;
                case EstadoDocumento.ReciboCajaInvalidado: return EstadosFludoc.ReciboInvalidado.Codigo;
                case EstadoDocumento.ReciboCajaPosfechado: return EstadosFludoc.ReciboPosfechado.Codigo;
                case EstadoDocumento.ReDespacho: return EstadosFludoc.ReDespacho.Codigo;
                case EstadoDocumento.SegmentacionArticulosToxicosCompletada: return EstadosFludoc.SegmentacionCompleta.Codigo;
                case EstadoDocumento.SeparacionFisicaIniciada: return EstadosFludoc.SeparacionIniciada.Codigo;
                case EstadoDocumento.SeparacionFisicaEnChequeo: return EstadosFludoc.SeparacionChequeo.Codigo;
                case EstadoDocumento.SeparacionFisicaConfirmada: return EstadosFludoc.SeparacionConfirmada.Codigo;
                case EstadoDocumento.DocumentoConArticulosToxicos: return EstadosFludoc.Toxico.Codigo;
                case EstadoDocumento.Woocommerce_cancelled: return EstadosFludoc.Woocommerce_Cancelled.Codigo;
                case EstadoDocumento.Woocommerce_completed: return EstadosFludoc.Woocommerce_Completed.Codigo;
                case EstadoDocumento.Woocommerce_failed: return EstadosFludoc.Woocommerce_Failed.Codigo;
                case EstadoDocumento.Woocommerce_OnHold: return EstadosFludoc.Woocommerce_OnHold.Codigo;
                case EstadoDocumento.Woocommerce_Pending: return EstadosFludoc.Woocommerce_Pending.Codigo;
                case EstadoDocumento.Woocommerce_processing: return EstadosFludoc.Woocommerce_Processing.Codigo;
                case EstadoDocumento.Woocommerce_refunded: return EstadosFludoc.Woocommerce_Refunded.Codigo;
            }

            return EstadosFludoc.SinEstado.Codigo;
        }

        /// <summary>
        /// Picks one state for a group of items by checking the listed states in a fixed priority
        /// order; the first state held by any item wins. For example, items in AprobadoComercial
        /// and Entregado give AprobadoComercial, because it is checked earlier, and any item in
        /// NoAprobado gives NoAprobado. If no item holds a listed state, including when the list is
        /// empty, the order's own state is returned.
        /// </summary>
        public static EstadoDocumento GetMinimiunStatusForDocumentInSalesOrderApprovalFlow(documento pedido, List<itart> its)
        {
            EstadoDocumento estado = (EstadoDocumento)pedido.estado;

            if (its.Any(t => t.estado == (short)EstadoDocumento.NoAprobado))
            {
                estado = EstadoDocumento.NoAprobado;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.AprobadoCartera))
            {
                estado = EstadoDocumento.AprobadoCartera;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.FlujoDeAprobacionPedidosEjecutado))
            {
                estado = EstadoDocumento.FlujoDeAprobacionPedidosEjecutado;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.AprobadoComercial))
            {
                estado = EstadoDocumento.AprobadoComercial;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.SegmentacionArticulosToxicosCompletada))
            {
                estado = EstadoDocumento.SegmentacionArticulosToxicosCompletada;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.SeparacionFisicaIniciada))
            {
                estado = EstadoDocumento.SeparacionFisicaIniciada;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.SeparacionFisicaEnChequeo))
            {
                estado = EstadoDocumento.SeparacionFisicaEnChequeo;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.PedidoAFactura))
            {
                estado = EstadoDocumento.PedidoAFactura;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.CotizacionAFactura))
            {
                estado = EstadoDocumento.CotizacionAFactura;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.PedidoPreFacturado))
            {
                estado = EstadoDocumento.PedidoPreFacturado;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.PrefacturaFacturada))
            {
                estado = EstadoDocumento.PrefacturaFacturada;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.PreFacturaRequerida))
            {
                estado = EstadoDocumento.PreFacturaRequerida;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.EntradaRecibidaFisica))
            {
                estado = EstadoDocumento.EntradaRecibidaFisica;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.Aprobado))
            {
                estado = EstadoDocumento.Aprobado;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.DivisionRequeridaDocumentoBodegaDual))
            {
                estado = EstadoDocumento.DivisionRequeridaDocumentoBodegaDual;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.SeparacionFisicaConfirmada))
            {
                estado = EstadoDocumento.SeparacionFisicaConfirmada;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.EnRutado))
            {
                estado = EstadoDocumento.EnRutado;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.Entregado))
            {
                estado = EstadoDocumento.Entregado;
            }
            else if (its.Any(t => t.estado == (short)EstadoDocumento.DevuelvoInconformidad))
            {
                estado = EstadoDocumento.DevuelvoInconformidad;
            }

            return estado;
        }

        public static string GetEquivalentStatePellarel(EstadoDocumento estado)
        {
            return "";
        }

    }
}
