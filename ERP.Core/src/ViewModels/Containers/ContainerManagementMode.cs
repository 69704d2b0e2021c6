namespace ERP.Core.ViewModels.Containers
{
    /// <summary>
    /// Defines the <see cref="ContainerManagementMode" />.
    /// </summary>
    public enum ContainerManagementMode
    {
        /// <summary>
        /// Defines the Transfer.
        /// </summary>
        Transfer,
        /// <summary>
        /// Defines the Open.
        /// </summary>
        Open,
        /// <summary>
        /// Defines the Return.
        /// </summary>
        Return
    }
}
