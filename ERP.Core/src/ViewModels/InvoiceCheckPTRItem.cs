using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// A row of the invoice check report as exported: the report's columns, the row's catalogue
    /// price, its status and the warnings the report flags, each with the value it differs from.
    /// </summary>
    public class InvoiceCheckPTRItem : GetInvoiceCheckProductTransactionRowsReportResult
    {
        /// <summary>
        /// The catalogue price of the row's product for its holder on the document date.
        /// </summary>
        public decimal? CatalogPrice { get; set; }

        public string ParsedTransactionStatus => string.IsNullOrEmpty(TransactionStatusNameResourceKey) ? string.Empty : App.Resources.GetByKey(TransactionStatusNameResourceKey);

        public string ValuePerUnitWarningMessage => _warning(ShouldWarnValuePerUnit, "ValuePerUnitWarning");

        public string ConaiWeightWarningMessage => _warning(ShouldWarnConaiWeight, "ConaiWeightWarning");

        public string ProductConaiWeightWarningMessage => _warning(ShouldWarnProductConaiWeight, "ProductConaiWeightWarning", ProductConaiWeight?.ToString());

        public string PaymentMethodWarningMessage => _warning(ShouldWarnCustomerPaymentMethod, "CustomerPaymentMethodWarning", CustomerPaymentMethod)
            + _warning(ShouldWarnSupplierPaymentMethod, "SupplierPaymentMethodWarning", SupplierPaymentMethod);

        public string DeadlineWarningMessage => _warning(ShouldWarnCustomerDeadline, "CustomerDeadlineWarning", CustomerDeadline)
            + _warning(ShouldWarnSupplierDeadline, "SupplierDeadlineWarning", SupplierDeadline);

        public string SalesAgentWarningMessage => _warning(ShouldWarnCustomerSalesAgent, "CustomerSalesAgentWarning", CustomerSalesAgent)
            + _warning(ShouldWarnSupplierSalesAgent, "SupplierSalesAgentWarning", SupplierSalesAgent);

        public string OrderValuePerUnitWarningMessage => _warning(ShouldWarnOrderValuePerUnitSalesOrderPrice, "SalesOrderRowInvoiceValuePerUnitWarning", SalesOrderRowPrice?.ToString("N" + PriceDecimalsNumber))
            + _warning(ShouldWarnOrderValuePerUnitPurchaseOrderPrice, "PurchaseOrderRowInvoiceValuePerUnitWarning", PurchaseOrderRowInvoiceValuePerUnit?.ToString("N" + PriceDecimalsNumber));

        public string QuantityWarningMessage => _warning(ShouldWarnQuantity, "QuantityWarning");

        /// <summary>
        /// Warns where the row's invoiced price is not its catalogue price.
        /// </summary>
        public string CatalogPriceWarningMessage => _warning(CatalogPrice.HasValue && CatalogPrice != (InvoiceValuePerUnit ?? ValuePerUnit), "CatalogPriceWarningMessage", CatalogPrice?.ToString("N" + PriceDecimalsNumber));

        private static string _warning(bool shouldWarn, string name, string value = null)
        {
            if (!shouldWarn)
            {
                return string.Empty;
            }

            var label = App.Resources.GetByKey("Entities.ProductTransactionRow.Properties." + name + ".Label") ?? string.Empty;

            return string.IsNullOrEmpty(value) ? label : $"{label}: {value}";
        }
    }
}
