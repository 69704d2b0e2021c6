using System;

namespace ERP.Core
{
    /// <summary>
    /// A marker the view models carry; nothing reads it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ClearOnMemoryLeaksAttribute : Attribute
    {
    }
}
