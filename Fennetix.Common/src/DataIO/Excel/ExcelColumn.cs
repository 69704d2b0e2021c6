/*
 * Describes the members of a row type as spreadsheet columns by reflection. Of and Member both
 * take their members from Members, which gathers public properties that can be read and written
 * and have no indexer, plus public fields that are not readonly, in declaration order. Each column
 * reads what its attributes say once, at construction. It then reads and writes values on row
 * objects the same way for properties and fields.
 */
using Fennetix.Common.DataIO.Excel.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Fennetix.Common.DataIO.Excel
{
    /// <summary>
    /// A public property or field of a row type seen as a spreadsheet column, with what its
    /// attributes say about it.
    /// </summary>
    internal class ExcelColumn
    {
        private readonly MemberInfo _member;

        private ExcelColumn(MemberInfo member)
        {
            _member = member;
            // The constructor only ever receives members from Members, which yields nothing but
            // properties and fields, so this cast always holds.
            Type = member is PropertyInfo p ? p.PropertyType : ((FieldInfo)member).FieldType;
            // Only an attribute whose type is exactly DescriptionAttribute counts, so derived
            // description attributes are passed over. Without one, the header is the member name:
            // a property Price without the attribute gets the header "Price".
            Header = member.GetCustomAttributes<DescriptionAttribute>(true)
                .FirstOrDefault(a => a.GetType() == typeof(DescriptionAttribute))?.Description ?? member.Name;
            Comment = member.GetCustomAttribute<ExcelFileIntegrationCommentAttribute>(true)?.Description;
            NotNull = member.IsDefined(typeof(ExcelFileIntegrationNotNullAttribute), true);
            KeyMemberName = member.GetCustomAttribute<ExcelFileIntegrationFKValueAttribute>(true)?.KeyPropertyName;
            ListRangeName = member.GetCustomAttribute<ExcelFileIntegrationValidationListAttribute>(true)?.RangeName;
            RangeName = member.GetCustomAttribute<ExcelFileIntegrationRangeNameAttribute>(true);
        }

        public Type Type { get; }
        public string Header { get; }
        public string Comment { get; }
        public bool NotNull { get; }
        public string KeyMemberName { get; }
        public string ListRangeName { get; }
        public ExcelFileIntegrationRangeNameAttribute RangeName { get; }

        public object GetValue(object row)
        {
            return _member is PropertyInfo p ? p.GetValue(row) : ((FieldInfo)_member).GetValue(row);
        }

        public void SetValue(object row, object value)
        {
            if (_member is PropertyInfo p)
            {
                p.SetValue(row, value);
            }
            else
            {
                ((FieldInfo)_member).SetValue(row, value);
            }
        }

        /// <summary>
        /// The columns of a row type in declaration order, without the ignored members.
        /// </summary>
        public static List<ExcelColumn> Of(Type rowType)
        {
            // Ignored members are left out here but can still be reached by name through Member.
            return Members(rowType)
                .Where(m => !m.IsDefined(typeof(ExcelFileIntegrationIgnoreAttribute), true))
                .Select(m => new ExcelColumn(m))
                .ToList();
        }

        /// <summary>
        /// Any readable and writable public member of the row type by name, ignored ones included.
        /// </summary>
        public static ExcelColumn Member(Type rowType, string name)
        {
            // The name match is case-sensitive; null comes back when no readable and writable
            // member has that name.
            var member = Members(rowType).FirstOrDefault(m => m.Name == name);
            return member == null ? null : new ExcelColumn(member);
        }

        private static IEnumerable<MemberInfo> Members(Type rowType)
        {
            var properties = rowType.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0);
            var fields = rowType.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => !f.IsInitOnly);
            // Sorting by metadata token puts the properties and fields of a class back into the
            // order they were declared in, mixed as in the source.
            return properties.Cast<MemberInfo>().Concat(fields).OrderBy(m => m.MetadataToken);
        }
    }
}
