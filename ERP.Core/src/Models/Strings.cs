namespace ERP.Core.Models
{
    /// <summary>
    /// Resource keys by path, so a rule names its label as Strings.Entities.Default.Properties.Code.Label
    /// and reads the text through App.Resources.GetByKey.
    /// </summary>
    public static class Strings
    {
        public static class Entities
        {
            public static class Default
            {
                public static class Properties
                {
                    public static class Code
                    {
                        public const string Label = "Entities.Default.Properties.Code.Label";
                    }

                    public static class ExternalCode
                    {
                        public const string Label = "Entities.Default.Properties.ExternalCode.Label";
                    }
                }
            }
        }
    }
}
