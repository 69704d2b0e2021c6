/*
 * Handles the send step for an outbound product transaction: label PDFs for new pallets, the
 * DecaLaw and Arxivar syncs that export the transaction PDF and upload it, and the email flow.
 * Pallet export works in two passes. The first asks the user about pallets whose labels are
 * printed externally and logs them. The second builds one PDF per remaining row. Both sync methods
 * build a fresh model of the transaction from the given context, export it through the type's PDF
 * template, and report failures as notifications and a false result rather than throwing. Send
 * collects the attachments behind a progress dialog, then opens the mail windows.
 */
using ERP.Core.Helpers;
using DynaConnect.JalvovikIO;
using DynaConnect.JalvovikIO.Requests.Deca;
using ERP.Core.Components;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities.Pdf;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using PdfSharp.Pdf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using PdfSharp.Pdf.IO;


namespace ERP.Core.ViewModels
{

	public partial class DynaOutboundProductTransactionEditViewModel : BaseEditViewModel<DynaOutboundProductTransactionModel, ProductTransaction>
	{
		
		
		
		/// <summary>
		/// Returns an empty list unless the deposit is UDC-handled. Rows whose product group needs
		/// a label are split by group. For external-printing groups the user picks pallets to log
		/// for printing. Every other labelled row goes to the overload below, which builds the
		/// label PDFs.
		/// </summary>
		private static async Task<List<string>> _exportNewPallets(
		  ERP.Core.Models.DynaOutboundProductTransactionModel model,
		  MetroWindow window)
		{
		  // Pallets queried through this context stay tracked, so setting HasBeenPrinted below is
		  // persisted by the SaveChanges call at the end of the external-label branch.
		  using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
		  {
		    if (model.Deposit.IsUdcHandled)
		    {
		      List<ProductTransactionRow> productTransactionRowsList = new List<ProductTransactionRow>();
		      List<ERP.Database.Pallet> externalPrintingLabels = new List<ERP.Database.Pallet>();
		      // The rows are read without tracking; only their Id and their product group (through
		      // the row model) are used here.
		      foreach (ProductTransactionRow productTransactionRow in dbContext.ProductTransactionRows.Where(x => x.ProductTransactionId == model.Entity.Id).AsNoTracking())
		      {
		        // The row model is created only to read product group flags and is disposed at the
		        // end of each iteration.
		        using (ERP.Core.Models.DynaOutboundProductTransactionRowModel rowModel = new ERP.Core.Models.DynaOutboundProductTransactionRowModel(productTransactionRow))
		        {
		          // Rows that fail either flag are skipped entirely: no prompt and no PDF.
		          if (rowModel.ProductGroup.IsUdcHandled && rowModel.ProductGroup.IsLabelRequired)
		          {
		            if (rowModel.ProductGroup.IsExternalLabelPrinting)
		            {
		              // This query is tracked, unlike the row query, so the pallets the user
		              // selects can be flagged and saved through dbContext.
		              List<ERP.Database.Pallet> pallets = dbContext.Pallets.Where(x => x.InboundProductTransactionRowId == productTransactionRow.Id && !x.HasBeenPrinted && !x.IsDeleted).ToList();
		              if (pallets.Any())
		              {
		                // Only the pallets the user selects are queued; an empty selection adds
		                // nothing for this row.
		                List<ERP.Database.Pallet> selectedPallets = await ERP.Core.UserControls.ApplicationFunctionalities.DialogsManager.PromptConfirmPrintLabelsWithSelect(window, pallets);
		                foreach (ERP.Database.Pallet pallet in selectedPallets)
		                  externalPrintingLabels.Add(pallet);
		              }
		            }
		            else
		            {
		              // Non-external rows are collected so that their pallets get label PDFs
		              // generated by the second overload.
		              productTransactionRowsList.Add(productTransactionRow);
		            }
		          }
		        }
		      }

		      if (externalPrintingLabels.Any())
		      {
		        MetroDialogSettings settings = new MetroDialogSettings
		        {
		          AffirmativeButtonText = "Pdf",
		          NegativeButtonText = Properties.Resources.Default_Tooltips_Print_Text
		        };
		        // The affirmative button is labelled "Pdf" and the negative button uses the print
		        // tooltip text.
		        MessageDialogResult result = await DialogManager.ShowMessageAsync(window, Properties.Resources.Entities_BomDetail_Properties_LabelType_Label, string.Empty, MessageDialogStyle.AffirmativeAndNegative, settings);
		        DrDataTransferClass transferClass = DrDataTransferClass.ExternalLabelPrint;
		        // Only the affirmative answer selects the PDF class; the negative button or any
		        // other result keeps the print class set above.
		        if (result == MessageDialogResult.Affirmative)
		          transferClass = DrDataTransferClass.ExternalLabelPdf;
		        foreach (ERP.Database.Pallet pallet in externalPrintingLabels)
		        {
		          // Each pallet is marked and logged with the chosen transfer class, and all of
		          // them are saved together by the single SaveChanges that follows.
		          pallet.HasBeenPrinted = true;
		          SyncDataLog.Write(dbContext, transferClass, pallet.Id, null, false, null);
		        }
		        dbContext.SaveChanges();
		      }

		      // Runs after the external pallets are saved, on its own context, starting from the
		      // first collected row.
		      return await _exportNewPallets(productTransactionRowsList, 0);
		    }
		    // A deposit that is not UDC-handled yields no files.
		    return new List<string>();
		  }
		}

