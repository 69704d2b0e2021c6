namespace ERP.Core.ViewModels.TripPlannings
{
    /// <summary>
    /// What a pin on the trip planning map stands for; the map draws each kind with the template
    /// keyed by its name followed by "Pin".
    /// </summary>
    public enum PushpinType
    {
        Deposit,
        Destination,
        Plant,
        Warehouse,
    }
}
