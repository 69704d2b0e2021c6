namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Defines the <see cref="RawMaterialUsagesAction" />.
    /// </summary>
    public enum RawMaterialUsagesAction
    {
        /// <summary>
        /// Defines the None.
        /// </summary>
        None,

        /// <summary>
        /// Defines the Unload.
        /// </summary>
        Unload,

        /// <summary>
        /// Defines the Split.
        /// </summary>
        Split
    }
}
