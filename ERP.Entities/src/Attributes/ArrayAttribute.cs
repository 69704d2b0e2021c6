using System;

namespace ERP.Entities.Attributes
{
    /// <summary>
    /// The values a text property may take, as one comma-separated list (for example the states of
    /// a payroll group).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ArrayAttribute : Attribute
    {
        public ArrayAttribute(string values)
        {
            Values = values;
        }

        public string Values { get; }
    }
}
