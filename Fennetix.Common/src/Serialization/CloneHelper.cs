using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Fennetix.Common.Serialization
{
    public static class CloneHelper
    {
        private static readonly MethodInfo MemberwiseCloneMethod =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// A new object with the same field values (what it refers to is shared, not copied, so
        /// nothing is loaded). A sequence gives a new list of such copies.
        /// </summary>
        public static T Clone<T>(this T source)
        {
            if (source == null)
            {
                return default;
            }
            var listType = SequenceListType(typeof(T));
            if (listType != null)
            {
                var list = (IList)Activator.CreateInstance(listType);
                foreach (var item in (IEnumerable)source)
                {
                    list.Add(item == null ? null : MemberwiseCloneMethod.Invoke(item, null));
                }
                return (T)list;
            }
            return (T)MemberwiseCloneMethod.Invoke(source, null);
        }

        /// <summary>
        /// A new TTarget with the public properties of the source copied into the target's
        /// properties of the same name and a compatible type. Only the names in includeProperties
        /// (when given) and none in excludeProperties; with simplePropertiesOnly, only values,
        /// strings and byte arrays (no navigation objects or collections).
        /// </summary>
        public static TTarget CloneTo<TTarget>(this object source, IEnumerable<string> includeProperties = null,
            IEnumerable<string> excludeProperties = null, bool simplePropertiesOnly = false) where TTarget : new()
        {
            var target = new TTarget();
            if (source == null)
            {
                return target;
            }
            var include = includeProperties?.ToList();
            var exclude = excludeProperties?.ToList();
            foreach (var targetProp in typeof(TTarget).GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!targetProp.CanWrite || targetProp.GetIndexParameters().Length > 0
                    || (include != null && !include.Contains(targetProp.Name))
                    || (exclude != null && exclude.Contains(targetProp.Name))
                    || (simplePropertiesOnly && !IsSimple(targetProp.PropertyType)))
                {
                    continue;
                }
                var sourceProp = source.GetType().GetProperty(targetProp.Name, BindingFlags.Instance | BindingFlags.Public);
                if (sourceProp == null || !sourceProp.CanRead || sourceProp.GetIndexParameters().Length > 0
                    || !targetProp.PropertyType.IsAssignableFrom(sourceProp.PropertyType))
                {
                    continue;
                }
                targetProp.SetValue(target, sourceProp.GetValue(source));
            }
            return target;
        }

        /// <summary>
        /// List&lt;E&gt; when T is a sequence of E that a List&lt;E&gt; can stand for, else null.
        /// </summary>
        private static Type SequenceListType(Type type)
        {
            if (type == typeof(string))
            {
                return null;
            }
            var sequence = (type.IsInterface && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                ? type
                : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            if (sequence == null)
            {
                return null;
            }
            var listType = typeof(List<>).MakeGenericType(sequence.GetGenericArguments()[0]);
            return type.IsAssignableFrom(listType) ? listType : null;
        }

        private static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(TimeSpan)
                || type == typeof(Guid) || type == typeof(byte[]);
        }
    }
}
