using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace ERP.Utilities
{
    public static class DataTableExtensions
    {
        /// <summary>
        /// One column per public readable property of simple type (numbers, text, dates, flags,
        /// nullable ones too), one row per item; navigation and collection properties are left out.
        /// </summary>
        public static DataTable ToDataTable<T>(this IEnumerable<T> items)
        {
            var table = new DataTable(typeof(T).Name);
            var properties = new List<PropertyInfo>();
            foreach (var property in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (!property.CanRead || property.GetIndexParameters().Length > 0
                    || !(type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(Guid)))
                    continue;
                properties.Add(property);
                table.Columns.Add(property.Name, type);
            }
            foreach (var item in items)
            {
                var row = table.NewRow();
                foreach (var property in properties)
                    row[property.Name] = property.GetValue(item) ?? DBNull.Value;
                table.Rows.Add(row);
            }
            return table;
        }
    }
}
