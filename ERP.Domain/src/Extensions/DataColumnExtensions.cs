using System.Data;

namespace ERP.Domain.Extensions
{
    /// <summary>
    /// Values kept on a column beside its data (grouping, format, original name), in the
    /// column's extended properties.
    /// </summary>
    public static class DataColumnExtensions
    {
        public static void SetMetadata(this DataColumn column, string name, object value) =>
            column.ExtendedProperties[name] = value;

        /// <summary>
        /// The value stored under the name, or the default given where none of that type is.
        /// </summary>
        public static T GetMetadata<T>(this DataColumn column, string name, T defaultValue = default) =>
            column.ExtendedProperties.ContainsKey(name) && column.ExtendedProperties[name] is T value ? value : defaultValue;
    }
}
