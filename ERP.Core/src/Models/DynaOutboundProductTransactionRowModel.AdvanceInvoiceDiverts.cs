/*
 * Links ghost-produced inbound rows to this outbound row, and spreads this row's value over
 * existing advance-invoice rows (diverts) tied to the sales order row reached through the row's
 * delivery or advance charge. _createOrUpdateAdvancedInvoiceDivert drives the work: it resolves
 * the sales order row, clears earlier diverts when the row came from a transfer document, totals
 * the amount, then hands it to the on-order, customer-product and customer stages in turn. Each
 * stage returns a tuple of status, amount and created divert rows, and the collected rows are
 * numbered at the end. A status of -1 from any step stops the chain and is returned as is; 0 means
 * done or nothing to do. Settings under DepositInformations decide whether charges count, whether
 * header discounts are included, and which product code marks advance-invoice rows.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;

namespace ERP.Core.Models
{
    public partial class DynaOutboundProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        #region Methods
        /// <summary>
        /// Points the inbound row of each ghost-produced pallet attached to this row back to this
        /// outbound row. Only non-deleted pallet links count, and both the pallet and its inbound
        /// row must be ghost-produced.
        /// </summary>
        private void _manageGhostPallets(ErpDatabaseContainer dbContext)
        {
            var productTransactionRows = dbContext.ProductTransactionRowPallets
                .Where(x => !x.IsDeleted && x.ProductTransactionRowId == Entity.Id && x.Pallet.IsGhostProduced && x.Pallet.InboundProductTransactionRow.IsGhostProduced)
                .Select(x => x.Pallet.InboundProductTransactionRow)
                .ToList();

            foreach (var ptr in productTransactionRows)
            {
                ptr.LinkedProductTransactionRowId = Entity.Id;
            }

            // Saves at once on the given context; when no row matched, nothing is modified and
            // nothing is written.
            dbContext.SaveChanges();
        }

        /// <summary>
        /// Returns 0 when finished or when the row does not qualify, and -1 as soon as any sub-step
        /// reports -1.
        /// </summary>
        private int _createOrUpdateAdvancedInvoiceDivert(ErpDatabaseContainer dbContext)
        {
            // An advance-invoice document is never diverted itself, so it exits before any query
            // or setting is read.
            if (OutboundProductTransactionModel.TransactionTypeModel.Entity.IsAdvanceInvoiceDocument)
                return 0;

            var considerCharges = AppSettings.GetValue<bool>("DepositInformations.AdvanceInvoiceAdvancedProcedureConsiderAdvancedCharges");

            // A row without a delivery goes on only when charges are considered and the row has a
            // charge; this also ensures that later stages always find either a delivery id or a
            // charge id.
            if (Entity.DeliveryId.IsNullOrZero())
            {
                if (!considerCharges || (considerCharges && Entity.ChargeId.IsNullOrZero()))
                    return 0;
            }

            int? salesOrderRowId = null;

            // DefaultIfEmpty().First() yields the default instead of throwing when no delivery
            // matches, leaving salesOrderRowId null.
            if (!Entity.DeliveryId.IsNullOrZero())
                salesOrderRowId = dbContext.Deliveries
                    .Where(x => x.Id == Entity.DeliveryId)
                    .Select(x => x.SalesOrderRowId)
                    .DefaultIfEmpty()
                    .First();

            // When the row has both, the charge's result overwrites the delivery's, so a charge
            // that is not an advance clears a value found through the delivery.
            if (!Entity.ChargeId.IsNullOrZero())
                salesOrderRowId = dbContext.Charges
                    .Where(x => x.Id == Entity.ChargeId && x.IsAdvance)
                    .Select(x => x.SalesOrderRowId)
                    .DefaultIfEmpty()
                    .First();

            if (!salesOrderRowId.HasValue)
                return 0;

            // Earlier diverts for this order row are removed, only for rows loaded from a transfer
            // document, before the new amount is computed.
            var checkDeleteDivert = _checkAndDeleteExistingDiverts(Entity.Id, salesOrderRowId.Value, dbContext);
            if (checkDeleteDivert == -1)
                return -1;

            // The setting is negated before being passed to GetHeaderDiscountAmount, here and for
            // each related row below.
            var headerDiscountToConsider = AppSettings.GetValue<bool>("DepositInformations.AdvanceInvoiceAdvancedProcedureAddHeaderAndPaymentMethodDiscountsInRowValuePerUnit");

            // Importo iniziale delle RIGHE ON-ORDER/AUTO
            var amount = RecapAmount - RowDiscountAmount - GetHeaderDiscountAmount(!headerDiscountToConsider) - Entity.DiscountAmount.GetValueOrDefault(decimal.Zero) + RecapConaiAmount;

            // With charges considered, other live rows of the same transaction that reach the same
            // order row, through an advance charge or a delivery, add their net amounts; this row
            // is excluded because its amount is already counted.
            if (considerCharges)
            {
                var rows = dbContext.ProductTransactionRows
                    .Where(x =>
                        x.Id != Entity.Id &&
                        x.ProductTransactionId == Entity.ProductTransactionId &&
                        !x.IsDeleted &&
                        (
                            (x.ChargeId != null && x.Charge.SalesOrderRowId == salesOrderRowId && x.Charge.IsAdvance) || // Oneri accessori
                            (x.DeliveryId != null && x.Delivery.SalesOrderRowId == salesOrderRowId)    // Righe merce
                        )
                     )
                    .Include(x => x.ProductTransaction)
                    .ToList();

                foreach (var row in rows)
                {
                    // A temporary model per row gives access to its computed amounts and is
                    // disposed right after.
                    using (var model = new DynaOutboundProductTransactionRowModel(row))
                    {
                        // Same formula as for this row: RecapAmount 100, RowDiscountAmount 10,
                        // header discount 5, no DiscountAmount (taken as 0) and RecapConaiAmount 2
                        // add 100 - 10 - 5 - 0 + 2 = 87.
                        var rowAmount = model.RecapAmount - model.RowDiscountAmount - model.GetHeaderDiscountAmount(!headerDiscountToConsider) - model.Entity.DiscountAmount.GetValueOrDefault(decimal.Zero) + model.RecapConaiAmount;
                        amount += rowAmount;       // L'importo è la somma di ogni record di riga (farà le verifiche all'interno e restituirà il record da divertire)
                    }
                }
            }

            // Fixed order: on order, then customer-product, then customer; each stage receives the
            // amount the previous one returned.
            var resultTuple = _createOrUpdateAdvancedInvoiceDivertOnOrder(salesOrderRowId.Value, amount, dbContext);
            if (resultTuple.Item1 == -1)
                return -1;

            amount = resultTuple.Item2;
            var divertRows = resultTuple.Item3;

            resultTuple = _createOrUpdateAdvancedInvoiceDivertOnProduct(amount, dbContext);
            if (resultTuple.Item1 == -1)
                return -1;

            amount = resultTuple.Item2;
            divertRows.AddRange(resultTuple.Item3);

            resultTuple = _createOrUpdateAdvancedInvoiceDivertOnCustomer(amount, dbContext);
            if (resultTuple.Item1 == -1)
                return -1;

            // Only the customer stage's divert rows are kept; its returned amount is not read
            // further.
            divertRows.AddRange(resultTuple.Item3);

            // Rows are numbered only when some stage created any; a failure there is returned as
            // -1.
            if (divertRows.Any())
            {
                var enumerateResult = _enumerateDivertRows(divertRows, dbContext);
                if (enumerateResult == -1)
                    return -1;
            }

            return 0;
        }

        /// <summary>
        /// Diverts onto an existing advance-invoice row for this order row when the delivery or
        /// charge belongs to an order row of the on-order advance type, a delivery also having to
        /// be for this row's product. With no match, no product code or no existing advance row, it
        /// returns status 0, the amount unchanged and an empty list.
        /// </summary>
        private Tuple<int, decimal, List<ProductTransactionRow>> _createOrUpdateAdvancedInvoiceDivertOnOrder(int salesOrderRowId, decimal amount, ErpDatabaseContainer dbContext)
        {
            // A zero or negative amount has nothing to divert and passes through unchanged; the
            // other two stages start the same way.
            if (amount <= decimal.Zero)
                return new Tuple<int, decimal, List<ProductTransactionRow>>(0, amount, new List<ProductTransactionRow>());

            // Modalità direttamente sull'Accessorio:
            // non può esistere un Accessorio su codice ordine con gestione di anticipi Valore per Cliente e Valore per Cliente-Prodotto
            var onOrderId = SalesOrderRowModel.OnOrderAdvanceInvoiceTypeId;

            // Deve essere per forza di cose su Codice Ordine?
            var deliveryQuery = dbContext.Deliveries
                .Where(x =>
                    x.Id == Entity.DeliveryId &&
                    x.SalesOrderRowId != null &&
                    x.SalesOrderRow.AdvanceInvoiceTypeId != null &&
                    x.SalesOrderRow.AdvanceInvoiceTypeId == onOrderId &&
                    x.SalesOrderRow.ProductId == Entity.ProductId)
                .Include(x => x.SalesOrderRow.Order.Customer);

            // Oppure può essere su opzione?
            var chargeQuery = dbContext.Charges
                .Where(x =>
                    x.Id == Entity.ChargeId &&
                    x.SalesOrderRowId != null &&
                    x.SalesOrderRow.AdvanceInvoiceTypeId != null && 
                    x.SalesOrderRow.AdvanceInvoiceTypeId == onOrderId)
                .Include(x => x.SalesOrderRow.Order.Customer);

            // Both lookups run; when a delivery is found, its order row is the one passed on.
            var delivery = deliveryQuery.FirstOrDefault();
            var charge = chargeQuery.FirstOrDefault();

            if (delivery != null || charge != null)
            {
                var advanceInvoiceProductCode = AppSettings.GetValue<string>("DepositInformations.AdvanceInvoiceAdvancedProcedureProductCode");

                if (!string.IsNullOrEmpty(advanceInvoiceProductCode))
                {
                    var onlyInvoiceProductGroupCode = DynaTransactionTypeModel.OnlyInvoiceProductGroup;
                    // The advance-invoice product is the one with the configured code in the
                    // only-invoice product group; when none exists, DefaultIfEmpty().First() gives
                    // a default id that IsNullOrZero rejects below.
                    var advanceInvoiceProductId = dbContext.Products
                        .Where(x => x.Code == advanceInvoiceProductCode && x.ProductGroup.Code == onlyInvoiceProductGroupCode && !x.IsDeleted)
                        .Select(x => x.Id)
                        .DefaultIfEmpty()
                        .First();

                    if (!advanceInvoiceProductId.IsNullOrZero())
                    {
                        var dbQuery = dbContext.ProductTransactionRows
                            .Where(x =>
                                x.ProductTransaction.TransactionType.IsAdvanceInvoiceDocument &&
                                x.DeliveryId != null &&
                                x.Delivery.SalesOrderRowId != null &&
                                x.Delivery.SalesOrderRowId == salesOrderRowId &&
                                x.ProductId == advanceInvoiceProductId &&
                                !x.IsDeleted);

                        // A delivery-based row needs an advance row linked to its own product,
                        // while a charge-based row accepts any advance row for the order row.
                        if (delivery != null)
                            dbQuery = dbQuery.Where(x => x.LinkedProductId == Entity.ProductId);

                        var existingDivertedDocumentProductTransactionRow = dbQuery.FirstOrDefault();

                        // The found advance row only proves that one exists; the divert is built
                        // from the order row, delivery, charge and on-order type id.
                        if (existingDivertedDocumentProductTransactionRow != null)
                            return _createAdvancedInvoiceDivert(amount, delivery?.SalesOrderRow ?? charge.SalesOrderRow, delivery, charge, onOrderId, dbContext);
                    }
                }
            }

            return new Tuple<int, decimal, List<ProductTransactionRow>>(0, amount, new List<ProductTransactionRow>());
        }

        /// <summary>
        /// Diverts onto an open advance-invoice row of the same customer that has no delivery and
        /// is linked to this row's product, using the customer-product advance type. The product
        /// code setting and product lookup repeat those of the on-order stage.
        /// </summary>
        private Tuple<int, decimal, List<ProductTransactionRow>> _createOrUpdateAdvancedInvoiceDivertOnProduct(decimal amount, ErpDatabaseContainer dbContext)
        {
            if (amount <= decimal.Zero)
                return new Tuple<int, decimal, List<ProductTransactionRow>>(0, amount, new List<ProductTransactionRow>());

            var advanceInvoiceProductCode = AppSettings.GetValue<string>("DepositInformations.AdvanceInvoiceAdvancedProcedureProductCode");
            if (string.IsNullOrEmpty(advanceInvoiceProductCode))
                return new Tuple<int, decimal, List<ProductTransactionRow>>(0, amount, new List<ProductTransactionRow>());

            var onlyInvoiceProductGroupCode = DynaTransactionTypeModel.OnlyInvoiceProductGroup;
            var advanceInvoiceProductId = dbContext.Products
                .Where(x => x.Code == advanceInvoiceProductCode && x.ProductGroup.Code == onlyInvoiceProductGroupCode && !x.IsDeleted)
                .Select(x => x.Id)
                .DefaultIfEmpty()
                .First();

            if (advanceInvoiceProductId.IsNullOrZero())
                return new Tuple<int, decimal, List<ProductTransactionRow>>(0, amount, new List<ProductTransactionRow>());

            // Closed and deleted advance rows are skipped, and the customer is taken from the
            // outbound transaction, not from the order.
            var existingDivertedDocumentProductTransactionRow = dbContext.ProductTransactionRows
                .Where(x =>
                    x.ProductTransaction.TransactionType.IsAdvanceInvoiceDocument &&
                    x.DeliveryId == null &&
                    x.ProductId == advanceInvoiceProductId &&
                    x.LinkedProductId == Entity.ProductId &&
                    x.ProductTransaction.CustomerId == OutboundProductTransactionModel.Entity.CustomerId &&
                    !x.IsClosed &&
                    !x.IsDeleted)
                .FirstOrDefault();

            if (existingDivertedDocumentProductTransactionRow != null)
            {
                // First() throws when no delivery matches. A row that carries only a charge has
                // no delivery, so its charge supplies the order row instead.
                var delivery = Entity.DeliveryId.IsNullOrZero() ? null : (dbContext.Deliveries as DbQuery<Delivery>)
                    .Include("SalesOrderRow.Order.Customer")
                    .First(x => x.Id == Entity.DeliveryId.Value);
                var charge = delivery != null ? null : dbContext.Charges
                    .Include(x => x.SalesOrderRow.Order.Customer)
                    .First(x => x.Id == Entity.ChargeId.Value);

                var onCustomerProductId = SalesOrderRowModel.ValueOnCustomerProductAdvanceInvoiceTypeId;

                return _createAdvancedInvoiceDivert(amount, delivery?.SalesOrderRow ?? charge.SalesOrderRow, delivery, charge, onCustomerProductId, dbContext);
            }

            return new Tuple<int, decimal, List<ProductTransactionRow>>(0, amount, new List<ProductTransactionRow>());
        }

        /// <summary>
        /// Last stage: diverts what is left onto an open advance-invoice row of the same customer
        /// with neither a delivery nor a linked product, using the per-customer advance type.
        /// </summary>
        private Tuple<int, decimal, List<ProductTransactionRow>> _createOrUpdateAdvancedInvoiceDivertOnCustomer(decimal amount, ErpDatabaseContainer dbContext)
        {
            if (amount <= decimal.Zero)
                return new Tuple<int, decimal, List<ProductTransactionRow>>(0, amount, new List<ProductTransactionRow>());

            var advanceInvoiceProductCode = AppSettings.GetValue<string>("DepositInformations.AdvanceInvoiceAdvancedProcedureProductCode");
            if (string.IsNullOrEmpty(advanceInvoiceProductCode))
                return new Tuple<int, decimal, List<ProductTransactionRow>>(0, amount, new List<ProductTransactionRow>());

            var onlyInvoiceProductGroupCode = DynaTransactionTypeModel.OnlyInvoiceProductGroup;
            var advanceInvoiceProductId = dbContext.Products
                .Where(x => x.Code == advanceInvoiceProductCode && x.ProductGroup.Code == onlyInvoiceProductGroupCode && !x.IsDeleted)
                .Select(x => x.Id)
                .DefaultIfEmpty()
                .First();

            if (advanceInvoiceProductId.IsNullOrZero())
                return new Tuple<int, decimal, List<ProductTransactionRow>>(0, amount, new List<ProductTransactionRow>());

            // LinkedProductId == null separates generic customer advance rows from the
            // product-linked ones used by the previous stage.
            var existingDivertedDocumentProductTransactionRow = dbContext.ProductTransactionRows
                .Where(x =>
                    x.ProductTransaction.TransactionType.IsAdvanceInvoiceDocument &&
                    x.DeliveryId == null &&
                    x.LinkedProductId == null &&
                    x.ProductId == advanceInvoiceProductId &&
                    x.ProductTransaction.CustomerId == OutboundProductTransactionModel.Entity.CustomerId &&
                    !x.IsClosed &&
                    !x.IsDeleted)
                .FirstOrDefault();

            if (existingDivertedDocumentProductTransactionRow != null)
            {
                // As in the customer-product stage, the charge is loaded only when there is no
                // delivery; the early exit in the main method ensures a charge id exists then.
                var delivery = Entity.DeliveryId.IsNullOrZero() ? null : (dbContext.Deliveries as DbQuery<Delivery>)
                    .Include("SalesOrderRow.Order.Customer")
                    .First(x => x.Id == Entity.DeliveryId.Value);
                var charge = delivery != null ? null : dbContext.Charges
                    .Include(x => x.SalesOrderRow.Order.Customer)
                    .First(x => x.Id == Entity.ChargeId.Value);

                var onCustomerId = SalesOrderRowModel.ValueOnCustomerAdvanceInvoiceTypeId;

                return _createAdvancedInvoiceDivert(amount, delivery?.SalesOrderRow ?? charge.SalesOrderRow, delivery, charge, onCustomerId, dbContext);
            }
            return new Tuple<int, decimal, List<ProductTransactionRow>>(0, amount, new List<ProductTransactionRow>());
        }

        /// <summary>
        /// Returns -1 when deleting existing diverts fails and 0 otherwise, including when nothing
        /// needed deleting.
        /// </summary>
        private int _checkAndDeleteExistingDiverts(int productTransactionRowId, int salesOrderRowId, ErpDatabaseContainer dbContext)
        {
            // A row counts as loaded from a transfer when a live link of type
            // MaterialImputationFromTransferDocument names it as the linked row.
            var isLoadedInFromTransfer = dbContext.ProductTransactionRowLinks.Any(x => x.LinkedProductTransactionRowId == productTransactionRowId && x.LinkType == DynaProductTransactionRowLinkModel.MaterialImputationFromTransferDocument && !x.IsDeleted);

            if (isLoadedInFromTransfer)
            {
                var result = _deleteExistingDiverts(salesOrderRowId, dbContext);
                if (result == -1)
                    return -1;
            }

            return 0;
        }
        #endregion
    }
}
