namespace ERP.Core
{
    /// <summary>
    /// Codes of a production order row routing's status (ProductionOrderRowRoutingStatus.StatusId).
    /// </summary>
    public enum RoutingStatusCode
    {
        Double
    }
}
