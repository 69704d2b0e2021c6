namespace ERP.Core.ViewModels.BomsViews
{
    /// <summary>
    /// Defines the <see cref="OrderMode" />.
    /// </summary>
    public enum OrderMode
    {
        /// <summary>
        /// Defines the ASC.
        /// </summary>
        ASC,
        /// <summary>
        /// Defines the DESC.
        /// </summary>
        DESC
    }
}
