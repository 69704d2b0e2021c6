/*
 * Deletes an outbound delivery row after a chain of guards and user prompts, then cleans up the
 * data that depended on it. Delete first stops when strong links exist or BeforeDelete vetoes. It
 * then asks for confirmation, checks stock requirements, optionally detaches the delivery from a
 * trip row and calls the base deletion. A separate short-lived database context then reverts
 * pallet splits and resets the product's system status. The view model's own DbContext handles
 * physical row links and rows that point at this row through LinkedProductTransactionRowId. The
 * window closes at the end of the confirmed path, and AfterDelete runs whether the deletion prompt
 * was confirmed or declined.
 */
namespace ERP.Core.ViewModels
{
    using ERP.Core.Helpers;
using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Windows;

    using ERP.Core.Components;
    using ERP.Core.Models;
    using ERP.Core.UserControls.ApplicationFunctionalities;
    using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
    using ERP.Database;
    using ERP.Domain.Components;
    using ERP.Domain.Utilities.MathExtensions;

    using global::MahApps.Metro.Controls.Dialogs;

    /// <inheritdoc />
    /// <summary>
    /// View model for editing delivery slip rows
    /// </summary>
    /// <seealso cref="T:ERP.Core.ViewModels.BaseEditViewModel`2" />
    public partial class DynaOutboundProductTransactionRowEditViewModel : BaseEditViewModel<DynaOutboundProductTransactionRowModel, ProductTransactionRow>
    {
        /// <summary>
        /// Método que elimina la fila
        /// </summary>
        public override async void Delete()
        {
            // The row id is captured once and passed to StrongLinksCheck with a null first
            // argument; a true result ends the method before any prompt, so AfterDelete is not
            // reached.
            var productTransactionRowId = this.Model.Entity.Id;
            if (ProductTransactionHelpers.StrongLinksCheck(null, productTransactionRowId))
            {
                return;
            }

            // BeforeDelete acts as a veto hook: false returns before the confirmation dialog,
            // again skipping AfterDelete.
            if (!this.BeforeDelete())
            {
                return;
            }

            // Everything from here to the window close runs only when the user confirms; a
            // declined prompt falls straight through to AfterDelete.
            if (await DialogsManager.PromptDeletionDialog(this.Window))
            {
                // CheckAndDeleteRequirements gets the view model's DbContext and the row entity; a
                // false result abandons the deletion even after confirmation, and AfterDelete is
                // skipped.
                if (!await AlarmStockHelper.CheckAndDeleteRequirements(this.DbContext, this.Model.Entity, this.Window))
                {
                    return;
                }

                // These Yes/No button texts are shared by the trip row removal and the pallet
                // revert prompt. The variable is later reassigned with Available/Unavailable
                // labels for the system status question.
                MetroDialogSettings mySettings = new MetroDialogSettings
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                };

                // Trip row detachment happens before base.Delete, on the same DbContext and with
                // the Yes/No settings.
                if (await this.CanRemoveDeliveryFromTripRow(this.DbContext))
                {
                    await this.RemoveDeliveryFromTripRow(mySettings, this.DbContext);
                }

                // The steps after base.Delete still read this.Model.Entity for its id, product,
                // transaction and status.
                base.Delete();
                // A fresh context on the selected connection string serves the pallet and system
                // status work, and it is saved on its own, apart from this.DbContext.
                using (var db = new ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Pallet split reversal applies only to rows whose model reports IsUdcHandled.
                    if (this.Model.IsUdcHandled)
                    {
                        var lstPallet = new List<Pallet>();
                        // Picks live pallets assigned to this row whose live children all belong
                        // to this row or to no row, and which have no live grandchildren; only
                        // such pallets can be rebuilt from their split without touching another
                        // row's stock.
                        foreach (var pallet in db
                                                .Pallets.Include("ChildrenPallets")
                                                .Where(x =>
                                                    x.OutboundProductTransactionRowId == this.Model.Entity.Id
                                                    && x.ChildrenPallets.Where(y => !y.IsDeleted).All(y => (y.OutboundProductTransactionRowId == this.Model.Entity.Id || y.OutboundProductTransactionRowId == null) && !y.ChildrenPallets.Any(z => !z.IsDeleted))
                                                    && !x.IsDeleted))
                        {
                            // Materialising the query into a list completes it before the dialog
                            // text is built and before the same pallets are modified.
                            lstPallet.Add(pallet);
                        }

                        // No dialog is shown when no pallet meets the query's conditions.
                        if (lstPallet.Any())
                        {
                            // Each pallet adds one line that lists its live children and then the
                            // parent. For example, children A (5) and B (3) of parent P (8) give
                            // "A ( 5 ) , B ( 3 )  --> P ( 8 )" followed by \n\r. The {0:0} format
                            // rounds quantities to whole numbers, so 4.6 shows as 5.
                            var body = string.Empty;
                            foreach (var pallet in lstPallet)
                            {
                                foreach (var child in pallet.ChildrenPallets.Where(x => !x.IsDeleted))
                                {
                                    body += child.Sscc + " ( " + string.Format("{0:0}", child.Quantity) + " ) ";

                                    // Comparing each child by reference with the last live child
                                    // leaves off the trailing comma; the filtered sequence is
                                    // evaluated again on every iteration.
                                    if (child != pallet.ChildrenPallets.Where(x => !x.IsDeleted).Last())
                                    {
                                        body += ", ";
                                    }
                                }

                                body += " --> " + pallet.Sscc + " ( " + string.Format("{0:0}", pallet.Quantity) + " )\n\r";
                            }

                            // dialog for choose to delete or not
                            if (await DialogManager.ShowMessageAsync(
                                    this.Window,
                                    App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.RevertSplittedPallets.Label"),
                                    body,
                                    MessageDialogStyle.AffirmativeAndNegative,
                                    mySettings) == MessageDialogResult.Affirmative)
                            {
                                // On confirmation, each parent pallet is detached from this row
                                // and marked as not downloaded. Every live child is soft-deleted
                                // together with its pallet link to this row, which leaves the
                                // parent standing alone again.
                                foreach (var pallet in lstPallet)
                                {
                                    pallet.OutboundProductTransactionRowId = null;
                                    pallet.HasBeenDownloaded = false;
                                    foreach (var child in pallet.ChildrenPallets.Where(x => !x.IsDeleted))
                                    {
                                        child.IsDeleted = true;
                                        // This looks up the live ProductTransactionRowPallets
                                        // entry that ties this row to the child; when none exists,
                                        // only the child itself is flagged.
                                        var childPallet = db.ProductTransactionRowPallets.FirstOrDefault(x => !x.IsDeleted && x.ProductTransactionRowId == this.Model.Entity.Id && x.PalletId == child.Id);
                                        if (childPallet != null)
                                        {
                                            childPallet.IsDeleted = true;
                                        }
                                    }
                                }

                                // Only the pallet changes on the separate context are saved here;
                                // declining the dialog leaves the pallets untouched.
                                db.SaveChanges();
                            }
                        }
                    }

                    // System status handling needs a non-null, non-zero SystemStatusId on the row
                    // and a product that IsToolOrStereo accepts.
                    if (!this.Model.Entity.SystemStatusId.IsNullOrZero())
                    {
                        // The value stays 0 when no branch below assigns it, and the notification
                        // lookup then searches for that 0.
                        int systemStautsId = 0;
                        if (ProductModel.IsToolOrStereo(this.Model.Entity.ProductId))
                        {
                            // This finds the newest other live row of the same product that has a
                            // status and belongs to a live transaction other than this row's. It
                            // sorts by document date and then by transaction id, both descending.
                            ProductTransactionRow bom = (db?.ProductTransactionRows)
                                 .Include(nameof(ProductTransactionRow.ProductTransaction))
                                 .Where(
                                     x => x.ProductId == this.Model.Entity.ProductId &&
                                          x.SystemStatusId != null &&
                                          !x.IsDeleted &&
                                          !x.ProductTransaction.IsDeleted &&
                                          x.ProductTransactionId != this.Model.Entity.ProductTransactionId)
                                 .OrderByDescending(x => x.ProductTransaction.DocumentDate)
                                 .ThenByDescending(x => x.ProductTransactionId)
                                 .FirstOrDefault();

                            if (bom != null)
                            {
                                // The found status is restored only if that row is no later than
                                // this one on both keys. For example, a same-day row with
                                // transaction id 40 qualifies against this row's id 42, while id
                                // 45 does not and leaves the status unchanged.
                                if (bom.ProductTransaction.DocumentDate <= this.Model.Entity.ProductTransaction.DocumentDate && bom.ProductTransactionId < this.Model.Entity.ProductTransactionId)
                                {
                                    ProductModel.UpdateSystemStatusAndSendMaterialAvailability(
                                        this.Model.Entity.ProductId,
                                        db,
                                        (int)bom.SystemStatusId,
                                        true);
                                    systemStautsId = (int)bom.SystemStatusId;
                                }
                            }
                            else
                            {
                                // With no other row to inherit from, the user picks between the
                                // configured default available and unavailable statuses.
                                mySettings = new MetroDialogSettings
                                {
                                    AffirmativeButtonText = Properties.Resources.Default_Messages_Available_Label,
                                    NegativeButtonText = Properties.Resources.Default_Messages_Unavailable_Label
                                };

                                var res = await DialogManager.ShowMessageAsync(
                                    this.Window,
                                    Properties.Resources.Default_Messages_ChooseSystemStatus_Label,
                                    string.Empty,
                                    MessageDialogStyle.AffirmativeAndNegative,
                                    mySettings);
                                // Any result other than Affirmative selects the unavailable
                                // default.
                                if (res == MessageDialogResult.Affirmative)
                                {
                                    systemStautsId = AppSettings.GetValue<int>("ManufacturingInformations.DefaultAvailableSystemStatusId");
                                }
                                else
                                {
                                    systemStautsId = AppSettings.GetValue<int>("ManufacturingInformations.DefaultUnavailableSystemStatusId");
                                }

                                ProductModel.UpdateSystemStatusAndSendMaterialAvailability(
                                    this.Model.Entity.ProductId,
                                    db,
                                    systemStautsId,
                                    true);
                            }

                            // The notification email is offered only when
                            // CustomizedCode.IsMaghreb() is true and the chosen status has
                            // ShouldNotify set. The product code and status description fill the
                            // body template.
                            if (CustomizedCode.IsMaghreb())
                            {
                                SystemStatus systemStatus = db.SystemStatus.Where(x => x.Id == systemStautsId).FirstOrDefault();
                                string productCode = db.Products.Where(x => x.Id == this.Model.Entity.ProductId).Select(x => x.Code).FirstOrDefault();

                                if (systemStatus != null && systemStatus.ShouldNotify)
                                {
                                    using (var emailModel = new EmailModel())
                                    {
                                        emailModel.Entity.Subject = App.Resources.GetByKey("SystemStatus.SystemStatusChanged.NotificationTitle.Label");
                                        emailModel.Entity.Body = string.Format(App.Resources.GetByKey("SystemStatus.SystemStatusChanged.NotificationBody.Label"), productCode, systemStatus.Description);
                                        emailModel.PdfTemplateName = string.Empty;
                                        emailModel.FromEntityName = nameof(ProductTransactionRow);
                                        emailModel.FromTableRecordId = this.Model.Entity.Id;
                                        // The using block disposes the EmailModel once
                                        // OpenWindowDialog returns.
                                        WindowsManager.OpenWindowDialog(new MailWindow(emailModel), this.Window, Properties.Resources.Emails_EmailSend_Title_Label);
                                    }
                                }
                            }
                        }
                    }

                    // This collects the live physical links whose linked row is this row, loading
                    // each source row and its transaction for the message text.
                    var transactionRowLinks = await this.DbContext.ProductTransactionRowLinks
                                                    .Where(x => x.LinkType == LinkType.Physical
                                                            && x.LinkedProductTransactionRowId == this.Model.Entity.Id
                                                            && !x.IsDeleted)
                                                            .Include("ProductTransactionRow.ProductTransaction")
                                                            .ToListAsync();

                    // The bool chooses which end of a link to display and delete: true means
                    // ProductTransactionRow, the link's source, and false means
                    // LinkedProductTransactionRow.
                    var transactionRowProductTransactionLinks = transactionRowLinks.Select(x => new KeyValuePair<ProductTransactionRowLink, bool>(x, true)).ToList();
                    if (transactionRowProductTransactionLinks.Any())
                    {
                        // The loop runs over a ToList snapshot because the pair list grows inside
                        // it. For each source row, other physical links from that same source to
                        // rows of this transaction are appended as false entries.
                        foreach (var link in transactionRowProductTransactionLinks
                                                .Select(x => x.Key).ToList())
                        {
                            var addedLinks = await this.DbContext.ProductTransactionRowLinks
                                .Where(x =>
                                    x.Id != link.Id
                                    && x.LinkType == LinkType.Physical
                                    && x.LinkedProductTransactionRow.ProductTransactionId == this.Model.Entity.ProductTransactionId
                                    && x.ProductTransactionRowId == link.ProductTransactionRowId
                                    && !x.IsDeleted)
                                .Include("LinkedProductTransactionRow.ProductTransaction").ToListAsync();
                            transactionRowProductTransactionLinks.AddRange(addedLinks.Select(x => new KeyValuePair<ProductTransactionRowLink, bool>(x, false)).ToList());
                        }

                        var body = App.Resources.GetByKey("Entities.ProductTransaction.Properties.LinkedRowsFoundBody.Label");
                        foreach (var link in transactionRowProductTransactionLinks)
                        {
                            var row = link.Value ? link.Key.ProductTransactionRow : link.Key.LinkedProductTransactionRow;
                            // Each line reads document.row - quantity * unit value. For example,
                            // document 1005, row 3, quantity 12 and value 4.5 give "1005.03 - 12 *
                            // 4.50", with separators following the current culture. A missing unit
                            // value prints as 0.00.
                            body += "\r\n" + row.ProductTransaction.DocumentNumber + "." + row.RowNumber.ToString("00") + " - " + row.MainQuantity.ToString("N0") + " * " + (row.InvoiceValuePerUnit ?? 0).ToString("N2");
                        }

                        var mySetting = new MetroDialogSettings
                        {
                            AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                            NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                            DialogResultOnCancel = MessageDialogResult.Negative
                        };

                        var vm = await DialogManager.ShowMessageAsync(
                                                            this.Window,
                                                            App.Resources.GetByKey("Entities.ProductTransaction.Properties.LinkedRowsFound.Label"),
                                                            body,
                                                            MessageDialogStyle.AffirmativeAndNegative,
                                                            mySetting);
                        // Every collected link is soft-deleted whichever button was pressed; only
                        // the affirmative answer also deletes the rows listed in the message.
                        foreach (var item in transactionRowProductTransactionLinks.Select(x => x.Key))
                        {
                            item.IsDeleted = true;
                        }

                        if (vm == MessageDialogResult.Affirmative)
                        {
                            // The same end of each link chosen for the message is passed to
                            // DeleteLinkedRows, together with this row's transaction id.
                            ProductTransactionHelpers.DeleteLinkedRows(transactionRowProductTransactionLinks.Select(x => x.Value ? x.Key.ProductTransactionRow : x.Key.LinkedProductTransactionRow).ToList(), this.DbContext, this.Model.Entity.ProductTransactionId);
                        }

                        // A single save on this.DbContext commits the link soft-deletes along with
                        // whatever else is pending in that context.
                        await this.DbContext.SaveChangesAsync();
                    }

                    // This finds rows that point at this row through
                    // LinkedProductTransactionRowId, loading their transaction with its rows and
                    // type, plus the linked row's transaction, for the message and the helpers.
                    var rows = this.DbContext.ProductTransactionRows.Include("ProductTransaction.ProductTransactionRows").Include("ProductTransaction.TransactionType").Include("LinkedProductTransactionRow.ProductTransaction")
                        .Where(x => x.LinkedProductTransactionRowId != null && !x.IsDeleted && x.LinkedProductTransactionRowId.Value == Model.Entity.Id)
                        .ToList();

                    if (rows.Any())
                    {
                        var body = App.Resources.GetByKey("Entities.ProductTransaction.Properties.LinkedRowsFoundBody.Label");
                        // Each entry is written as source --> dependent, for example "1005.03 -->
                        // 2010.07", with row numbers padded to two digits.
                        foreach (var row in rows.OrderBy(x => x.LinkedProductTransactionRow.RowNumber))
                        {
                            body += "\r\n" + row.LinkedProductTransactionRow.ProductTransaction.DocumentNumber + "." + row.LinkedProductTransactionRow.RowNumber.ToString("00") + " --> " + row.ProductTransaction.DocumentNumber + "." + row.RowNumber.ToString("00");
                        }

                        var mySetting = new MetroDialogSettings
                        {
                            AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                            NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                            DialogResultOnCancel = MessageDialogResult.Negative
                        };

                        var vm = await DialogManager.ShowMessageAsync(
                                                            this.Window,
                                                            App.Resources.GetByKey("Entities.ProductTransaction.Properties.LinkedRowsFound.Label"),
                                                            body,
                                                            MessageDialogStyle.AffirmativeAndNegative,
                                                            mySetting);
                        // Affirmative deletes the dependent rows. Any other answer, including
                        // cancel, which is mapped to Negative, keeps them and only removes their
                        // reference to this row.
                        if (vm == MessageDialogResult.Affirmative)
                        {
                            ProductTransactionHelpers.DeleteLinkedRows(rows, this.DbContext, this.Model.Entity.ProductTransactionId);
                        }
                        else
                        {
                            ProductTransactionHelpers.RemoveLinkedRowsReference(rows, this.DbContext);
                        }
                    }

                    // The edit window closes only on the confirmed path, after every cleanup
                    // prompt has been answered.
                    this.Window.Close();
                }
            }

            // AfterDelete runs after both a confirmed and a declined deletion prompt, but not
            // after the early returns above.
            this.AfterDelete();
        }
    }
}
