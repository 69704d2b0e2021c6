/*
 * Warns the user, after a short delay, when the edited outbound row's delivery belongs to a sales
 * order row with on-order advance invoicing and that sales order row already has a row on a
 * credit-note transaction. The check needs the model's transaction type, closed flag and delivery
 * to be loaded, then queries the database context and shows a single-button dialog on the view
 * model's window.
 */
using System.Data.Entity;
using System.Linq;

using System.Threading.Tasks;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using MahApps.Metro.Controls.Dialogs;


namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Represents the maintenance view model for the <see cref="ProductTransactionRow"/> entity.
    /// </summary>
    public partial class DynaOutboundProductTransactionRowEditViewModel : BaseEditViewModel<DynaOutboundProductTransactionRowModel, ProductTransactionRow>
    {
        #region ShowAdvanceInvoiceCreditNoteWarning

        /// <summary>
        /// Being async void, callers cannot await it and continue at once, so the delay and dialog
        /// run independently of whatever triggered it.
        /// </summary>
        private async void ShowAdvanceInvoiceCreditNoteWarning()
        {
            // Suspend code execution for a short time to wait for
            // the DocumentNumber property to be set after ProductTransaction constructor is called.
            // This work around is needed since the maintenance window does not accept
            // setting related properties when opening entity.
            await Task.Delay(200);

            // The check is skipped for advance invoice documents, closed rows and rows without a
            // delivery.
            if (!Model.OutboundProductTransactionModel.TransactionTypeModel.Entity.IsAdvanceInvoiceDocument &&
                !Model.Entity.IsClosed &&
                Model.Entity.DeliveryId != null)
            {
                var delivery = Model.Delivery;

                // Only the on-order advance invoice type triggers the search; other or missing
                // types end here.
                if (delivery.SalesOrderRowId != null &&
                    delivery.SalesOrderRow.AdvanceInvoiceTypeId != null &&
                    delivery.SalesOrderRow.AdvanceInvoiceTypeId == SalesOrderRowModel.OnOrderAdvanceInvoiceTypeId)
                {
                    // Include loads the transaction so its DocumentNumber is available for the
                    // message; without ordering, any matching credit-note row may be returned.
                    var selectedDyna = await DbContext.ProductTransactionRows
                        .Where(x => !x.IsDeleted
                                    && x.Delivery != null
                                    && x.Delivery.SalesOrderRowId != null
                                    && x.Delivery.SalesOrderRowId == delivery.SalesOrderRowId
                                    && x.ProductTransaction.TransactionType.IsCreditNote)
                        .Include(nameof(ProductTransactionRow.ProductTransaction))
                        .FirstOrDefaultAsync();

                    // A null result means no credit note exists, so no warning is shown.
                    if (selectedDyna != null)
                    {
                        var dialogSettings = new MetroDialogSettings
                        {
                            AffirmativeButtonText = "Ok"
                        };

                        // The row reference adds one to RowNumber and pads to two digits:
                        // RowNumber 4 on order document D gives "D.05".
                        await DialogManager.ShowMessageAsync(Window,
                            Resources.Default_Messages_Warning_Label,
                            string.Format(Resources.Entities_ProductTransactionRow_Properties_AdvancedInvoiceCreditNoteFound_Label,
                                selectedDyna.ProductTransaction.DocumentNumber,
                                delivery.SalesOrderRow.Order.DocumentNumber + "." + (delivery.SalesOrderRow.RowNumber + 1).ToString("00")),
                            MessageDialogStyle.Affirmative,
                            dialogSettings);
                    }
                }
            }
        }

        #endregion
    }
}
