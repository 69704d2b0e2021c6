namespace ERP.Core.Models
{
    /// <summary>
    /// Defines the <see cref="ScoresManagement" />.
    /// </summary>
    public enum ScoresManagement
    {
        /// <summary>
        /// Defines the Scores.
        /// </summary>
        Scores,

        /// <summary>
        /// Defines the Ribbons.
        /// </summary>
        Ribbons,

        /// <summary>
        /// Defines the Cutting.
        /// </summary>
        Cutting,
    }
}
