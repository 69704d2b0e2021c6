using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// The final hourly costs of a machine in one month.
    /// </summary>
    public class HourlyMachineFinalCostByMonthItem : BaseViewItem
    {
        public override int Id { get; set; }
        public int Month { get; set; }
    }
}
