namespace ERP.Core.ViewModels.TripPlannings
{
    /// <summary>
    /// What a pin on the trip planning map stands for; the map picks the pin's template by this
    /// name followed by "Pin".
    /// </summary>
    public enum PushpinType
    {
        Deposit,
        Destination,
        Plant,
        Warehouse
    }
}
