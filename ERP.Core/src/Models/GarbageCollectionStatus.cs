namespace ERP.Core.Models
{
    /// <summary>
    /// The stored status of a garbage collection (its Status column).
    /// </summary>
    public enum GarbageCollectionStatus
    {
        Planned = 0,
        OnRoute = 1,
        Completed = 2
    }
}
