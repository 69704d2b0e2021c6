namespace ERP.Domain.Helpers.WarehouseValuationHelpers
{
    /// <summary>
    /// Identifies what a move does from a given calculation
    /// product's perspective (a specific size at a specific warehouse place).
    /// </summary>
    public enum ValuationMovementRole
    {
        /// <summary>
        /// Load and TransferIn add stock to the product; Unload and TransferOut remove it;
        /// ValueAdjustment changes only value.
        /// </summary>
        Load,
        TransferIn,
        Unload,
        TransferOut,
        ValueAdjustment
    }
}
