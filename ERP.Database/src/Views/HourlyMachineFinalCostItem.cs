/*
 * Holds a machine's code and description together with per-year final cost items, and exposes
 * those items sorted by Year through a computed list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;

namespace ERP.Database.Views
{
    public class HourlyMachineFinalCostItem : BaseViewItem
    {
        private int _id;
        public override int Id { get => _id; set => _id = value; }

        private string _machineCode;
        public string MachineCode { get => _machineCode; set => _machineCode = value; }

        private string _machineDescription;
        public string MachineDescription { get => _machineDescription; set => _machineDescription = value; }

        /// <summary>
        /// Builds a new list on every read, sorted ascending by Year; for example, items with years
        /// 3, 1, 2 come back as 1, 2, 3. OrderBy is stable, so items sharing a year keep their
        /// collection order. Changes to the returned list do not reach the collection. If the
        /// collection has been set to null, the read throws.
        /// </summary>
        public List<HourlyMachineFinalCostByYearItem> HourlyMachineFinalCostByYearOrderedItems =>
            HourlyMachineFinalCostByYearItems.OrderBy(x => x.Year).ToList();

        public HourlyMachineFinalCostItem() =>
            HourlyMachineFinalCostByYearItems = new ObservableCollection<HourlyMachineFinalCostByYearItem>();

        public virtual ObservableCollection<HourlyMachineFinalCostByYearItem> HourlyMachineFinalCostByYearItems
        {
            get;
            set;
        }

    }
}
