using System;
using System.ComponentModel;

namespace Fennetix.Common.DataIO.Excel.Attributes
{
    /// <summary>
    /// Note shown on the column's header cell.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ExcelFileIntegrationCommentAttribute : DescriptionAttribute
    {
        public ExcelFileIntegrationCommentAttribute(string comment) : base(comment) { }
    }

    /// <summary>
    /// The column's cells may not be left empty on import.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ExcelFileIntegrationNotNullAttribute : Attribute { }

    /// <summary>
    /// The member is not a column: neither written nor read.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ExcelFileIntegrationIgnoreAttribute : Attribute { }

    /// <summary>
    /// The column shows names from a list; on import the code beside the chosen name goes into
    /// the key member named here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ExcelFileIntegrationFKValueAttribute : Attribute
    {
        public ExcelFileIntegrationFKValueAttribute(string keyPropertyName)
        {
            KeyPropertyName = keyPropertyName;
        }

        public string KeyPropertyName { get; }
    }

    /// <summary>
    /// The column's cells offer a dropdown with the values of the named range.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ExcelFileIntegrationValidationListAttribute : Attribute
    {
        public ExcelFileIntegrationValidationListAttribute(string rangeName)
        {
            RangeName = rangeName;
        }

        public string RangeName { get; }
    }

    /// <summary>
    /// The written values of the column (and of the next ones, up to columnCount columns in all)
    /// form a named range of the workbook, the source of dropdown lists.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ExcelFileIntegrationRangeNameAttribute : Attribute
    {
        public ExcelFileIntegrationRangeNameAttribute(string rangeName, int columnCount)
        {
            RangeName = rangeName;
            ColumnCount = columnCount;
        }

        public string RangeName { get; }
        public int ColumnCount { get; }
    }
}
