namespace ERP.Core.Models
{
    /// <summary>
    /// Defines the <see cref="ITECHinfosDropColor" />.
    /// </summary>
    public enum ITECHinfosDropColor
    {
        /// <summary>
        /// Defines the red.
        /// </summary>
        red,

        /// <summary>
        /// Defines the yellow.
        /// </summary>
        yellow,

        /// <summary>
        /// Defines the green.
        /// </summary>
        green,

        /// <summary>
        /// Defines the grey.
        /// </summary>
        grey,
    }
}
