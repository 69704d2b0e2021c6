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
        public DateTime QuoteDate { get; set; }
        public string QuoteFullName { get; set; }
    }
}
