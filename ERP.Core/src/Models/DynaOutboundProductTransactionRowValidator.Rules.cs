/*
 * Registers FluentValidation rules for a product transaction row model. Each rule reads a property
 * of the model's Entity and names that field with a localized resource label, so failure messages
 * show the label. Each private method adds its rules only when it runs, so a validator enforces
 * only the checks whose methods were invoked. Calling one method twice adds the same check twice.
 */
using static ERP.Core.App;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;

using FluentValidation;

namespace ERP.Core.Models
{
    public partial class DynaOutboundProductTransactionRowValidator : AbstractValidator<BaseModel<ProductTransactionRow, IGenericTable<ITableField>>>
    {
        #region Header

        private void AddDeliveryRule()
        {
            // An id counts as set only if it is present and not 0; a DeliveryId of 0 fails even
            // though it holds a value.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.DeliveryId).NotNull().NotEqual(0)
                .WithName(Resources.GetByKey("Entities.PurchaseOrders.Properties.Delivery.Label"));
        }

        private void AddPurchaseOrderRowRule()
        {
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.PurchaseOrderRowId).NotNull().NotEqual(0)
                .WithName(Resources.GetByKey("Entities.PurchaseOrders.Properties.PurchaseOrderRow.Label"));
        }

        private void AddProductionOrderRowRule()
        {
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ProductionOrderRowId).NotNull().NotEqual(0)
                .WithName(Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrderRow.Label"));
        }

        #endregion


        #region Warehouse

        private void AddLinkedProductTransactionRowRule()
        {
            // This is the same id check as the header rules, applied to the linked row reference.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.LinkedProductTransactionRowId).NotNull().NotEqual(0)
                .WithName(Resources.GetByKey("Entities.PurchaseOrder.Properties.ProductTransactionRow.Label"));
        }

        #endregion

        #region System

        private void AddSystemStatusRule()
        {
            // A status id of 0 is rejected the same way, so the row must carry a non-zero status
            // id.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.SystemStatusId).NotNull().NotEqual(0)
                .WithName(Resources.GetByKey("SystemStatus.SystemStatusCombo.Title.Label"));
        }

        #endregion


        #region Lines

        private void AddQuantityRules()
        {
            // Each quantity is checked on its own, so a row with MainQuantity 5 and
            // InvoiceQuantity -1 fails only on the invoice quantity.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.MainQuantity).GreaterThanOrEqualTo(0)
                .WithName(Resources.GetByKey("Entities.ProductTransaction.Properties.MainQuantity.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.InvoiceQuantity).GreaterThanOrEqualTo(0)
                .WithName(Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceQuantity.Label"));
        }

        #endregion


        #region Document

        private void AddNonPositiveQuantityRules()
        {
            // These mirror the quantity rules. A MainQuantity of -3 passes here but fails the
            // greater-or-equal rule, so if both methods run, only 0 satisfies both.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.MainQuantity).LessThanOrEqualTo(0)
                .WithName(Resources.GetByKey("Entities.ProductTransaction.Properties.MainQuantity.Label"));

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.InvoiceQuantity).LessThanOrEqualTo(0)
                .WithName(Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceQuantity.Label"));
        }

        #endregion
    }
}
