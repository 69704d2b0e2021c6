namespace ERP.Database
{
    /// <summary>
    /// Routing status codes compared with ProductionOrderRowRoutingStatus.StatusId.
    /// </summary>
    public enum RoutingStatusCode
    {
        /// <summary>A routing step scheduled twice.</summary>
        Double = 0
    }
}
