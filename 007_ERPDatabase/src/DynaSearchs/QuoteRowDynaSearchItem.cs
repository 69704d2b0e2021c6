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
        public string CustomerName1 { get; set; }
        public string Description1 { get; set; }
        public bool IsClosed { get; set; }
        public string ProductCode { get; set; }
        public string ProductGroupDescription { get; set; }
        public DateTime QuoteDate { get; set; }
        public string QuoteFullName { get; set; }
        public int QuoteId { get; set; }
        public int RevisionNumber { get; set; }
        public int RowNumber { get; set; }
    }
}
