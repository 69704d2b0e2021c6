using System;

namespace ERP.Core.Models
{
    /// <summary>
    /// Defines the <see cref="PalletSchemaOversizesTypeEnum" />.
    /// </summary>
    public enum PalletSchemaOversizesTypeEnum
    {
        /// <summary>
        /// Defines the None.
        /// </summary>
        None,
        /// <summary>
        /// Defines the Horizontal.
        /// </summary>
        Horizontal,
        /// <summary>
        /// Defines the Vertical.
        /// </summary>
        Vertical,
        /// <summary>
        /// Defines the Double.
        /// </summary>
        Double
    }
}
