using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// A scheduled machine step of a planned production order row, with its order, customer and planned times.
    /// </summary>
    public class PlannedProductionOrderRowRoutingStatusItem : BaseViewItem
    {
        public override int Id { get; set; }
        public string MachineCode { get; set; }
        public string MachineDescription { get; set; }
        public int Sequence { get; set; }
        public string OrderNumber { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName1 { get; set; }
        public DateTime ScheduledStartTime { get; set; }
        public DateTime ScheduledEndTime { get; set; }
        public decimal ScheduledQuantity { get; set; }
        public bool IsLate { get; set; }
    }
}
