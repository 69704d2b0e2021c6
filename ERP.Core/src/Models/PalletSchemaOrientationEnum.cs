namespace ERP.Core.Models
{
    /// <summary>
    /// Defines the <see cref="PalletSchemaOrientationEnum" />.
    /// </summary>
    public enum PalletSchemaOrientationEnum
    {
        /// <summary>
        /// Defines the Horizontal.
        /// </summary>
        Horizontal,
        /// <summary>
        /// Defines the Vertical.
        /// </summary>
        Vertical
    }
}
