namespace ERP.Core.Models
{
    /// <summary>
    /// The default field lengths the validators check: the short code and short description
    /// lengths most entity validators use (20 and 40).
    /// </summary>
    public static class DefaultMetadataConstant
    {
        public static class Default
        {
            public static class Code
            {
                public const int ShortLength = 20;
            }

            public static class Description
            {
                public const int ShortLength = 40;
            }
        }
    }
}
