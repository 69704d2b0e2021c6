namespace ERP.Database
{
    /// <summary>
    /// The time a production row's consumption report gives one machine of one BOM routing step.
    /// </summary>
    public class ProductionOrderRowConsumptionsPartsForMachine
    {
        public int Id { get; set; }

        public int ProductionOrderRowConsumptionReportId { get; set; }

        public int ProductionOrderRowId { get; set; }

        public int? BomRoutingId { get; set; }

        public int MachineId { get; set; }

        /// <summary>
        /// Seconds the machine took for the part.
        /// </summary>
        public int ExecutionTime { get; set; }
    }
}
