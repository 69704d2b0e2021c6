namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Defines the <see cref="UnloadType" />.
    /// </summary>
    public enum UnloadType
    {
        /// <summary>
        /// Defines the Consumed.
        /// </summary>
        Consumed,

        /// <summary>
        /// Defines the Sold.
        /// </summary>
        Sold,

        /// <summary>
        /// Defines the All.
        /// </summary>
        All
    }
}
