namespace ERP.Core.ViewModels.Dialogs
{
    /// <summary>
    /// Defines the <see cref="DuplicateResultType" />.
    /// </summary>
    public enum DuplicateResultType
    {
        /// <summary>
        /// Defines the Review.
        /// </summary>
        Review,

        /// <summary>
        /// Defines the Duplicate.
        /// </summary>
        Duplicate,

        /// <summary>
        /// Defines the Abort.
        /// </summary>
        Abort
    }
}
