using System;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// What the invoice check report shows of a row: its sales order, its document's payment
    /// method, deadline and transport date, and the warnings where the row or its document differ
    /// from the product, the order or the customer, in the form of the value and quantity warnings.
    /// </summary>
    public partial class ProductTransactionRowModel
    {
        public string SalesOrderNumber => (Entity.SalesOrderRow ?? Entity.Delivery?.SalesOrderRow ?? Entity.Charge?.SalesOrderRow)?.Order?.DocumentNumber;

        public string PaymentMethodFullName => JoinCodeAndDescription(Entity.ProductTransaction?.PaymentMethod?.Code, Entity.ProductTransaction?.PaymentMethod?.Description);

        public string DeadLineFullName => JoinCodeAndDescription(Entity.ProductTransaction?.Deadline?.Code, Entity.ProductTransaction?.Deadline?.Description);

        public DateTime? TransportDateTime => Entity.ProductTransaction?.TransportDateTime;

        public string ConaiWeightWarningMessage => Warning(Entity.ConaiWeight.IsNullOrZero(), "ConaiWeightWarning");

        public string ProductConaiWeightWarningMessage => Warning(Entity.Product != null && Entity.ConaiWeight.GetValueOrDefault() != Entity.Product.ConaiWeight.GetValueOrDefault(), "ProductConaiWeightWarning");

        public string PaymentMethodWarningMessage => Warning(DocumentCustomer != null && Entity.ProductTransaction.PaymentMethodId != DocumentCustomer.PaymentMethodId, "CustomerPaymentMethodWarning");

        public string DeadlineWarningMessage => Warning(DocumentCustomer != null && Entity.ProductTransaction.DeadlineId != DocumentCustomer.DeadlineId, "CustomerDeadlineWarning");

        public string SalesAgentWarningMessage => Warning(DocumentCustomer != null && Entity.ProductTransaction.SalesAgentId != DocumentCustomer.SalesAgentId, "CustomerSalesAgentWarning");

        /// <summary>
        /// The row's invoice price differs from its purchase order row's.
        /// </summary>
        public string OrderValuePerUnitWarningMessage => Warning(Entity.PurchaseOrderRow != null
            && (Entity.InvoiceValuePerUnit ?? Entity.ValuePerUnit).GetValueOrDefault() != (Entity.PurchaseOrderRow.InvoiceValuePerUnit ?? Entity.PurchaseOrderRow.ValuePerUnit).GetValueOrDefault(),
            "PurchaseOrderRowInvoiceValuePerUnitWarning");

        private Customer DocumentCustomer => Entity.ProductTransaction?.Customer;

        private static string Warning(bool shouldWarn, string name) =>
            shouldWarn ? App.Resources.GetByKey("Entities.ProductTransactionRow.Properties." + name + ".Label") ?? "" : string.Empty;
    }
}