		/// <summary>
		/// Builds one label PDF per row, from that row's pallets that are not yet downloaded,
		/// printed or deleted, then marks those pallets printed. Rows before index are skipped.
		/// Rows with no matching pallets add no file, so for three rows where only the second has
		/// pallets the result holds one path.
		/// </summary>
		private static async Task<List<string>> _exportNewPallets(
		  List<ProductTransactionRow> productTransactionRows,
		  int index)
		{
		  using (ErpDatabaseContainer erpDb = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
		  {
		    erpDb.Configuration.LazyLoadingEnabled = true;
		    List<string> files = new List<string>();
		    while (index < productTransactionRows.Count)
		    {
		      int productTransactionRowId = productTransactionRows[index].Id;
		      // An untracked snapshot feeds the exporter; the models built from it are not tied to
		      // this context.
		      List<ERP.Database.Pallet> palletList = erpDb.Pallets
		        .Where(x => x.InboundProductTransactionRowId == productTransactionRowId && !x.HasBeenDownloaded && !x.HasBeenPrinted && !x.IsDeleted)
		        .AsNoTracking()
		        .ToList();
		      if (palletList.Any())
		      {
		        // Each qualifying row gets a new exporter and its own set of pallet models, so one
		        // row's data never mixes into another row's file.
		        PdfExporter<ProductTransactionRowPallet> pdfExporter = new PdfExporter<ProductTransactionRowPallet>();
		        List<ERP.Core.Models.DynaInboundProductTransactionRowPalletModel> row_pallet = new List<ERP.Core.Models.DynaInboundProductTransactionRowPalletModel>();
		        foreach (ERP.Database.Pallet pallet in palletList)
		        {
		          row_pallet.Add(new ERP.Core.Models.DynaInboundProductTransactionRowPalletModel(new ProductTransactionRowPallet()
		          {
		            ProductTransactionRowId = productTransactionRowId,
		            PalletId = pallet.Id,
		            Quantity = pallet.Quantity
		          }));
		        }
		        pdfExporter.DataSource = row_pallet;
		        // The template is picked by its type name, so every row's PDF uses the same
		        // template.
		        using (ERP.Core.Models.PdfTemplateModel pdfTemplateModel = new ERP.Core.Models.PdfTemplateModel(erpDb.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "ProductTransactionRowPallet")))
		        {
		          // The export returns the generated file's path, which is added to the list
		          // returned to the caller.
		          string file = await global::ERP.Domain.Components.Exporter.Exporter.ExportTask(pdfExporter, pdfTemplateModel, null, null, new System.Progress<int>(), false, true);
		          files.Add(file);
		        }
		        // The row models are disposed and the list cleared before the pallets are flagged.
		        foreach (ERP.Core.Models.DynaInboundProductTransactionRowPalletModel productTransactionRowPalletModel in row_pallet)
		          productTransactionRowPalletModel.Dispose();
		        row_pallet.Clear();
		        // The snapshot above is untracked, so the same filter is queried again as tracked
		        // entities; only these can be flagged and saved by erpDb.
		        foreach (ERP.Database.Pallet local in erpDb.Pallets.Where(x => x.InboundProductTransactionRowId == productTransactionRowId && !x.HasBeenDownloaded && !x.HasBeenPrinted && !x.IsDeleted))
		          local.HasBeenPrinted = true;
		      }
		      index++;
		    }
		    // Flags for all rows are saved in one call at the end; an exception earlier in the
		    // loop leaves none of them saved.
		    await erpDb.SaveChangesAsync();
		    return files;
		  }
		}
		
		
		 /// <summary>
		 /// Exports the transaction PDF and uploads it with its metadata. Returns false when
		 /// DecaLaw is disabled, when the export fails or yields no path, when authentication
		 /// fails, when the upload returns nothing, or when the upload throws. Returns true after a
		 /// response arrives, even one flagged as non-compliant.
		 /// </summary>
		 public static async System.Threading.Tasks.Task<bool> DecaLawSync(ERP.Core.Models.DynaOutboundProductTransactionModel model, ERP.Database.ErpDatabaseContainer sourceDbContext)
        {
            if (!global::DynaConnect.JalvovikIO.JalvovikIOManager.IsDecaLawEnabled)
            {
                return false;
            }

            string decaPdfPath = string.Empty;
            global::ERP.Core.Models.DynaOutboundProductTransactionModel decaModel = null;

            try
            {
                // A separate model is loaded from sourceDbContext with DefaultIncludes for the
                // export; it is disposed on every exit path below.
                decaModel = new global::ERP.Core.Models.DynaOutboundProductTransactionModel(
                    model.Entity.Id,
                    sourceDbContext,
                    global::ERP.Core.Models.DynaOutboundProductTransactionModel.DefaultIncludes);

                // The exporter takes a sequence, so the single model is wrapped in a one-item
                // list.
                System.Collections.Generic.IEnumerable<global::ERP.Core.Models.DynaOutboundProductTransactionModel> items = new System.Collections.Generic.List<global::ERP.Core.Models.DynaOutboundProductTransactionModel>
                {
                    decaModel
                };

                global::ERP.Domain.Components.Exporter.FormatExporter.PdfExporter<global::ERP.Database.ProductTransaction> exporter =
                    new global::ERP.Domain.Components.Exporter.FormatExporter.PdfExporter<global::ERP.Database.ProductTransaction>
                    {
                        DataSource = items
                    };

                global::ERP.Database.PdfTemplate pdfTemplateEntity = null;
                // A template set on the transaction type (Id neither null nor zero) takes
                // priority; otherwise the template whose type is named "ProductTransaction" is
                // used.
                if (!model.TransactionTypeModel.Entity.PdfTemplateId.IsNullOrZero())
                {
                    pdfTemplateEntity = sourceDbContext.PdfTemplates.FirstOrDefault(x => x.Id == model.TransactionTypeModel.Entity.PdfTemplateId);
                }
                else
                {
                    pdfTemplateEntity = sourceDbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "ProductTransaction");
                }

                // The attachment type's AbsoluteBasePath is passed to the export; if no attachment
                // type matches, null is passed instead.
                global::ERP.Database.AttachmentType attachmentType = sourceDbContext.AttachmentTypes.FirstOrDefault(
                    x => x.Name == "OutboundProductTransaction");

                using (global::ERP.Core.Models.PdfTemplateModel pdfTemplateModel = new global::ERP.Core.Models.PdfTemplateModel(pdfTemplateEntity))
                {
                    decaPdfPath = await global::ERP.Domain.Components.Exporter.Exporter.ExportTask(
                        exporter,
                        pdfTemplateModel,
                        attachmentType?.AbsoluteBasePath,
                        null,
                        new System.Progress<int>(),
                        false,
                        true);
                }

                // The page count argument is the item count, which is always 1 here.
                global::ERP.Domain.Utilities.Pdf.PdfUtils.SetPageNumbers(decaPdfPath, items.Count(), global::ERP.Core.App.Resources);
            }
            catch (System.Exception)
            {
                // Export failures dispose the model, raise an error notification and return false
                // before any network call is made.
                decaModel?.Dispose();
                global::ERP.Domain.Components.NotificationAlert.NotificationAlertManager.Send("Attenzione", "Errore Pdf DeCA", Notification.Wpf.NotificationType.Error, "");
                return false;
            }

