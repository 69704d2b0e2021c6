using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Domain.Utilities.Enums
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Every value of the enum, in declaration order (the combo boxes list them so).
        /// </summary>
        public static IEnumerable<TEnum> GetAllItems<TEnum>() where TEnum : struct, Enum
        {
            return Enum.GetValues(typeof(TEnum)).Cast<TEnum>();
        }
    }
}
