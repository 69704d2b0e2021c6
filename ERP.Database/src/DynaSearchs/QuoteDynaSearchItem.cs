using System;

namespace ERP.Database.DynaSearchs
{
    /// <summary>
    /// A quote found by the search: customer, series, dates, currency and exchange rate.
    /// </summary>
    public class QuoteDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }
        public string CustomerName1 { get; set; }
        public int? CurrencyId { get; set; }
        public int CustomerId { get; set; }
        public decimal? ExchangeRateValue { get; set; }
        public DateTime QuoteDate { get; set; }
        public DateTime? QuoteExpirationDate { get; set; }
        public string QuoteFullName { get; set; }
        public int? SeriesId { get; set; }
    }
}
