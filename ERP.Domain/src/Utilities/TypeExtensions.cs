using System;

namespace ERP.Domain.Utilities
{
    public static class TypeExtensions
    {
        /// <summary>
        /// Whether the type is a Nullable&lt;T&gt; of a value type.
        /// </summary>
        public static bool IsNullableT(this Type type) =>
            type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
    }
}
