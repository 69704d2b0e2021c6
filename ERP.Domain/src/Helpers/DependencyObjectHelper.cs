using System;
using System.Reflection;
using System.Windows;

namespace ERP.Domain.Helpers
{
    /// <summary>
    /// Reads a value by a dotted property path ("Entity.Customer.Code") from a data context: the
    /// element's DataContext for a WPF element, the object itself otherwise.
    /// </summary>
    public static class DependencyObjectHelper
    {
        public static object GetDataContextPropertyValueFromPath(this object source, string path)
        {
            TryGetDataContextPropertyValueFromPath(source, path, out object value);
            return value;
        }

        /// <summary>
        /// False when a step of the path names no property; a null met on the way gives null.
        /// </summary>
        public static bool TryGetDataContextPropertyValueFromPath(this object source, string path, out object value)
        {
            value = source is FrameworkElement element ? element.DataContext : source;
            if (string.IsNullOrEmpty(path))
                return true;
            foreach (string part in path.Split('.'))
            {
                if (value == null)
                    return true;
                var property = value.GetType().GetProperty(part);
                if (property == null)
                {
                    value = null;
                    return false;
                }
                value = property.GetValue(value);
            }
            return true;
        }

        /// <summary>
        /// The property a dotted path ends on, starting from the given type ("Model.Entity.Code"
        /// gives Code of the entity's type); null when a step names no property. The caller sets or
        /// reads it on the object the path's last but one step reaches.
        /// </summary>
        public static PropertyInfo GetDataContextPropertyFromPath(Type type, string path)
        {
            PropertyInfo property = null;
            if (type == null || string.IsNullOrEmpty(path))
                return null;
            foreach (string part in path.Split('.'))
            {
                if (type == null)
                    return null;
                property = type.GetProperty(part);
                if (property == null)
                    return null;
                type = property.PropertyType;
            }
            return property;
        }

        public static bool TryGetDataContextPropertyValueFromPath<T>(this object source, string path, out T value)
        {
            bool found = TryGetDataContextPropertyValueFromPath(source, path, out object result);
            value = result is T typed ? typed : default;
            return found && (result == null || result is T);
        }
    }
}
