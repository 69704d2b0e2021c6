using System;

namespace ERP.Database
{
    /// <summary>
    /// The dates a document can be moved between (GetProductTransactionAvailableDateRange); a
    /// missing bound leaves that side open.
    /// </summary>
    public class GetProductTransactionAvailableDateRangeResult
    {
        public DateTime? MinDate { get; set; }
        public DateTime? MaxDate { get; set; }
    }
}
