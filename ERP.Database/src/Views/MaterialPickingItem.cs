using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// A material picking of a production order row: job number, row, first machine and start time.
    /// </summary>
    public class MaterialPickingItem : BaseViewItem
    {
        public override int Id { get; set; }
        public int? FirstMachineId { get; set; }
        public string OrderJobNumber { get; set; }
        public int? ProductionOrderRowId { get; set; }
        public int RowNumber { get; set; }
        public DateTime? StartTime { get; set; }
        public string OrderDocumentNumber { get; set; }
        public int? QualityId { get; set; }
        public DateTime? ProductionDate { get; set; }
    }
}
