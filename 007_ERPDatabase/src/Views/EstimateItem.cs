using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// Row of a database view, with the columns its callers use.
    /// </summary>
    public class EstimateItem : BaseViewItem
    {
        public override int Id { get; set; }
        public int BomId { get; set; }
        public int BomType { get; set; }
        public int? CustomerId { get; set; }
        public bool IsInQuote { get; set; }
        public int? SeriesId { get; set; }
        public DateTime Date { get; set; }
    }
}
