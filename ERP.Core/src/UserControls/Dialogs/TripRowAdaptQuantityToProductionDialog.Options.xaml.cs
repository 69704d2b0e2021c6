namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// Defines the <see cref="TripRowAdaptQuantityToProductionDialogOptions" />.
    /// </summary>
    public enum TripRowAdaptQuantityToProductionDialogOptions
    {
        /// <summary>
        /// Defines the DeliveryTheorical.
        /// </summary>
        DeliveryTheorical,
        /// <summary>
        /// Defines the AdaptToReality.
        /// </summary>
        AdaptToReality
    }
}
