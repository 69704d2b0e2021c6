using System;

namespace ERP.Database.DynaSearchs
{
    /// <summary>
    /// A quote row found by the search: quote, revision, row, customer, product and description.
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
