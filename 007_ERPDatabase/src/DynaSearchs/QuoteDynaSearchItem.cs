using System;

namespace ERP.Database.DynaSearchs
{
    /// <summary>
    /// Row of a search view, with the columns its callers use.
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
