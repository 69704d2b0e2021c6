/*
 * Plain result row with only auto-properties and no logic. It has the same shape as the cliche
 * report row, but the tool is held in ToolCode and the ToolDescr1 to ToolDescr3 descriptions.
 */
using System;

namespace ERP.Database
{
    public class GetBomRoutingMaterialsCutterReportResult
    {
        public string BomCode { get; set; }
        public string ProductDesc1 { get; set; }
        public string ProductDesc2 { get; set; }
        public string ProductDesc3 { get; set; }
        public DateTime? LastOrderDate { get; set; }
        public DateTime? LastOrderDateGeneral { get; set; }
        public string ToolCode { get; set; }
        public string ToolDescr1 { get; set; }
        public string ToolDescr2 { get; set; }
        public string ToolDescr3 { get; set; }
        public string DepositLocation { get; set; }
        public string Customer { get; set; }
        public string SheetDims { get; set; }
        /// <summary>
        /// Nullable counts and dates let a row carry no value rather than a zero or a default date.
        /// </summary>
        public int? UnusedDays { get; set; }
        public int? UnusedDaysGeneral { get; set; }
        public DateTime? PreviousErpLastUse { get; set; }
        public int? NumberOfOrderUsedIn { get; set; }
        public int? NumberOfTimesUsed { get; set; }
        public string LastMachineUsed { get; set; }
        public string LastPurchaseOrderNumber { get; set; }
        public int? NominalLifeSpan { get; set; }
        public int? NumberOfTimesUsedFromLastRepair { get; set; }
        public int? UsedPercentage { get; set; }
    }
}
