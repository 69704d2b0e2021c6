namespace ERP.Domain
{
    /// <summary>
    /// The parts of the resource keys ("Entities.BomDetail.Properties.ScoreType.Label") that the
    /// validators join to name a field.
    /// </summary>
    public static class Constants
    {
        public static class Resources
        {
            public const string STR_ENTITY_BOMDETAIL = "Entities.BomDetail";
        }

        public static class BomDetailConstants
        {
            public const string PROPERTIES = "Properties";
            public const string PROPERTY_SCORETYPE = "ScoreType";
        }

        public static class ResourceConstants
        {
            public const string LABEL = "Label";
        }
    }
}