            // An empty path ends the sync quietly: no notification and no upload.
            if (string.IsNullOrEmpty(decaPdfPath))
            {
                decaModel?.Dispose();
                return false;
            }

            try
            {
                // A failed authentication returns false without a notification; the finally block
                // still disposes the model.
                bool auth = await global::DynaConnect.JalvovikIO.Api.Authenticate();
                if (!auth)
                {
                    return false;
                }

                FileInfo payload_info = new FileInfo(decaPdfPath);
                // Building the payload also rewrites the PDF's metadata in place, so it must run
                // before the file is handed to Create.
                global::DynaConnect.JalvovikIO.Requests.Deca.DecaLawDocument payload = BuildDecaLawDocument(model, payload_info);

                global::DynaConnect.JalvovikIO.Requests.Deca.DecaLawDocumentResult response =
                    await global::DynaConnect.JalvovikIO.Requests.Deca.Helper.Create(payload, decaPdfPath);

                // A null response counts as a failed send and raises the same error notification
                // as an exception.
                if (response == null)
                {
                    global::ERP.Domain.Components.NotificationAlert.NotificationAlertManager.Send("Attenzione", "Errore Invio DeCA", Notification.Wpf.NotificationType.Error, "");
                    return false;
                }

                // Non-compliance only warns, and only when issues are listed. For issues "a" and
                // "b" the message ends in "a, b", and the method still returns true.
                if (!response.isCompliant && response.issues != null && response.issues.Any())
                {
                    global::ERP.Domain.Components.NotificationAlert.NotificationAlertManager.Send(
                        "Attenzione",
                        "DeCA incompleto: " + string.Join(", ", response.issues),
                        Notification.Wpf.NotificationType.Warning,
                        "");
                }

                return true;
            }
            catch (System.Exception)
            {
                global::ERP.Domain.Components.NotificationAlert.NotificationAlertManager.Send("Attenzione", "Errore Invio DeCA", Notification.Wpf.NotificationType.Error, "");
                return false;
            }
            finally
            {
                decaModel?.Dispose();
            }
        }

