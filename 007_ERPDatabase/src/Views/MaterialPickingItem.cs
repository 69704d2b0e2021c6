using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// Row of a database view, with the columns its callers use.
    /// </summary>
    public class MaterialPickingItem : BaseViewItem
    {
        public override int Id { get; set; }
        public int? FirstMachineId { get; set; }
        public string OrderJobNumber { get; set; }
        public int? ProductionOrderRowId { get; set; }
        public int RowNumber { get; set; }
        public DateTime? StartTime { get; set; }
    }
}
