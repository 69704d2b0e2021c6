namespace ERP.Domain.Components.MapBuilder
{
    /// <summary>
    /// LocationInfoHelper class.
    /// </summary>
    public static class LocationInfoHelper
    {
        /// <summary>
        /// Enum for specifying mode Deposit Map Quantities.
        /// </summary>
        public enum MapQuantitiesModeEnum
        {
            /// <summary>
            /// Number.
            /// </summary>
            Number,
            /// <summary>
            /// M3.
            /// </summary>
            M3
        }

        /// <summary>Gets or sets the map quantities mode.</summary>
        /// <value>The map quantities mode.</value>
        public static MapQuantitiesModeEnum MapQuantitiesMode { get; set; }
    }
}
