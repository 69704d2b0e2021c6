using System;

namespace Fennetix.Common.Core
{
    /// <summary>
    /// Marks a property that the validation of its entity skips.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ExcludeFromValidationAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a read-only property filled from a SQL expression: the group it belongs to, the
    /// property and the column it comes from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ReadOnlyCSqlAttribute : Attribute
    {
        public ReadOnlyCSqlAttribute(string group, string propertyName, string columnName)
        {
            Group = group;
            PropertyName = propertyName;
            ColumnName = columnName;
        }

        public string Group { get; }
        public string PropertyName { get; }
        public string ColumnName { get; }
    }
}
