namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Defines the <see cref="InnerEditableListScanResult" />.
    /// </summary>
    public enum InnerEditableListScanResult
    {
        /// <summary>
        /// Defines the NotFound.
        /// </summary>
        NotFound = 0,
        /// <summary>
        /// Defines the HasLaterMovements.
        /// </summary>
        HasLaterMovements = 1,
        /// <summary>
        /// Defines the PerfectMatch.
        /// </summary>
        PerfectMatch = 2,
        /// <summary>
        /// Defines the Match.
        /// </summary>
        Match = 3,
        /// <summary>
        /// Defines the MultipleResults.
        /// </summary>
        MultipleResults = 4
    }
}
