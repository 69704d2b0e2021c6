using System;

namespace ERP.Database.DynaSearchs
{
    /// <summary>
    /// Row of a search view, with the columns its callers use.
    /// </summary>
    public class QuoteRowDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }
        public int? CustomerId { get; set; }
        public bool IsClosed { get; set; }
        public DateTime QuoteDate { get; set; }
        public int QuoteId { get; set; }
        public int RevisionNumber { get; set; }
        public int RowNumber { get; set; }
    }
}
