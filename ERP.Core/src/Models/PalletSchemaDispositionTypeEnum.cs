namespace ERP.Core.Models
{
    /// <summary>
    /// Defines the <see cref="PalletSchemaDispositionTypeEnum" />.
    /// </summary>
    public enum PalletSchemaDispositionTypeEnum
    {
        /// <summary>
        /// Defines the Normal.
        /// </summary>
        Normal,
        /// <summary>
        /// Defines the Mosaic.
        /// </summary>
        Mosaic,
        /// <summary>
        /// Defines the Odd.
        /// </summary>
        Odd
    }
}
