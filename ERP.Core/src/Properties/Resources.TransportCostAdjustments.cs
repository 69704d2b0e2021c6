namespace ERP.Core.Properties
{
    /// <summary>
    /// The labels the transport cost adjustment views name as static resources: each is the
    /// resource of its name, or its name while the resources hold none.
    /// </summary>
    internal partial class Resources
    {
        internal static string ADJUSTMENT_CONDITION => _getOrName(nameof(ADJUSTMENT_CONDITION));
        internal static string ADJUSTMENT_RELATION => _getOrName(nameof(ADJUSTMENT_RELATION));
        internal static string ADJUSTMENT_RELATION_VALUE => _getOrName(nameof(ADJUSTMENT_RELATION_VALUE));
        internal static string ADJUSTMENT_VALUE_TYPE => _getOrName(nameof(ADJUSTMENT_VALUE_TYPE));
        internal static string ADJUSTMENT_VALUE => _getOrName(nameof(ADJUSTMENT_VALUE));
        internal static string VEHICLE_TYPE => _getOrName(nameof(VEHICLE_TYPE));
    }
}
