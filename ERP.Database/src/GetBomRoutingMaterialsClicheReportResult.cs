/*
 * Plain result row with only auto-properties and no logic. It carries a BomCode with three product
 * descriptions, plus a cliche's code, descriptions, deposit location, customer, sheet dimensions,
 * and its usage counts and dates.
 */
using System;

namespace ERP.Database
{
    public class GetBomRoutingMaterialsClicheReportResult
    {
        public string BomCode { get; set; }
        public string ProductDesc1 { get; set; }
        public string ProductDesc2 { get; set; }
        public string ProductDesc3 { get; set; }
        /// <summary>
        /// The dates and counts are nullable, so a row can hold no value instead of a default date
        /// or a zero.
        /// </summary>
        public DateTime? LastOrderDate { get; set; }
        public DateTime? LastOrderDateGeneral { get; set; }
        public string ClicheCode { get; set; }
        public string ClicheDescription1 { get; set; }
        public string ClicheDescription2 { get; set; }
        public string ClicheDescription3 { get; set; }
        public string DepositLocation { get; set; }
        public string Customer { get; set; }
        public string SheetDims { get; set; }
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
