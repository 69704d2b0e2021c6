namespace ERP.Database.Views
{
    /// <summary>
    /// State of an inventory (InventoryItem.Status).
    /// </summary>
    public enum InventoryStatus
    {
        ReadingBarcodes,
        PendingForInventory,
        FinishedInventory
    }
}
