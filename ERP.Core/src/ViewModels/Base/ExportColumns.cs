using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Interfaces;

namespace ERP.Core.ViewModels.Base
{
    /// <summary>
    /// Hands columns given as header and selector to the spreadsheet exporter of ERP.Domain: each
    /// column becomes one of the exporter's table fields, whose cells the selector fills.
    /// </summary>
    internal static class ExportColumns
    {
        public static IGenericFormatExporter<Record> BuildExporter<Record>(IEnumerable<object> records, IEnumerable<KeyValuePair<string, Func<object, object>>> columns)
            where Record : class
        {
            var selectors = new Dictionary<BaseModel<TableField, IGenericTable<ITableField>>, Func<object, object>>();
            foreach (var column in columns)
                selectors.Add(new BaseModel<TableField, IGenericTable<ITableField>>(new TableField { Name = column.Key }), column.Value);

            return new XlsExporter<Record>
            {
                DataSource = records.ToList(),
                DynamicTableFields = selectors.Keys.ToList(),
                ExportableObjectBuilder = (record, field) => selectors[field](record),
                Resources = App.Resources
            };
        }
    }
}
