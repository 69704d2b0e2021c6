namespace ERP.Core.ViewModels.TripPlannings
{
    /// <summary>
    /// Which deliveries the available deliveries list shows: those still to plan, those already
    /// in a trip, or those already shipped on an outbound document.
    /// </summary>
    public enum AvailabilityType
    {
        Available,
        InTrip,
        InOutbound
    }
}
