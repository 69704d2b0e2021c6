namespace ERP.Core.ViewModels.Dialogs
{
    /// <summary>
    /// Defines the <see cref="EditOption" />.
    /// </summary>
    public enum EditOption
    {
        /// <summary>
        /// Defines the MassiveEdit.
        /// </summary>
        MassiveEdit,

        /// <summary>
        /// Defines the SingleEdit.
        /// </summary>
        SingleEdit,

        /// <summary>
        /// Defines the Abort.
        /// </summary>
        Abort
    }
}
