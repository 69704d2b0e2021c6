using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// Row of a database view, with the columns its callers use.
    /// </summary>
    public class HourlyMachineFinalCostByMonthItem : BaseViewItem
    {
        public override int Id { get; set; }
        public int Month { get; set; }
    }
}
