namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Defines the <see cref="StereoDefinitionsAndToolsOrderState" />.
    /// </summary>
    public enum StereoDefinitionsAndToolsOrderState
    {
        /// <summary>
        /// Defines the Open.
        /// </summary>
        Open,
        /// <summary>
        /// Defines the Closed.
        /// </summary>
        Closed,
        /// <summary>
        /// Defines the OpenAndClose.
        /// </summary>
        OpenAndClose
    }
}
