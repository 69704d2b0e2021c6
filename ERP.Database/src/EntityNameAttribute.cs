using System;

namespace ERP.Database
{
    /// <summary>
    /// Names the entity set a class is stored in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class EntityNameAttribute : Attribute
    {
        public EntityNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
