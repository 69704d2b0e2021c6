/*
 * Works out how much of an advance invoice row is still open and keeps one credit note per advance
 * invoice in step with that amount. The open amount is the row's own net value, plus the net
 * values of rows linked to it as AdvanceInvoice, minus rows linked to it as CreditNote unless the
 * caller excludes them. Starting from a delivery, the code first checks that the delivery's sales
 * order row is closed and uses the on-order advance invoice type. It then takes the open amount of
 * each advance invoice and either updates or soft-deletes the existing credit note, or creates a
 * new credit note document with a copied row and a link back. Users named in a setting are
 * notified of each change. Instance helpers build an unsaved divert row that reverses an advance
 * invoice, and decide whether a multi-BOM order allows a delivery for this row's product.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Notification;
using ERP.Domain.Utilities.MathExtensions;
using LinqKit;
using User = ERP.Database.Authentication.User;

namespace ERP.Core.Models
{
    /// <summary>
    /// Represents a DynaOutbound product transaction row model.
    /// </summary>
    public partial class DynaOutboundProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Obtains the unevaded amount of advance invoice.
        /// </summary>
        /// <param name="advanceInvoiceRow">The advance invoice row.</param>
        /// <param name="dbContext">The database context.</param>
        /// <param name="excludeCreditNotes">
        /// A value that indicates if the credit notes must be excluded.
        /// Use it as <c>false</c> when the advance invoices status are verified (<c>CloseAdvanceInvoices</c>).
        /// </param>
        /// <returns>The unevaded amount.</returns>
        public static decimal GetAdvanceInvoiceUnevadedAmount(ProductTransactionRow advanceInvoiceRow, ErpDatabaseContainer dbContext, bool excludeCreditNotes)
        {
            // Starts at zero but is replaced by the advance invoice row's own net value in region
            // I.
            var amount = decimal.Zero;
            var advancedProcedureAddHeaderAndPaymentMethodDiscountsInRowValuePerUnit = AppSettings.GetValue<bool>("DepositInformations.AdvanceInvoiceAdvancedProcedureAddHeaderAndPaymentMethodDiscountsInRowValuePerUnit");
            #region I
            // Net value is RecapAmount minus the row discount and the entity DiscountAmount (null
            // counts as 0), plus RecapConaiAmount; e.g. 1000 - (50 + 0) + 10 = 960. The model is
            // disposed as soon as the value is read.
            using (var dynaOutboundProductTransactionRowModel = new DynaOutboundProductTransactionRowModel(advanceInvoiceRow.Id, dbContext, new List<string> { $"{nameof(ProductTransaction)}" })) // Not mandatory. Just to be sure.
            {
                amount = dynaOutboundProductTransactionRowModel.RecapAmount - (dynaOutboundProductTransactionRowModel.RowDiscountAmount + dynaOutboundProductTransactionRowModel.Entity.DiscountAmount.GetValueOrDefault()) + dynaOutboundProductTransactionRowModel.RecapConaiAmount;
            }
            #endregion

            #region II
            // Selects the other end of each non-deleted AdvanceInvoice link that points at this
            // row; rows built by _getAdvanceInvoiceDivert are linked this way.
            var advanceInvoiceLinkIds = dbContext.ProductTransactionRowLinks.Where(x => x.LinkedProductTransactionRowId == advanceInvoiceRow.Id && x.LinkType == LinkType.AdvanceInvoice && !x.IsDeleted).Select(x => x.ProductTransactionRowId).ToList();
            foreach (var relatedAdvanceInvoiceRowId in advanceInvoiceLinkIds)
            {
                #region I
                using (var dynaOutboundProductTransactionRowModel = new DynaOutboundProductTransactionRowModel(relatedAdvanceInvoiceRowId, dbContext, new List<string> { $"{nameof(ProductTransaction)}" })) // Not mandatory. Just to be sure.
                {
                    // Same net formula as region I, added to the running total; e.g. 960 plus a
                    // linked row netting -400 gives 560.
                    var relatedAmount = dynaOutboundProductTransactionRowModel.RecapAmount - (dynaOutboundProductTransactionRowModel.RowDiscountAmount + dynaOutboundProductTransactionRowModel.Entity.DiscountAmount.GetValueOrDefault()) + dynaOutboundProductTransactionRowModel.RecapConaiAmount;
                    amount += relatedAmount;
                }
                #endregion
            }

            // When true, existing credit notes are ignored, so the result is the amount a credit
            // note should carry rather than what remains after it.
            if (excludeCreditNotes == false)
            {
                // Credit note rows made by _createCreditNote are linked with the advance invoice
                // as LinkedProductTransactionRow, so this query finds them.
                var creditNoteLinkIds = dbContext.ProductTransactionRowLinks.Where(x => x.LinkedProductTransactionRowId == advanceInvoiceRow.Id && x.LinkType == LinkType.CreditNote && !x.IsDeleted).Select(x => x.ProductTransactionRowId).ToList();
                foreach (var relatedCreditNoteRowId in creditNoteLinkIds)
                {
                    #region I
                    using (var dynaOutboundProductTransactionRowModel = new DynaOutboundProductTransactionRowModel(relatedCreditNoteRowId, dbContext, new List<string> { $"{nameof(ProductTransaction)}" })) // Not mandatory. Just to be sure.
                    {
                        var relatedAmount = dynaOutboundProductTransactionRowModel.RecapAmount - (dynaOutboundProductTransactionRowModel.RowDiscountAmount + dynaOutboundProductTransactionRowModel.Entity.DiscountAmount.GetValueOrDefault()) + dynaOutboundProductTransactionRowModel.RecapConaiAmount;
                        // Subtracted, so a credit note equal to the open amount brings it to zero;
                        // e.g. 560 - 560 = 0.
                        amount -= relatedAmount;
                    }
                    #endregion
                }
            }
            #endregion

            return amount;
        }

        /// <summary>
        /// Builds an unsaved copy of the advance invoice row on this model's transaction, with
        /// quantity -1 and unit value newAmount, linked back as AdvanceInvoice. Nothing is saved
        /// here, so the caller must call SaveChanges.
        /// </summary>
        private ProductTransactionRow _getAdvanceInvoiceDivert(ProductTransactionRow advanceInvoiceRow, Database.Delivery delivery, Charge charge, decimal newAmount, ErpDatabaseContainer dbContext)
        {
            // Set negative quantity and create with its new properties
            var rowNumber = -1;
            // AsNoTracking keeps edits to the copy away from the tracked original, and resetting
            // Id to 0 makes it insert as a new row.
            var productTransactionRow = dbContext.ProductTransactionRows.Where(x => x.Id == advanceInvoiceRow.Id).AsNoTracking().First();
            productTransactionRow.Id = 0;
            productTransactionRow.ProductTransactionId = this.Entity.ProductTransactionId;

            // Negative quantities make the copied row reverse the advance invoice amount.
            productTransactionRow.MainQuantity = -1;
            productTransactionRow.AlternativeQuantity = -1;

            // InvoiceQuantity also receives -1 through rowNumber, matching the two quantities
            // above.
            productTransactionRow.InvoiceQuantity = rowNumber;
            productTransactionRow.ValuePerUnit = newAmount;
            productTransactionRow.InvoiceValuePerUnit = newAmount;

            var newRowNumber = GetNextRowNumber(dbContext);
            // A delivery already on the copied row is kept; the given delivery only fills an empty
            // one.
            if (productTransactionRow.DeliveryId.IsNullOrZero())
            {
                if (delivery != null)
                {
                    productTransactionRow.DeliveryId = delivery.Id;
                }
            }

            // An empty result means the invoice number or date is missing, so the Description3
            // copied from the advance invoice stays.
            var newDescription3 = this._getAdvancedInvoiceDivertDescription3(advanceInvoiceRow.ProductTransaction, dbContext);
            if (newDescription3 != string.Empty)
            {
                productTransactionRow.Description3 = newDescription3;
            }

            // Uses the date part of the transport date when the setting is on and that date
            // exists; otherwise it uses this transaction's document date.
            productTransactionRow.ConaiPriceDate = AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime") && this.Entity.ProductTransaction.TransportDateTime.HasValue ? this.Entity.ProductTransaction.TransportDateTime.Value.Date : this.Entity.ProductTransaction.DocumentDate;

            // Creo il link
            var advanceInvoiceRowLink = new ProductTransactionRowLink
            {
                ProductTransactionRow = productTransactionRow,
                LinkedProductTransactionRow = advanceInvoiceRow,
                LinkType = LinkType.AdvanceInvoice,
            };

            // The copy is reached through the link's navigation property, so adding the link to
            // the context is what places the new row in the context too.
            dbContext.ProductTransactionRowLinks.Add(advanceInvoiceRowLink);
            return productTransactionRow;
        }

        /// <summary>
        /// Creates or updates the credit notes of the advance invoices related to the delivery.
        /// </summary>
        /// <param name="deliveryId">The delivery id.</param>
        /// <param name="dbContext">The database context.</param>
        /// <returns><c>0</c>, or <c>-1</c> if saving failed.</returns>
        public static int CreateOrUpdateAdvanceInvoiceCreditNote(int deliveryId, ErpDatabaseContainer dbContext)
        {
            // A zero id is treated as nothing to do and reported as success.
            if (deliveryId == 0)
            {
                return 0;
            }

            // First throws if no delivery has this id. A null result means the delivery is not
            // tied to a sales order row.
            var salesOrderRow = dbContext.Deliveries.Where(x => x.Id == deliveryId).Select(x => x.SalesOrderRow).First();
            if (salesOrderRow == null)
            {
                return 0;
            }

            // Continues only for a closed sales order row that uses the on-order advance invoice
            // type.
            if (!CanCreateOrUpdateCreditNote(salesOrderRow.Id, salesOrderRow.IsClosed, dbContext))
            {
                return 0;
            }

            // Passes true so that existing credit notes are left out of each open amount, which
            // then equals the value a credit note should hold.
            return CreateOrUpdateAdvanceInvoiceCreditNote(salesOrderRow, true, dbContext, null);
        }

        /// <summary>
        /// Creates or updates the credit notes of the advance invoices related to the sales order row.
        /// </summary>
        /// <param name="salesOrderRow">The sales order row.</param>
        /// <param name="excludeCreditNotes">
        /// A value that indicates if the credit notes must be excluded.
        /// Use it as <c>false</c> when the advance invoices status are verified (<c>CloseAdvanceInvoices</c>).
        /// </param>
        /// <param name="dbContext">The database context.</param>
        /// <param name="advanceInvoiceId">The advance invoice ID.</param>
        /// <returns><c>0</c>, or <c>-1</c> if saving failed.</returns>
        public static int CreateOrUpdateAdvanceInvoiceCreditNote(SalesOrderRow salesOrderRow, bool excludeCreditNotes, ErpDatabaseContainer dbContext, int? advanceInvoiceId)
        {
            var advanceInvoicesUnevadedAmount = GetAdvanceInvoicesUnevadedAmount(salesOrderRow, SalesOrderRowModel.OnOrderAdvanceInvoiceTypeId, dbContext, excludeCreditNotes, advanceInvoiceId);
            // Advance invoices with a positive or zero open amount are visited, so an existing credit
            // note whose amount dropped to zero is reached here and deleted.
            foreach (var advanceInvoicePerUnevadedAmount in advanceInvoicesUnevadedAmount.Where(x => x.Value >= decimal.Zero))
            {
                // Records the action taken on this advance invoice's credit note so that at most
                // one matching notification is sent.
                var isNew = false;
                var isUpdated = false;
                var isDeleted = false;
                var productTransactionRowId = 0;

                // Only the first non-deleted credit note link is used. The include loads the
                // credit note row and its document, which _updateCreditNote soft-deletes when the
                // amount reaches zero.
                var relatedCreditNoteRow = dbContext.ProductTransactionRowLinks.Where(x => !x.IsDeleted == true && x.LinkType == LinkType.CreditNote && x.LinkedProductTransactionRowId == advanceInvoicePerUnevadedAmount.Key.Id).Include($"{nameof(ProductTransactionRowLink.ProductTransactionRow)}.{nameof(ProductTransactionRow.ProductTransaction)}").FirstOrDefault();
                if (relatedCreditNoteRow != null)
                {
                    productTransactionRowId = relatedCreditNoteRow.ProductTransactionRowId;
                    var saveCreditNote = _updateCreditNote(advanceInvoicePerUnevadedAmount, relatedCreditNoteRow, dbContext);
                    // _updateCreditNote returns 1 when the unit values changed and 2 when the
                    // credit note was soft-deleted. Any other result means the values already
                    // matched.
                    switch (saveCreditNote)
                    {
                        case 1:
                            isUpdated = true;
                            break;
                        case 2:
                            isDeleted = true;
                            break;
                        default:
                            // A SaveChanges result of -1 stops the loop and is returned to the
                            // caller.
                            var count = dbContext.SaveChanges();
                            if (count == -1)
                            {
                                return count;
                            }

                            break;
                    }
                }
                else
                {
                    // The result pairs the new row id with the SaveChanges count. A zero amount
                    // gives (0, 1), so no row is created and no flag is set.
                    var savedCreditNote = _createCreditNote(advanceInvoicePerUnevadedAmount, dbContext);
                    if (savedCreditNote.Value == -1)
                    {
                        return savedCreditNote.Value;
                    }

                    productTransactionRowId = savedCreditNote.Key;
                    if (productTransactionRowId != 0)
                    {
                        isNew = true;
                    }
                }

                // Only one of the three flags can be set on this path, so each user gets at most
                // one message per advance invoice.
                _sendCreditNoteNotification(productTransactionRowId, isNew, isUpdated, isDeleted, dbContext);
            }

            // Reached when every advance invoice has been handled without a -1 result.
            return 0;
        }

        /// <summary>
        /// The equality check comes first, so an unchanged value returns 0 even when it is zero.
        /// For example, a credit note of 300 with an open amount of 250 is set to 250 and returns
        /// 1, and an open amount of 0 returns 2.
        /// </summary>
        private static int _updateCreditNote(KeyValuePair<ProductTransactionRow, decimal> advanceInvoicePerUnevadedAmount, ProductTransactionRowLink link, ErpDatabaseContainer dbContext)
        {
            if (link.ProductTransactionRow.InvoiceValuePerUnit == advanceInvoicePerUnevadedAmount.Value)
            {
                return 0;
            }

            if (advanceInvoicePerUnevadedAmount.Value == decimal.Zero)
            {
                link.IsDeleted = true;
                link.ProductTransactionRow.IsDeleted = true;
                // Soft-deletes the link, the row and the whole credit note document, so a credit
                // note that is no longer needed disappears as a unit.
                link.ProductTransactionRow.ProductTransaction.IsDeleted = true;
                return 2;
            }

            link.ProductTransactionRow.ValuePerUnit = advanceInvoicePerUnevadedAmount.Value;
            link.ProductTransactionRow.InvoiceValuePerUnit = advanceInvoicePerUnevadedAmount.Value;

            return 1;
        }

        /// <summary>
        /// Returns the new credit note row id paired with the SaveChanges count.
        /// </summary>
        private static KeyValuePair<int, int> _createCreditNote(KeyValuePair<ProductTransactionRow, decimal> advanceInvoicePerUnevadedAmount, ErpDatabaseContainer dbContext)
        {
            var quantity = 1;
            // A zero open amount needs no credit note, so (0, 1) is returned and nothing is
            // written.
            if (((decimal?)advanceInvoicePerUnevadedAmount.Value).IsNullOrZero())
            {
                return new KeyValuePair<int, int>(0, 1);
            }

            // Creazione nota di credito
            var creditNote = new ProductTransaction();
            // Takes the first non-deleted transaction type flagged as a credit note;
            // DefaultIfEmpty yields 0 when none exists.
            creditNote.TransactionTypeId = dbContext.TransactionTypes.Where(x => !x.IsDeleted && x.IsCreditNote).Select(x => x.Id).DefaultIfEmpty().First();
            // The customer and deposit are copied from the advance invoice's document. The
            // creditNote.Id used below is read after this Save.
            using (var creditNoteModel = new DynaOutboundProductTransactionModel(creditNote, true, false))
            {
                creditNoteModel.CustomerId = advanceInvoicePerUnevadedAmount.Key.ProductTransaction.CustomerId;
                creditNoteModel.DepositId = advanceInvoicePerUnevadedAmount.Key.ProductTransaction.DepositId;
                creditNoteModel.Save(dbContext);
            }

            // Copies the advance invoice row untracked and turns it into row 1 of the credit note,
            // with quantity 1 and the open amount as unit value; e.g. an open amount of 250 gives
            // 1 × 250.
            var advanceInvoiceRow = dbContext.ProductTransactionRows.Where(x => x.Id == advanceInvoicePerUnevadedAmount.Key.Id).AsNoTracking().First();
            // Clearing the copied LinkedProductTransactionRowId keeps the new row from carrying
            // over the advance invoice row's own link field.
            advanceInvoiceRow.LinkedProductTransactionRowId = null;
            advanceInvoiceRow.Id = 0;
            advanceInvoiceRow.ProductTransactionId = creditNote.Id;
            advanceInvoiceRow.RowNumber = 1;
            advanceInvoiceRow.MainQuantity = 1;
            advanceInvoiceRow.AlternativeQuantity = 1;
            advanceInvoiceRow.InvoiceQuantity = quantity;
            advanceInvoiceRow.ValuePerUnit = advanceInvoicePerUnevadedAmount.Value;
            advanceInvoiceRow.InvoiceValuePerUnit = advanceInvoicePerUnevadedAmount.Value;

            dbContext.ProductTransactionRows.Add(advanceInvoiceRow);

            // Creo il link
            var advanceInvoiceRowLink = new ProductTransactionRowLink
            {
                LinkType = LinkType.CreditNote,
                ProductTransactionRow = advanceInvoiceRow,
                LinkedProductTransactionRow = advanceInvoicePerUnevadedAmount.Key,
            };

            dbContext.ProductTransactionRowLinks.Add(advanceInvoiceRowLink);
            // The row and its link are saved together, and the row's Id is filled in by this save
            // before it is returned.
            var count = dbContext.SaveChanges();

            return new KeyValuePair<int, int>(advanceInvoiceRow.Id, count);
        }

        private static void _sendCreditNoteNotification(int productTransactionRowId, bool isNew, bool isUpdated, bool isDeleted, ErpDatabaseContainer dbContext)
        {
            // Nothing changed, so no one is notified.
            if (!(isNew || isUpdated || isDeleted))
            {
                return;
            }

            // The value is a semicolon-separated list of usernames; an empty setting turns
            // notifications off.
            var usernames = AppSettings.GetValue<string>("DepositInformations.AdvanceInvoiceNotificationUsernames");
            if (string.IsNullOrEmpty(usernames))
            {
                return;
            }

            var users = usernames.Split(';').ToList();
            // First throws if the row id is missing. A soft-deleted credit note row is still
            // found, so delete messages can name the document.
            var documentParams = dbContext.ProductTransactionRows.Where(x => x.Id == productTransactionRowId).Select(x => x.ProductTransaction).Include(x => x.TransactionType).First();

            using (var userModel = new UserModel())
            {
                // Each split entry must equal a non-deleted user's Username exactly to match.
                var dbUsers = userModel.GetEntities(x => !x.isDeleted && users.Contains(x.Username), null);
                foreach (var userItem in dbUsers)
                {
                    if (isNew)
                    {
                        // The sender is the current session's user, and the message names the
                        // document's transaction type and number.
                        NotificationManager.SendNotification(SessionHandler.CurrentSession.UserId, userItem.Id, Resources.Entities_SalesOrderRow_Properties_AdvanceInvoiceOnOrder_Label, $"{Resources.Entities_ReturnManager_Properties_CreatedDocument_Label} {documentParams.TransactionType.Description} {documentParams.DocumentNumber}", false, null, false, true);
                    }

                    if (isDeleted)
                    {
                        NotificationManager.SendNotification(SessionHandler.CurrentSession.UserId, userItem.Id, Resources.Entities_SalesOrderRow_Properties_AdvanceInvoiceOnOrder_Label, $"{Resources.Entities_ReturnManager_Properties_DeletedDocument_Label} {documentParams.TransactionType.Description} {documentParams.DocumentNumber}", false, null, false, true);
                    }

                    if (isUpdated)
                    {
                        NotificationManager.SendNotification(SessionHandler.CurrentSession.UserId, userItem.Id, Resources.Entities_SalesOrderRow_Properties_AdvanceInvoiceOnOrder_Label, $"{Resources.Entities_ReturnManager_Properties_UpdatedDocument_Label} {documentParams.TransactionType.Description} {documentParams.DocumentNumber}", false, null, false, true);
                    }
                }
            }
        }

        private static bool CanCreateOrUpdateCreditNote(int salesOrderRowId, bool isClosed, ErpDatabaseContainer dbContext)
        {
            // Returns false for an open order row, a zero id or a missing context before any query
            // runs.
            if (isClosed == false || salesOrderRowId == 0 || dbContext == null)
            {
                return false;
            }

            // The type id is copied into a local, so the query compares against the value read at
            // this point.
            var onOrderAdvanceInvoiceTypeId = SalesOrderRowModel.OnOrderAdvanceInvoiceTypeId;
            Expression<Func<SalesOrderRow, bool>> expression = x => x.Id == salesOrderRowId && x.AdvanceInvoiceTypeId != null && x.AdvanceInvoiceTypeId == onOrderAdvanceInvoiceTypeId;
            if (dbContext.SalesOrderRows.Any(expression) == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The AdvanceInvoice divert desciption 3 property is used to show the relevant AdvanceInvoice, sale order and deposit information to the AdvanceInvoiceDivert transaction row.
        /// </summary>
        /// <param name="advanceInvoice">The transaction row which might have the description 3 related.</param>
        /// <param name="dbContext">the databse context.</param>
        /// <returns>The description 3, or an empty string.</returns>
        public string _getAdvancedInvoiceDivertDescription3(ProductTransaction advanceInvoice, ErpDatabaseContainer dbContext)
        {
            // Holds the short invoice label, number and date only when both the number and the
            // date are present; otherwise it stays empty and the caller keeps the existing
            // Description3.
            var description3 = "";

            if (!string.IsNullOrEmpty(advanceInvoice.InvoiceNumber))
            {
                if (advanceInvoice.InvoiceDate != null)
                {
                    // For example, label "Inv.", number "A123" and date 5 March give "Inv. A123
                    // 05/03/…". In a custom format, "/" prints the current culture's date
                    // separator.
                    description3 +=
                        $"{Resources.Entities_ProductTransaction_Properties_ShortInvoice_Label} {advanceInvoice.InvoiceNumber} {advanceInvoice.InvoiceDate:dd/MM/yyyy}";
                }
            }

            // Cut to at most 50 characters.
            if (description3.Length > 50)
            {
                description3 = description3.Substring(0, 50);
            }

            return description3;
        }

        /// <summary>
        /// Returns false only when this row's product is a BOM product among the non-deleted
        /// components of the multi-BOM on its delivery's order, and that order is invoiced in a
        /// mode other than Components.
        /// </summary>
        private bool _multiBomInvoiceCaseCanCreateDelivery(ErpDatabaseContainer dbContext)
        {
            if (AppSettings.GetValue<bool>("MultiBoms.ManageInvoiceModeOnProductTransactions") == false)
            {
                // With the multi-BOM invoice setting off, every row may create a delivery.
                return true;
            }

            Expression<Func<Database.Delivery, bool>> expression = x => x.Id == this.Entity.DeliveryId;
            Expression<Func<Database.Delivery, bool>> expression1 = x => x.SalesOrderRowId != null;
            Expression<Func<Database.Delivery, bool>> expression2 = x => x.SalesOrderRow.Order.MultiBomId != null;
            Expression<Func<Database.Delivery, bool>> expression3 = x => x.SalesOrderRow.Order.MultiBomInvoiceType != null && x.SalesOrderRow.Order.MultiBomInvoiceType != MultiBomInvoiceMode.Components;
            // Filters for this row's delivery, requiring a sales order row whose order has a
            // multi-BOM and a non-null invoice type other than Components.
            var subexpression0 = dbContext.Deliveries.Where(expression).Where(expression1).Where(expression2);
            var subexpression1 = subexpression0.Where(expression3);
            // FirstOrDefault on an int gives 0 when no delivery passes the filters, and that case
            // allows the delivery.
            var multibomId = subexpression1.Select(x => x.SalesOrderRow.Order.MultiBomId.Value).FirstOrDefault();
            if (((int?)multibomId).IsNullOrZero())
            {
                return true;
            }

            var result = dbContext.MultiBomComponents.Any(x => x.Bom.ProductId == this.Entity.ProductId && x.MultiBomId == multibomId && !x.IsDeleted);
            if (result)
            {
                return false;
            }

            return true;
        }
    }
}
