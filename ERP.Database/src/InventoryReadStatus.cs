namespace ERP.Database
{
    /// <summary>
    /// State of a pallet read during a warehouse inventory (InventoryReadItem.Status and the parsed
    /// reads' Status): pending, or the outcome of comparing the read with the pallet's stock.
    /// </summary>
    public enum InventoryReadStatus
    {
        Pending,
        Ok,
        LocationChanged,
        Transfered,
        Restored,
        Unloaded,
        Shipped,
        Failed,
        WasDeleted,
        FatherOfSplit,
        IgnoredByUser,
        Loaded
    }
}