        /// <summary>
        /// Fills the request from the transaction model and the PDF's file info, then stamps the
        /// same values into the PDF's document info. If stamping throws, the exception is swallowed
        /// and the document is returned unchanged.
        /// </summary>
        private static global::DynaConnect.JalvovikIO.Requests.Deca.DecaLawDocument BuildDecaLawDocument(global::ERP.Core.Models.DynaOutboundProductTransactionModel model, System.IO.FileInfo info)
        {
            global::DynaConnect.JalvovikIO.Requests.Deca.DecaLawDocument document = new global::DynaConnect.JalvovikIO.Requests.Deca.DecaLawDocument
            {
                hash = model.HashLink,
                productTransactionId = model.Entity.Id,
                documentNumber = model.Entity.DocumentNumber,
                documentDate = model.Entity.DocumentDate,
                printedAt = System.DateTime.UtcNow,
                sourceSystem = "jalvovik-erp",
                url = model.JalvovikURL,
                pdf = new global::DynaConnect.JalvovikIO.Requests.Deca.DecaLawPdfMeta
                {
                    // The title is the document number, a dash, and the date in dd/MM/yyyy form,
                    // for example number 45 gives "45 - " followed by the date.
                    title = string.Format("{0} - {1:dd/MM/yyyy}", model.Entity.DocumentNumber, model.Entity.DocumentDate),
                    creationDate = info.CreationTimeUtc,
                    modDate = info.LastWriteTimeUtc,
                    fileName = info.Name
                },
                data = new global::DynaConnect.JalvovikIO.Requests.Deca.DecaLawData
                {
                    // With no carrier, or a carrier whose field is null, each value falls back to
                    // the supplier's name or VAT number.
                    carrierName = model.Carrier?.Description ?? model.Supplier.Name1,
                    carrierVatNumber = model.Carrier?.VatNumber ?? model.Supplier.VatNumber,
                    holderName = model.HolderName,
                    holderCode = model.HolderCode,
                    holderVatNumber = model.HolderVatNumber,
                    depositDescription = model.Deposit?.Description,
                    depositAddress = model.Deposit?.Address,
                    depositCap = model.Deposit?.Cap,
                    depositCityName = model.Deposit?.City?.Name,
                    depositProvinceCode = model.Deposit?.City?.Province?.Code,
                    destinationName = model.HolderDestinationPointNameAsync,
                    destinationAddress = model.HolderDestinationPointAddressAsync,
                    destinationLocation = model.HolderDestinationPointLocationAsync,
                    appearanceDescription = model.Appearance?.Description,
                    grossWeight = model.GrossWeight,
                    netWeight = model.NetWeight,
                    transportDateTime = model.TransportDateTime,
                    licensePlate = model.LicensePlate,
                    trailerLicensePlate = model.TrailerLicensePlate
                }
            };

            try
            {
                // The file is opened for modification and saved back to the same path, so the
                // uploaded file carries these entries.
                global::PdfSharp.Pdf.PdfDocument pdfDocument = PdfSharp.Pdf.IO.PdfReader.Open(info.FullName, global::PdfSharp.Pdf.IO.PdfDocumentOpenMode.Modify);
                pdfDocument.Info.Title = document.documentNumber;
                // The author comes from the WebApp.DecaCompany application setting.
                pdfDocument.Info.Author = AppSettings.GetValue<string>("WebApp.DecaCompany");
                pdfDocument.Info.Creator = "jalvovik-erp";
                pdfDocument.Info.Elements.SetString("/documentNumber", document.documentNumber);
                pdfDocument.Info.Elements.SetString("/documentDate", string.Format("{0:dd/MM/yyyy}", document.documentDate));
                // SpecifyKind only changes the Kind flag and does not convert the value, so the
                // formatted day is that of the UTC time set above.
                pdfDocument.Info.Elements.SetString("/printedAt", string.Format("{0:dd /MM/yyyy}", System.DateTime.SpecifyKind(document.printedAt.Value, System.DateTimeKind.Local)));
                pdfDocument.Info.Elements.SetString("/carrierName", document.data.carrierName);
                pdfDocument.Info.Elements.SetString("/carrierVatNumber", document.data.carrierVatNumber);
                pdfDocument.Info.Elements.SetString("/holderName", document.data.holderName);
                pdfDocument.Info.Elements.SetString("/holderCode", document.data.holderCode);
                pdfDocument.Info.Elements.SetString("/holderVatNumber", document.data.holderVatNumber);
                pdfDocument.Info.Elements.SetString("/depositDescription", document.data.depositDescription);
                pdfDocument.Info.Elements.SetString("/depositAddress", document.data.depositAddress);
                pdfDocument.Info.Elements.SetString("/depositCap", document.data.depositCap);
                pdfDocument.Info.Elements.SetString("/depositCityName", document.data.depositCityName);
                pdfDocument.Info.Elements.SetString("/depositProvinceCode", document.data.depositProvinceCode);
                pdfDocument.Info.Elements.SetString("/destinationName", document.data.destinationName);
                pdfDocument.Info.Elements.SetString("/destinationAddress", document.data.destinationAddress);
                pdfDocument.Info.Elements.SetString("/destinationLocation", document.data.destinationLocation);
                pdfDocument.Info.Elements.SetString("/appearanceDescription", document.data.appearanceDescription);
                // N2 gives two decimals with culture-dependent separators; under en-US, 1234.5
                // becomes 1,234.50.
                pdfDocument.Info.Elements.SetString("/grossWeight", string.Format("{0:N2}", document.data.grossWeight));
                pdfDocument.Info.Elements.SetString("/netWeight", string.Format("{0:N2}", document.data.netWeight));
                pdfDocument.Info.Elements.SetString("/transportDateTime", string.Format("{0:dd/MM/yyyy HH:mm}", document.data.transportDateTime));
                pdfDocument.Info.Elements.SetString("/licensePlate", document.data.licensePlate);
                pdfDocument.Info.Elements.SetString("/trailerLicensePlate", document.data.trailerLicensePlate);
                // Any failure while opening, stamping or saving skips the rest of this block; the
                // returned document is unaffected.
                pdfDocument.Save(info.FullName);
            }
            catch (System.Exception)
            {
            }

            return document;
        }

