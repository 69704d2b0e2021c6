/*
 * Customises Newtonsoft's default contract so that properties without a public setter can still be
 * written by deserialization when they have any setter at all. When the declaring type also has a
 * private instance field named "_" plus the property name with a lower-cased first letter, values
 * are read and written through that field instead of the property.
 */
using Newtonsoft.Json.Serialization;
using System;
using System.Reflection;

namespace ERP.Domain.Estimates
{
    public class NoSetterContractResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, Newtonsoft.Json.MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);

            if (!property.Writable)
            {
                PropertyInfo propertyInfo = member as PropertyInfo;
                if (propertyInfo != null)
                {
                    // Passing true also finds private or protected setters.
                    bool hasPrivateSetter = propertyInfo.GetSetMethod(true) != null;
                    property.Writable = hasPrivateSetter;
                }
            }

            //If the property has a private backing field named "_camelCase",
            //read and write the value through that field instead.
            PropertyInfo targetPropertyInfo = member as PropertyInfo;
            if (targetPropertyInfo != null)
            {
                // For a property named Total this looks for _total, searching only the property's
                // declaring type.
                FieldInfo backingField = targetPropertyInfo.DeclaringType.GetField(
                    String.Format("_{0}{1}",
                        Char.ToLower(targetPropertyInfo.Name[0]),
                        targetPropertyInfo.Name.Substring(1)),
                    BindingFlags.Instance | BindingFlags.NonPublic);
                if (backingField != null)
                {
                    // The field is accessed directly, so any logic in the property's getter or
                    // setter is bypassed.
                    property.ValueProvider = new ReflectionValueProvider(backingField);
                }
            }

            return property;
        }
    }
}
