/*
 * One costed routing step: a production order row with its document, job, row and sequence
 * numbers, the machine used, a nullable duration and nullable fix, variable and amortization
 * costs.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database.Finals
{
    public class RoutingsCost
    {
        public int ProductionOrderRowId { get; set; }
        public string DocumentNumber { get; set; }
        public int JobNumber { get; set; }
        public int RowNumber { get; set; }
        public int Sequence { get; set; }
        public int MachineId { get; set; }
        public string MachineCode { get; set; }
        public string MachineDescription { get; set; }
        public Nullable<TimeSpan> Duration { get; set; }
        public Nullable<decimal> FixCost { get; set; }
        public Nullable<decimal> VariableCost { get; set; }
        public Nullable<decimal> AmortizationCost { get; set; }
    }
}
