/*
 * Plain per-day result row: for each DocumentDate, M2 and Value totals for box and sheet, given
 * separately for sales and for outbound.
 */
using System;

namespace ERP.Database
{
    public class GetSoldByDayBoardResult
    {
        public DateTime DocumentDate { get; set; }
        public decimal M2BoxSales { get; set; }
        public decimal ValueBoxSales { get; set; }
        public decimal M2SheetSales { get; set; }
        public decimal ValueSheetSales { get; set; }
        public decimal M2BoxOutbound { get; set; }
        public decimal ValueBoxOutbound { get; set; }
        public decimal M2SheetOutbound { get; set; }
        public decimal ValueSheetOutbound { get; set; }
    }
}
