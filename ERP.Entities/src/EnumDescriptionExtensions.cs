using System;

namespace ERP.Constants
{
    /// <summary>
    /// GetDescription as an extension of the enum values, over ConstantsHelper.GetDescription.
    /// </summary>
    public static class EnumDescriptionExtensions
    {
        public static string GetDescription(this Enum value)
        {
            return ConstantsHelper.GetDescription(value);
        }
    }
}