        /// <summary>
        /// Exports the transaction PDF the same way as DecaLawSync and sends it to Arxivar under
        /// the transaction Id. Returns false when Arxivar is not connected, when the export fails
        /// or yields no path, or when sending fails or returns false.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> ArxivarSync(ERP.Core.Models.DynaOutboundProductTransactionModel model, ERP.Database.ErpDatabaseContainer sourceDbContext)
        {
            if (global::DynaConnect.Arxivar.ArxivarManager.IsConnected)
            {
                string arxivarPdfPath = string.Empty;
                try
                {
                    System.Collections.Generic.IEnumerable<global::ERP.Core.Models.DynaOutboundProductTransactionModel> items = new System.Collections.Generic.List<global::ERP.Core.Models.DynaOutboundProductTransactionModel>
                    {
                        // A separate model is loaded with DefaultIncludes for the export; it is
                        // disposed after the page numbers are set.
                        new global::ERP.Core.Models.DynaOutboundProductTransactionModel(
                        model.Entity.Id,
                        sourceDbContext,
                            global::ERP.Core.Models.DynaOutboundProductTransactionModel.DefaultIncludes)
                    };

                    global::ERP.Domain.Components.Exporter.FormatExporter.PdfExporter<global::ERP.Database.ProductTransaction> exporter =
                        new global::ERP.Domain.Components.Exporter.FormatExporter.PdfExporter<global::ERP.Database.ProductTransaction>
                        {
                            DataSource = items
                        };

                    global::ERP.Database.PdfTemplate pdfTemplateEntity = null;
                    if (!model.TransactionTypeModel.Entity.PdfTemplateId.IsNullOrZero())
                    {
                        pdfTemplateEntity = sourceDbContext.PdfTemplates.FirstOrDefault(x => x.Id == model.TransactionTypeModel.Entity.PdfTemplateId);
                    }
                    else
                    {
                        pdfTemplateEntity = sourceDbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "ProductTransaction");
                    }

                    global::ERP.Database.AttachmentType attachmentType = sourceDbContext.AttachmentTypes.FirstOrDefault(
                        x => x.Name == "OutboundProductTransaction");

                    using (global::ERP.Core.Models.PdfTemplateModel pdfTemplateModel = new global::ERP.Core.Models.PdfTemplateModel(pdfTemplateEntity))
                    {
                        arxivarPdfPath = await global::ERP.Domain.Components.Exporter.Exporter.ExportTask(
                            exporter,
                            pdfTemplateModel,
                            attachmentType?.AbsoluteBasePath,
                            null,
                            new System.Progress<int>(),
                            false,
                            true);
                    }

                    // The page count argument is the item count, which is always 1 here.
                    global::ERP.Domain.Utilities.Pdf.PdfUtils.SetPageNumbers(arxivarPdfPath, items.Count(), global::ERP.Core.App.Resources);

                    foreach (global::ERP.Core.Models.DynaOutboundProductTransactionModel copy in items)
                    {
                        copy.Dispose();
                    }
                }
                catch (System.Exception)
                {
                    global::ERP.Domain.Components.NotificationAlert.NotificationAlertManager.Send("Attenzione", "Errore Pdf Arxivar", Notification.Wpf.NotificationType.Error, "");
                    return false;
                }

                // An empty path falls through to the final return false without a notification.
                if (!string.IsNullOrEmpty(arxivarPdfPath))
                {
                    try
                    {
                        bool? result = await global::DynaConnect.Arxivar.ArxivarManager.SendDocumentAsync(model.Entity.Id, arxivarPdfPath);
                        // Only an explicit false counts as a failure; a null result is treated the
                        // same as true.
                        if (result.HasValue && (bool)result == false)
                        {
                            global::ERP.Domain.Components.NotificationAlert.NotificationAlertManager.Send("Attenzione", "Errore Aggiornamento Arxivar", Notification.Wpf.NotificationType.Error, "");
                            return false;
                        }

                        return true;
                    }
                    catch (System.Exception)
                    {
                        global::ERP.Domain.Components.NotificationAlert.NotificationAlertManager.Send("Attenzione", "Errore Aggiornamento Arxivar", Notification.Wpf.NotificationType.Error, "");
                        return false;
                    }
                }
            }

