/*
 * Uploads an inbound product transaction and the purchase orders behind its rows to DM7, keeping
 * the returned DM7 ids in additional fields. SendToDM7 exports each purchase order PDF and the
 * inbound recap into a temporary folder. It sends only the documents that have no stored id yet,
 * and updates the inbound document when one is already stored. Success or failure is reported
 * through a notification, and the folder is removed on every exit path. The other two methods pass
 * Webord inbound loading and mailbox reading on to DynaConnect.
 */
using DynaConnect;
using DynaConnect.DM7;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MiniExcelLibs;
using MiniExcelLibs.Attributes;
using MiniExcelLibs.OpenXml;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;

namespace ERP.Core.Helpers
{
    //---------------------------------------------------------------------------------------
    /// <summary>
    /// Create Dyna connect Helpers
    /// </summary>
    //---------------------------------------------------------------------------------------
    public static class DynaConnectHelpers
    {
        /// <summary>
        /// Tasks that sends to DM7
        /// </summary>
        /// <param name="inboundProductTransactionId">entity identifier</param>
        public static async Task SendToDM7(int inboundProductTransactionId)
        {
            //create a temp folder on temp path
            var workingDir = new DirectoryInfo(Path.Combine(Path.GetTempPath(), $"DynapackDM7{DateTime.Now.ToFileTime()}"));
            // The folder name carries the current file time, so each call gets its own folder. It
            // is deleted on the early return, after success and in the catch block.
            workingDir.Create();

            // Any exception from the database, the PDF exports or the DM7 calls ends up in the
            // catch below. It becomes an error notification, so the returned task still completes
            // normally.
            try
            {
                // All lookups and inserts below go through this one context, opened on the
                // currently selected connection string.
                using (var dbContext = new ERP.Database.ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Collects the DM7 ids that each later upload is linked to. It starts with the
                    // invoice id, then gains each purchase order's id in row order.
                    var relateds = new List<string>();
                    // Both table ids pick out the additional field definition named "DM7" on their
                    // own table. If no such definition exists, FirstOrDefault yields 0, and the
                    // lookups and inserts use 0.
                    var purchaseOrderTableId = PurchaseOrderModel.GetTableId();
                    var productTransactionTableId = DynaInboundProductTransactionModel.GetTableId();

                    //needed to check if pdf's have been exported already
                    var purchaseOrderAdditionalFieldDefinitionId = dbContext.AdditionalFieldDefinitions.Where(x => x.TableId == purchaseOrderTableId && x.Name == "DM7").Select(x => x.Id).FirstOrDefault();
                    var productTransactionAdditionalFieldDefinitionId = dbContext.AdditionalFieldDefinitions.Where(x => x.TableId == productTransactionTableId && x.Name == "DM7").Select(x => x.Id).FirstOrDefault();

                    //load inbound
                    var model = new DynaInboundProductTransactionModel(inboundProductTransactionId, dbContext, DynaInboundProductTransactionModel.DefaultIncludes);

                    //check required fields
                    if(string.IsNullOrEmpty(model.Entity.InvoiceNumber))
                    {
                        //delete local temp folder
                        workingDir.Delete(true);
                        // An inbound without an invoice number is skipped quietly: no upload and
                        // no notification.
                        return;
                    }

                    // The invoice id is derived from the supplier VAT number and the invoice
                    // number, and it becomes the first related entry.
                    var invoiceId = DM7Manager.GetInvoiceId(model.Entity.Supplier.VatNumber, model.Entity.InvoiceNumber);
                    relateds.Add(invoiceId);

                    // Each purchase order upload receives the relateds gathered so far. For
                    // example, the second order is linked to the invoice and the first order's id.
                    foreach(var row in model.DynaInboundProductTransactionRowModels)
                    {
                        //try to get purchase order id
                        var purchaseOrderId = dbContext.PurchaseOrderRows.Where(x => x.Id == row.PurchaseOrderRowId).Select(x => x.PurchaseOrderId).FirstOrDefault();
                        // FirstOrDefault gives 0 when the row has no matching purchase order row,
                        // so such rows are skipped.
                        if(((int?)purchaseOrderId).IsNullOrZero())
                            continue;

                        //export pdf
                        var pdfPath = await PurchaseOrderModel.Export(purchaseOrderId, workingDir.FullName);

                        //check if already sent
                        var dm7PurchaseOrderId = dbContext.AdditionalFields.Where(x => x.RecordId == purchaseOrderId && x.AdditionalFieldDefinitionId == purchaseOrderAdditionalFieldDefinitionId).Select(x => x.Value).FirstOrDefault();
                        // An empty stored value means this purchase order was never sent. Its PDF
                        // is exported on every run either way.
                        if (string.IsNullOrEmpty(dm7PurchaseOrderId))
                        {
                            //send purchase order
                            dm7PurchaseOrderId = DM7Manager.SendPurchaseOrder(purchaseOrderId, pdfPath, relateds);

                            //store id reference
                            var field = new AdditionalField { RecordId = purchaseOrderId, AdditionalFieldDefinitionId = purchaseOrderAdditionalFieldDefinitionId, Value = dm7PurchaseOrderId };
                            dbContext.AdditionalFields.Add(field);
                            // Saving right away means a later row pointing at the same purchase
                            // order finds the stored id and does not send it again. That order's
                            // id is then added to relateds a second time.
                            dbContext.SaveChanges();
                        }

                        //add to relateds
                        relateds.Add(dm7PurchaseOrderId);
                    }

                    //export pdf
                    var barcodesPath = await DynaInboundProductTransactionModel.ExportRecap(inboundProductTransactionId, workingDir.FullName);

                    //check if already sent
                    var dm7Id = dbContext.AdditionalFields.Where(x => x.RecordId == inboundProductTransactionId && x.AdditionalFieldDefinitionId == productTransactionAdditionalFieldDefinitionId).Select(x => x.Value).FirstOrDefault();
                    // The first run creates the inbound document with its relateds. Later runs
                    // only replace the recap file on the existing DM7 document, passing null
                    // instead of relateds.
                    if (string.IsNullOrEmpty(dm7Id))
                    {
                        //send inbound
                        dm7Id = DM7Manager.SendInbound(inboundProductTransactionId, barcodesPath, relateds);

                        //store id reference
                        var field = new AdditionalField { RecordId = inboundProductTransactionId, AdditionalFieldDefinitionId = productTransactionAdditionalFieldDefinitionId, Value = dm7Id };
                        dbContext.AdditionalFields.Add(field);
                        dbContext.SaveChanges();
                    }
                    else
                    {
                        //call update
                        DM7Manager.UpdateDocument(dm7Id, barcodesPath, null);
                    }

                    //all done
                    dbContext.SaveChanges();

                    //delete local temp folder
                    workingDir.Delete(true);

                    //send a notification
                    Domain.Components.Notification.NotificationManager.SendNotification(
                        1,
                        1,
                        $"[DM7] CARICAMENTO COMPLETATO",
                        $"IL DOCUMENTO {model.Entity.DocumentNumber} E' STATO INVIATO CORRETTAMENTE!",
                        false,
                        null,
                        false,
                        true);
                }
            }
            catch(Exception ex)
            {
                //delete local temp folder
                workingDir.Delete(true);

                //something went bad
                Domain.Components.Notification.NotificationManager.SendNotification(
                        1,
                        1,
                        $"[DM7] ERRORE CARICAMENTO",
                        ex.GetaAllMessagesString(),
                        false,
                        null,
                        false,
                        true);
            }
        }

        /// <summary>
        /// Task that loads dyna inbounds
        /// </summary>
        /// <param name="transactionTypeId">product transaction type identifier</param>
        public static async Task<List<ProductTransaction>> LoadDynaOrdInbounds(int transactionTypeId) => await DynaConnect.WebOrd.WebordManager.GetInbounds(transactionTypeId);

        /// <summary>
        /// Task that read all the messages in the last 10 days sent to the configured e-mail address
        /// </summary>
        public static async Task ReadLast10DaysMessage()
        {
            // The POP host, port, address and password all come from the Webord.MailSettings
            // application settings; the port is read as an int.
            DynaConnect.Components.MailRepository mailRepository = new DynaConnect.Components.MailRepository(
                                                                        Domain.Components.AppSettings.GetValue("Webord.MailSettings.POP"),
                                                                        Domain.Components.AppSettings.GetValue<int>("Webord.MailSettings.PopPort"),
                                                                        Domain.Components.AppSettings.GetValue("Webord.MailSettings.Sender"),
                                                                        Domain.Components.AppSettings.GetValue("Webord.MailSettings.Password"));
            // How far back messages are read is decided inside the repository method.
            await mailRepository.ReadLast10DaysMessage();
        }
    }
}
