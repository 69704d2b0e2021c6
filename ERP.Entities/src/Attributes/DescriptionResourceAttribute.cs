/*
 * Describes a property with text looked up when it is read. Description reflects the static
 * ResourceManager property of ResourceType and returns the entry under Key, falling back to the
 * key itself.
 */
using System;
using System.ComponentModel;
using System.Resources;

namespace ERP.Entities.Attributes
{
    /// <summary>
    /// A description read from a resource class (such as Displayers) under the given key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DescriptionResourceAttribute : DescriptionAttribute
    {
        public DescriptionResourceAttribute(string key, Type resourceType)
            : base(key)
        {
            Key = key;
            ResourceType = resourceType;
        }

        public string Key { get; }
        public Type ResourceType { get; }

        public override string Description
        {
            get
            {
                var manager = ResourceType?.GetProperty("ResourceManager")?.GetValue(null) as ResourceManager;
                // GetString looks up the current UI culture, and a missing type, manager or entry
                // yields Key.
                return manager?.GetString(Key) ?? Key;
            }
        }
    }
}
