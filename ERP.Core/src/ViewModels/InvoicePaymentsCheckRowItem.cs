using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// One row of a paid invoice: the paid amount and each agent's commission percentage and amount
    /// on it, from the agent's commission adjustments for the row's product, customer and series.
    /// </summary>
    public class InvoicePaymentsCheckRowItem
    {
        private readonly int? _seriesId;
        private decimal? _commission;
        private decimal? _commission2;

        public InvoicePaymentsCheckRowItem(int? seriesId)
        {
            _seriesId = seriesId;
        }

        public decimal Amount { get; set; }
        public Product Product { get; set; }
        public int ParsedPriceDecimalsNumber { get; set; }
        public int CustomerId { get; set; }
        public int? SalesAgentId { get; set; }
        public int? SalesAgent2Id { get; set; }
        public decimal? SalesOrderRowGrossAmount { get; set; }

        /// <summary>
        /// The first agent's commission percentage; null without an agent.
        /// </summary>
        public decimal? Commission => SalesAgentId.HasValue ? _commission ??= _getCommission(SalesAgentId.Value) : null;

        public decimal? Commission2 => SalesAgent2Id.HasValue ? _commission2 ??= _getCommission(SalesAgent2Id.Value) : null;

        public decimal? SalesAgentCommission => Commission.HasValue ? Amount * Commission.Value / 100m : null;

        public decimal? SalesAgent2Commission => Commission2.HasValue ? Amount * Commission2.Value / 100m : null;

        private decimal _getCommission(int salesAgentId)
        {
            return SalesAgentCommissionAdjustmentModel.GetSalesAgentCommissionAdjustment(salesAgentId, Product?.ProductCategoryId, CustomerId, Product?.Id, _seriesId, SalesOrderRowGrossAmount);
        }
    }
}