            return false;
        }
		
		/// <summary>
		/// Sending is available only when the transaction type is marked to be printed.
		/// </summary>
		public override bool CanSend()
		{
		  return this.Model.TransactionTypeModel.Entity.ShouldBePrinted;
		}

		/// <summary>
		/// Because this is async void, no caller can observe an exception, so every failure from
		/// the static Send is caught and shown as a notification.
		/// </summary>
		public override async void Send()
		{
		  try
		  {
		    await Send(this.Model, this.DbContext, (MetroWindow) this.Window, (DynaOutboundProductTransactionAddViewModel) null, this);
		  }
		  catch (System.Exception)
		  {
		    global::ERP.Domain.Components.NotificationAlert.NotificationAlertManager.Send("Attenzione", "Errore Invio", Notification.Wpf.NotificationType.Error, "");
		  }
		}

		/// <summary>
		/// Gathers attachments while an indeterminate progress dialog is shown, closes the dialog,
		/// then opens the mail windows. If gathering throws, the dialog still closes, the exception
		/// propagates, and no mail window opens.
		/// </summary>
		public static async Task Send(
		  ERP.Core.Models.DynaOutboundProductTransactionModel model,
		  ErpDatabaseContainer sourceDbContext,
		  MetroWindow window,
		  DynaOutboundProductTransactionAddViewModel addViewModel,
		  DynaOutboundProductTransactionEditViewModel editViewModel,
		  CancelEventHandler cancelEventHandler = null)
		{
		  ProgressDialogController loader = await DialogManager.ShowProgressAsync(window, string.Empty, string.Empty);
		  List<string> generatedFilePaths;
		  try
		  {
		    loader.SetIndeterminate();
		    generatedFilePaths = await _getEmailAttachments(model, sourceDbContext, addViewModel, editViewModel);
		  }
		  finally
		  {
		    // Closing in finally keeps the dialog from staying open when an attachment export
		    // throws.
		    await loader.CloseAsync();
		  }
		  _sendEmail(model, window, generatedFilePaths, cancelEventHandler: cancelEventHandler);
		}
		
		
		/// <summary>
		/// Builds the attachment list in a fixed order: the main transaction export first, then the
		/// non-empty order attachments, then the quality document when ExportHelper allows it, then
		/// the quality export unless IsRalvatia is true. _sendEmail relies on the main export being
		/// first.
		/// </summary>
		private static async Task<List<string>> _getEmailAttachments(ERP.Core.Models.DynaOutboundProductTransactionModel model, ErpDatabaseContainer sourceDbContext, DynaOutboundProductTransactionAddViewModel addViewModel, DynaOutboundProductTransactionEditViewModel editViewModel)
		{
			var generatedFilePaths = new List<string>();

			// This entry is added without an emptiness check and always sits at index 0.
			generatedFilePaths.Add(await _export(model, sourceDbContext, addViewModel, editViewModel, true));

			var quote_attachments = await _exportOrderAttachments(model, sourceDbContext);

			// Empty or null paths from the order attachments are filtered out.
			if (quote_attachments.Any(x => !string.IsNullOrEmpty(x)))
			{
			 generatedFilePaths.AddRange(quote_attachments.Where(x => !string.IsNullOrEmpty(x)));
			}

			if (ExportHelper.CanExportQualityDocument(model))
			{
				// This path is added without an emptiness check, unlike the quality export below.
				generatedFilePaths.Add(await ExportQualityDocument(model, sourceDbContext));
			}


			if (!CustomizedCode.IsRalvatia())
			{
				string qualityPath = await _exportQuality(model, sourceDbContext, true);

				// Only a non-empty quality path is added.
				if (!string.IsNullOrEmpty(qualityPath))
				{
					generatedFilePaths.Add(qualityPath);
				}
			}

			return generatedFilePaths;
		}
		
		
		/// <summary>
		/// Opens a mail window with every attachment, then, if the model builds a carrier email, a
		/// second window with only the first attachment, titled with the carrier's description.
		/// </summary>
		private static void _sendEmail(
			ERP.Core.Models.DynaOutboundProductTransactionModel model,
			MetroWindow window,
			List<string> attachmentPath,
			string dialogHostIdentifier = null,
			CancelEventHandler cancelEventHandler = null)
		{
		  // The main email is disposed once the window call returns.
		  using (EmailModel email2 = model.BuildEmail(attachmentPath))
		  {
		    ERP.Core.UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog((Window) new MailWindow(email2), Properties.Resources.Emails_EmailSend_Title_Label, (Action) (() => { }), cancelEventHandler);
		  }
		  // First takes the main transaction export, which _getEmailAttachments always puts at
		  // index 0; an empty list would make First throw.
		  using (EmailModel emailModel = model.BuildCarrierMail(attachmentPath.First<string>()))
		  {
			// A null carrier email means no carrier window is opened; using accepts a null
			// resource and simply skips Dispose.
			if (emailModel != null)
			{
		      ERP.Core.UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog((Window) new MailWindow(emailModel), Properties.Resources.Emails_EmailSend_Title_Label + " - " + model.Carrier.Description, (Action) (() => { }), cancelEventHandler);
			}
		  }
		}
		
		
	}
}
