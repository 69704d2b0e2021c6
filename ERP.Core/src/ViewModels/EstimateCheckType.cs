namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Defines the <see cref="EstimateCheckType" />.
    /// </summary>
    public enum EstimateCheckType
    {
        /// <summary>
        /// Defines the Red.
        /// </summary>
        Red,
        /// <summary>
        /// Defines the Yellow.
        /// </summary>
        Yellow,
        /// <summary>
        /// Defines the Green.
        /// </summary>
        Green
    }
}
