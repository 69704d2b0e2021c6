using System;
using System.Collections.ObjectModel;

namespace ERP.Database.Views
{
    /// <summary>
    /// The final hourly costs of a machine in one year, month by month.
    /// </summary>
    public class HourlyMachineFinalCostByYearItem : BaseViewItem
    {
        public HourlyMachineFinalCostByYearItem()
        {
            HourlyMachineFinalCostByMonthItems = new ObservableCollection<HourlyMachineFinalCostByMonthItem>();
        }

        public override int Id { get; set; }
        public virtual ObservableCollection<HourlyMachineFinalCostByMonthItem> HourlyMachineFinalCostByMonthItems { get; set; }
        public int? MachineId { get; set; }
        public int Month { get; set; }
        public int Year { get; set; }
    }
}
