namespace ERP.Database
{
    /// <summary>
    /// Scheduling state stored in ProductionOrderRowRoutingStatus.ScheduleStatus.
    /// </summary>
    public enum ProductionOrderRowRoutingStatusScheduleStatusEnum
    {
    }
}
