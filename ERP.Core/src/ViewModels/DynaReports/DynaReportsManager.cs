/*
 * Loads the XML report map, runs a template's SQL query into a DataTable, keeps each user's field
 * selection in MongoDB, and exports tables to PDF or CSV. ParseMap reads the client and base map
 * files and merges them, and GetAvailableTemplatesForReport then lists one report's templates with
 * culture-specific titles. GetQueryFromTemplate gives the SQL text. GetDataTableFromTemplate runs
 * it and passes the reader to _buildDataTable, which uses the saved field document from
 * _getSavedDocument to choose, order and rename columns, and can pivot rows. _addColumnToDataTable
 * stores each column's format in Namespace, where GetExportFilePath reads it back. The class is
 * static and keeps no data between calls, so each call reads the files or the document store
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaReports;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Extensions;
using ERP.Domain.Helpers;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities.String;
using LiveCharts.Wpf;
using MahApps.Metro.Controls.Dialogs;
using MongoDB.Bson;
using MongoDB.Driver;
using TomsToolbox.Essentials;
using ZetaLongPaths;
using Application = System.Windows.Application;
using DataTable = System.Data.DataTable;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBox = System.Windows.Forms.MessageBox;

namespace ERP.Core.ViewModels.DynaReports
{
    /// <summary>
    /// Stateless helpers. The only shared value is the constant selection column name, and every
    /// other input comes from files, the SQL server, the Mongo store or the current session.
    /// </summary>
    public static class DynaReportsManager
    {
        /// <summary>
        /// Header of the extra column that _buildDataTable inserts first when isSelectable is true.
        /// GetExportFilePath writes it out like any other column.
        /// </summary>
        public static string SelectionColumnName { get; } = "IsSelected";

        /// <summary>
        /// Both map files are read and parsed again on every call, because nothing is cached. A
        /// null result means no map, whether the files are absent or could not be read.
        /// </summary>
        public static DynaReportMap ParseMap()
        {
            try
            {
                // Each helper catches its own exceptions and shows the message itself. An
                // unreadable file therefore counts as missing here, and the other map can still be
                // returned.
                var assetsMap = _getAssetsMap();
                var baseMap = _getBaseMap();

                // Either map may be missing; with only one present it is returned unmerged.
                if (assetsMap == null && baseMap == null)
                    return null;

                if (assetsMap == null)
                    return baseMap;

                if (baseMap == null)
                    return assetsMap;

                // The merge edits and returns assetsMap itself. Base entries are added into it
                // instead of being copied into a new map.
                return _mergeMaps(baseMap, assetsMap);
            }
            catch (Exception ex)
            {
                // Load failures show a message and give null, the same as having no map.
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Reads DynaReportsMap.xml from the client reports folder. It returns null when the file
        /// is absent or cannot be deserialized.
        /// </summary>
        private static DynaReportMap _getAssetsMap()
        {
            try
            {
                if (!ZlpIOHelper.FileExists(DynaAssetsManager.GetClientReportsPath() + "\\DynaReportsMap.xml"))
                    return null;
                
                var dynaReportSerializer = new System.Xml.Serialization.XmlSerializer(typeof(DynaReportMap));
                // The path is built twice, once for the existence check and once for the read.
                // Both must point to the same file.
                var dynaReportMap = (DynaReportMap) dynaReportSerializer.Deserialize(new System.Xml.XmlTextReader(DynaAssetsManager.GetClientReportsPath() + "\\DynaReportsMap.xml"));
                return dynaReportMap;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Same steps as _getAssetsMap, but under the client base reports folder. The merge later
        /// marks templates from this map as IsBase.
        /// </summary>
        private static DynaReportMap _getBaseMap()
        {
            try
            {
                if (!ZlpIOHelper.FileExists(DynaAssetsManager.GetClientBaseReportsPath() + "\\DynaReportsMap.xml"))
                    return null;
                
                var dynaReportSerializer = new System.Xml.Serialization.XmlSerializer(typeof(DynaReportMap));
                var dynaReportMap = (DynaReportMap) dynaReportSerializer.Deserialize(new System.Xml.XmlTextReader(DynaAssetsManager.GetClientBaseReportsPath() + "\\DynaReportsMap.xml"));
                return dynaReportMap;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }
        
        /// <summary>
        /// The client (assets) map wins. Base reports and templates are added only when no client
        /// entry has the same report Name or template UniqueCode. Added ones are marked IsBase so
        /// their queries resolve under the base path.
        /// </summary>
        private static DynaReportMap _mergeMaps(DynaReportMap baseMap, DynaReportMap assetsMap)   
        {
            // The array is copied to a list so that base reports can be appended. The list is
            // written back to the map at the end.
            var dynaReports = assetsMap.DynaReports.ToList();
            
            // Example: the client map has Sales with templates A and B. The base map has Sales
            // with B and C, and Stock with D. The result is Sales with A, B and C (C marked
            // IsBase) and Stock with D (marked IsBase).
            foreach (var baseDynaReport in baseMap.DynaReports)
            {
                // Names are compared with ordinary case-sensitive string equality. If the client
                // map holds duplicate names, only the first one receives base templates.
                var dynaReport = dynaReports.Where(x => x.Name == baseDynaReport.Name).FirstOrDefault();
                
                if (dynaReport != null)
                {
                    // The template array is copied to a list for the same reason as the report
                    // array, and it is reassigned below.
                    var templates = dynaReport.Templates.ToList();
                    
                    foreach (var baseDynaReportTemplate in baseDynaReport.Templates)
                    {
                        var dynaReportTemplate = templates.Where(x => x.UniqueCode == baseDynaReportTemplate.UniqueCode).FirstOrDefault();
                        
                        if (dynaReportTemplate == null)
                        {
                            // The flag is set on the base map's own template object, which then
                            // becomes part of the merged map.
                            baseDynaReportTemplate.IsBase = true;
                            templates.Add(baseDynaReportTemplate);
                        }
                    }
                    
                    dynaReport.Templates = templates.ToArray();
                }
                else
                {
                    // A base report with no client counterpart is added whole. Each of its
                    // templates is flagged so that its query path resolves under the base folder.
                    baseDynaReport.Templates.ForEach(x => x.IsBase = true);

                    dynaReports.Add(baseDynaReport);
                }
            }
            
            assetsMap.DynaReports = dynaReports.ToArray();
            
            return assetsMap;
        }

        /// <summary>
        /// Returns an empty list, not null, when the map is null or no report has this exact name.
        /// Every template of the report is returned, whether or not culture metadata matched.
        /// </summary>
        public static List<DynaReportMapDynaReportTemplate> GetAvailableTemplatesForReport(DynaReportMap dynaReportMap, string dynaReportName)
        {
            List<DynaReportMapDynaReportTemplate> templates = new List<DynaReportMapDynaReportTemplate>();
            
            if (dynaReportMap != null)
            {
                var dynaReportMapDynaReport = dynaReportMap.DynaReports.Where(x => x.Name == dynaReportName).FirstOrDefault();
                
                if (dynaReportMapDynaReport != null)
                {
                    foreach (var template in dynaReportMapDynaReport.Templates)
                    {
                        // Culture metadata is matched exactly first, then by the first three
                        // characters. Example: "es-MX" falls back to any culture containing "es-".
                        // The map's templates are changed in place.
                        if (template.CultureMetadatas != null && template.CultureMetadatas.Any())
                        {
                            // This uses CurrentCulture. Value formatting in _checkAndFormatValue
                            // uses the UI culture from CultureManager instead.
                            string currentCulture = CultureInfo.CurrentCulture.Name;
                            
                            var dynaTemplateCultureMetadata = template.CultureMetadatas.Where(x => x.Culture == currentCulture).FirstOrDefault();
                            
                            if (dynaTemplateCultureMetadata == null)
                            {
                                dynaTemplateCultureMetadata = template.CultureMetadatas.Where(x => x.Culture.Contains(currentCulture.Left(3))).FirstOrDefault();
                            }
                            
                            // When neither match succeeds, the template keeps the Title and
                            // Description it already has in the map.
                            if (dynaTemplateCultureMetadata != null)
                            {
                                template.Title = dynaTemplateCultureMetadata.Title;
                                template.Description = dynaTemplateCultureMetadata.Description;
                            }
                        }
                        
                        templates.Add(template);
                    }
                }
            }
            
            return templates;
        }
        
        /// <summary>
        /// Runs the query and shapes the result through the user's saved field document. Returns
        /// null for an empty query or on any failure, after showing a message box. Returns an empty
        /// DataTable with no columns when the query yields no rows.
        /// </summary>
        public static DataTable GetDataTableFromTemplate(string query, Action<SqlCommand> manageParameters, string connectionString, DynaReportMapDynaReportTemplate template, bool isSelectable)
        {
            if (string.IsNullOrEmpty(query))
                return null;

            try
            {
                // Passing the string through the builder means a malformed connection string
                // throws here, and the catch below handles it.
                var connectionStringBuilder = new SqlConnectionStringBuilder(connectionString);

                using (SqlConnection connection = new SqlConnection(connectionStringBuilder.ConnectionString))
                {
                    // The command is built on the connection before the connection is opened.
                    // Parameters are attached first, and the connection is opened only after that.
                    SqlCommand command = new SqlCommand(query, connection);
                    // A timeout of 0 lets the query run with no time limit.
                    command.CommandTimeout = 0;
                    // manageParameters is called without a null check, so callers must pass a
                    // delegate, even an empty one, that adds any SqlParameters the query needs.
                    manageParameters(command);

                    // The build step that follows calls _getSavedDocument twice: once to get the
                    // field list and once to get translated headers. The first call may also
                    // delete a saved document whose selection is empty.
                    connection.Open();
                    // The reader is fully consumed by _buildDataTable before the connection
                    // closes.
                    SqlDataReader reader = command.ExecuteReader();

                    // A saved per-user selection narrows and reorders the fields. With none saved,
                    // every template field is used. Saved translated names replace the headers.
                    var dt = _buildDataTable(reader, GetExportableFieldsFromTemplate(template) ?? template.ExportableFields , GetSelectedDynaReportTemplateExportableFieldsFromTemplate(template), isSelectable);
                    
                    connection.Close();
                    
                    return dt;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns the key-field value of each selected grid row as a string, in selection order.
        /// Returns null when nothing is selected or the template is null.
        /// </summary>
        public static List<string> GetValueByKeyValue(IList selectedItems, DynaReportMapDynaReportTemplate template)
        {
            if (selectedItems == null || selectedItems.Count == 0 || template == null)
            {
                return null;
            }
            
            List<string> selectedItemsValues = new();
            // Requires a field flagged IsKeyValue; each selected item must be a DataRowView.
            DynaReportMapDynaReportTemplateExportableField keyValueField = template.ExportableFields.FirstOrDefault(x => x.IsKeyValue);

            var rows = selectedItems.Cast<DataRowView>().Select(x => x.Row).ToList();
            
            foreach (DataRow selectedItem in rows)
            {
                // The cell is read through the field's Name, so the table needs a column with
                // exactly that name. A DBNull cell gives an empty string.
                selectedItemsValues.Add(selectedItem[keyValueField.Name].ToString());
            }

            return selectedItemsValues;
        }

        /// <summary>
        /// Builds string columns from the template fields that the reader actually returns, then
        /// fills one row per record. In pivot mode, records are folded into rows keyed by their
        /// non-pivot values. A null reader, or a reader with no rows, gives an empty table with no
        /// columns.
        /// </summary>
        private static DataTable _buildDataTable(SqlDataReader sqlDataReader, DynaReportMapDynaReportTemplateExportableField[] exportableFields, List<DynaReportTemplateExportableFieldDocument> dynaReportTemplateExportableFields = null, bool isSelectable = false)
        {
            DataTable dt = new DataTable();
            
            if (sqlDataReader != null && sqlDataReader.HasRows)
            {
                var reader = sqlDataReader.Cast<IDataRecord>();

                List<DataTableColumn> dtColumns = new List<DataTableColumn>();
                // Pivoting needs both a pivot-column field and a pivot-value field. If only one is
                // flagged, every field, the flagged one included, is treated as an ordinary
                // column.
                var isPivotTable = exportableFields.Any(x => x.IsPivotColumn) && exportableFields.Any(x => x.IsPivotValue);
                // The pivot-column and pivot-value fields are held apart from dtColumns, so
                // neither becomes an ordinary column or part of the row key.
                DataTableColumn pivotColumn = null;
                DataTableColumn pivotValue = null;
                // Pivot mode only: maps each row key to the DataRow already created for it, so
                // later records with that key add cells to the same row.
                Dictionary<string, DataRow> rowMap = new();

                foreach (var dataRecord in reader)
                {
                    // The column layout is built once, from the first record, so ordinals resolved
                    // there are reused for every later record.
                    if (!dtColumns.Any())
                    {
                        foreach (var exportableField in exportableFields)
                        {
                            // A field whose database name is missing from the result set is
                            // skipped, and so gets no column.
                            int ordinal = dataRecord.TryGetOrdinal(exportableField.DatabaseName);

                            if (ordinal != -1)
                            {
                                // The header comes from the resource text, then the field's Name,
                                // then its DatabaseName. A saved translation found below replaces
                                // it.
                                string fieldName = _getDataColumnName(exportableField);
                                
                                if (dynaReportTemplateExportableFields != null)
                                {
                                    // Translations are matched by the field's Name, not by its
                                    // header text. The first match is used.
                                    string translatedFieldName= dynaReportTemplateExportableFields.Where(x => x.Name == exportableField.Name).Select(x => x.Translated).FirstOrDefault();
                                    
                                    if (!string.IsNullOrEmpty(translatedFieldName))
                                    {
                                        fieldName = translatedFieldName;
                                    }
                                }
                                
                                // Index is the reader ordinal found for the first record. Every
                                // later record is read at that same position.
                                var newColumn = new DataTableColumn
                                {
                                    Index = ordinal, 
                                    OriginalName = exportableField.Name,
                                    Name = Regex.Replace(fieldName, "[^A-Za-z0-9:²à áéíóúüñ¿¡]", ""),
                                    Format = exportableField.Format, 
                                    ForceStringConvertion = exportableField.ForceStringConvertion, 
                                    IsResourceKey = exportableField.IsResourceKey,
                                    CheckUserSecureField = exportableField.CheckUserSecureField,
                                    GroupIndex = exportableField.GroupIndex,
                                    GroupOp = exportableField.GroupOp,
                                    GroupOpParam1ColumnName = exportableField.GroupOpParam1ColumnName,
                                    GroupOpParam2ColumnName = exportableField.GroupOpParam2ColumnName
                                };

                                // Only one pivot column and one pivot value are kept. If several
                                // fields carry a flag, the last one in field order wins.
                                if (isPivotTable && exportableField.IsPivotColumn)
                                {
                                    pivotColumn = newColumn;
                                }
                                else if (isPivotTable && exportableField.IsPivotValue)
                                {
                                    pivotValue = newColumn;
                                }
                                else
                                {
                                    dtColumns.Add(newColumn);
                                }
                            }
                        }

                        // The selection column is inserted at position 0 but still carries Index
                        // 0. In the pivot branch its reader value at ordinal 0 is then part of the
                        // row key and is written into the IsSelected cell.
                        if (isSelectable)
                        {
                            dtColumns.Insert(0, new DataTableColumn
                            {
                                Index = 0,
                                Name = SelectionColumnName
                            });   
                        }

                        foreach (var dtColumn in dtColumns)
                        {
                            // Two fields whose cleaned names collide share the first column; later
                            // values with that name overwrite the same cell.
                            if (!dt.Columns.Contains(dtColumn.Name))
                            {
                                _addColumnToDataTable(dt, dtColumn);
                            }
                        }
                    }

                    if (isPivotTable)
                    {
                        // The pivot row key joins the non-pivot column values with "|", so records
                        // that agree on every non-pivot column fold into one row. Example: values
                        // "A", "2024" give key "A|2024". A null becomes "", so a null and an empty
                        // string fall into the same row.
                        var key = string.Join("|", dtColumns.Select(fm => dataRecord.IsDBNull(fm.Index) ? "" : Convert.ToString(dataRecord[fm.Index])));

                        // In pivot mode, the first record with a key creates the row. Its
                        // non-pivot cells are written only then.
                        if (!rowMap.TryGetValue(key, out var row))
                        {
                            row = dt.NewRow();

                            foreach (var dtColumn in dtColumns)
                            {
                                row[dtColumn.Name] = _checkAndFormatValue(dataRecord[dtColumn.Index], dtColumn.Format, dtColumn.IsResourceKey, dtColumn.CheckUserSecureField);
                            }

                            dt.Rows.Add(row);
                            // Later records with the same key reuse this row and add only their
                            // pivot cell.
                            rowMap[key] = row;
                        }

                        // The pivot column's value becomes a new column name, stripped to the same
                        // character set as the header names. A value that strips to empty is
                        // dropped, so its pivot value is never written.
                        string columnName = Regex.Replace(dataRecord.IsDBNull(pivotColumn.Index) ? "" : Convert.ToString(dataRecord[pivotColumn.Index]), "[^A-Za-z0-9:²à áéíóúüñ¿¡]", "");

                        // Example: records (A, Jan, 5), (A, Feb, 7) and (B, Jan, 3), with month as
                        // the pivot column and amount as the pivot value, give row A with Jan 5
                        // and Feb 7, and row B with Jan 3. Row B's Feb cell is never written and
                        // stays DBNull.
                        if (!string.IsNullOrEmpty(columnName))
                        {
                            if (!dt.Columns.Contains(columnName))
                            {
                                // A pivot column is added the first time its value appears, so
                                // pivot columns follow all ordinary columns in first-seen order.
                                // Each copies the pivot value field's format and metadata.
                                _addColumnToDataTable(dt, new DataTableColumn
                                {
                                    Name = columnName,
                                    Format = pivotValue.Format,
                                    OriginalName = pivotValue.OriginalName,
                                    GroupOp = pivotValue.GroupOp,
                                    GroupOpParam1ColumnName = pivotValue.GroupOpParam1ColumnName,
                                    GroupOpParam2ColumnName = pivotValue.GroupOpParam2ColumnName,
                                    GroupIndex = pivotValue.GroupIndex
                                });
                            }

                            // If two records share a row key and a pivot value, the later one
                            // overwrites the earlier cell; nothing is summed here.
                            row[columnName] = _checkAndFormatValue(dataRecord[pivotValue.Index], pivotValue.Format, pivotValue.IsResourceKey, pivotValue.CheckUserSecureField);
                        }
                    }
                    else
                    {
                        // In non-pivot mode, each record becomes its own row, with no folding.
                        var row = dt.NewRow();
                        
                        foreach (var fieldMap in dtColumns)
                        {
                            if (!dt.Columns.Contains(fieldMap.Name))
                            {
                                _addColumnToDataTable(dt, fieldMap);
                            }
                            
                            // Two fields that share a cleaned name write to the same cell, and the
                            // later field's value is kept.
                            row[fieldMap.Name] = _checkAndFormatValue(dataRecord[fieldMap.Index], fieldMap.Format, fieldMap.IsResourceKey, fieldMap.CheckUserSecureField);
                        }
                        
                        dt.Rows.Add(row);
                    }
                }
            }
            
            return dt;
        }
        
        /// <summary>
        /// Mutates fieldMap.Format before using it. The DataColumn(string) constructor makes a
        /// string column, which is why every cell is stored as formatted text.
        /// </summary>
        private static void _addColumnToDataTable(DataTable dataTable, DataTableColumn fieldMap)
        {
            // A forced string column gets "=" as its format. The CSV export then writes its cells
            // as ="value" so spreadsheet programs keep them as text. The "=" format also goes to
            // the reader value's ToString.
            if (fieldMap.ForceStringConvertion)
            {
                fieldMap.Format = "=";
            }
            
            // The format is kept in Namespace and in metadata, so exporters can read it from the
            // DataColumn alone.
            DataColumn newColumn = new DataColumn(fieldMap.Name) {Namespace = fieldMap.Format};
            // OriginalName holds the template field's Name even when the header shows a translated
            // or resource text.
            newColumn.SetMetadata("OriginalName", fieldMap.OriginalName);
            newColumn.SetMetadata("GroupOp", fieldMap.GroupOp);
            newColumn.SetMetadata("GroupOpParam1ColumnName", fieldMap.GroupOpParam1ColumnName);
            newColumn.SetMetadata("GroupOpParam2ColumnName", fieldMap.GroupOpParam2ColumnName);
            newColumn.SetMetadata("GroupIndex", fieldMap.GroupIndex);
            newColumn.SetMetadata("Format", fieldMap.Format);
            dataTable.Columns.Add(newColumn);
        }

        /// <summary>
        /// Always returns a string. A database NULL arrives as DBNull, not null. DBNull is neither
        /// a string nor IFormattable, and converts to an empty string, so it becomes "" on every
        /// path.
        /// </summary>
        private static string _checkAndFormatValue(object value, string format, bool isResourceKey = false, string userSecureField = "")
        {
            if (value == null)
                return string.Empty;

            // Permission-hidden fields come out as empty strings. A field with no matching
            // permission entry (default tuple, Item1 null) is shown.
            if (!string.IsNullOrWhiteSpace(userSecureField))
            {
                // CurrentUserPermissions is searched for a tuple whose first item names the secure
                // field. The second item says whether the user may see it.
                var userPermission = ERP.Core.Helpers.AuthenticationHelper.CurrentUserPermissions.Find(x => x.Item1 == userSecureField);
                
                if (userPermission.Item1 != null && !userPermission.Item2)
                {
                    return string.Empty;
                }
            }

            // Resource-key lookup applies only to string values that have no format.
            if (isResourceKey && value is string && format == null)
            {
                // When a field is both secure and a resource key, the permission check above runs
                // first, so a hidden field is never looked up.
                return App.Resources.GetByKey(Convert.ToString(value));
            }
            
            // A format applies only to non-string values. A non-string value that is not
            // IFormattable comes out as empty.
            if (format != null && !(value is string))
            {
                if (value is IFormattable formatted)
                {
                    // Example: a decimal 1234.5 with format "N2" under an en-US UI culture gives
                    // "1,234.50".
                    return formatted.ToString(format, Infralution.Localization.Wpf.CultureManager.UICulture);
                }
                
                return string.Empty;
            }
            
            return Convert.ToString(value);
        }

        /// <summary>
        /// Chooses the default header for a field. The result is cleaned by the regex at the call
        /// site before it becomes a column name.
        /// </summary>
        private static string _getDataColumnName(DynaReportMapDynaReportTemplateExportableField exportableField)
        {
            if (!string.IsNullOrEmpty(exportableField.NameResourceKey))
            {
                var resource = App.Resources.GetByKey(exportableField.NameResourceKey);
                
                // A resource lookup that returns the key itself is treated as not found, and the
                // name falls back to Name and then DatabaseName.
                if (!string.IsNullOrEmpty(exportableField.NameResourceKey) && resource != exportableField.NameResourceKey)
                {
                    return resource;
                }
            }
            
            // An empty Name falls through to DatabaseName, which is also the name used to find the
            // reader ordinal.
            if (!string.IsNullOrEmpty(exportableField.Name))
            {
                return exportableField.Name;
            }
            
            return exportableField.DatabaseName;
        }

        /// <summary>
        /// Returns false when there is no usable saved document: no store, no session, nothing
        /// saved, or an untranslated selection. Only a fresh-looking saved configuration can
        /// trigger the notice.
        /// </summary>
        public static bool ShouldNotifyNewFields(DynaReportMapDynaReportTemplate template)
        {
            var savedDocument = _getSavedDocument(template, out var _);
            
            if (savedDocument is null) 
                return false;

            // New fields are reported when any template field name is absent from the saved
            // document's available list.
            return !template.ExportableFields.All(s =>
                savedDocument.AvailableDynaReportTemplateExportableFields
                    .Select(y => y.Name)
                    .ToList()
                    .Contains(s.Name)
            );
        }

        /// <summary>
        /// Gives the newest saved field document for the current user and template, or null. It
        /// also returns the filter that selects that document, so callers can delete it.
        /// </summary>
        private static DynaReportTemplateExportableFieldsDocument _getSavedDocument(DynaReportMapDynaReportTemplate template, out Expression<Func<DynaReportTemplateExportableFieldsDocument, bool>> searchExpression)
        {
            if (!CanManageExportableFields())
            {
                searchExpression = null;
                return null;
            }
            
            var dynaReportTemplateExportableFieldsDocuments = _getMongoCollection();

            // The filter reads the session's UserId when the driver translates it, not when the
            // expression is built.
            searchExpression = x =>
                x.UserId == SessionHandler.CurrentSession.UserId && x.TemplateCode == template.UniqueCode;
            
            // Only the newest document for this user and template is used.
            var savedDocument = dynaReportTemplateExportableFieldsDocuments
                .Find(searchExpression)
                .SortByDescending(x => x.DateTime)
                .FirstOrDefault();
            
            // A saved document with any untranslated selected field is treated as missing, so
            // headers never take a null translation.
            if (savedDocument is not null && savedDocument.SelectedDynaReportTemplateExportableFields.Where(x => x.Translated is null).Any())
            {
                return null;
            }

            return savedDocument;
        }

        /// <summary>
        /// Turns the saved selection into template fields in the saved order. Returns null when
        /// nothing usable is saved, and the caller then uses every template field.
        /// </summary>
        public static DynaReportMapDynaReportTemplateExportableField[] GetExportableFieldsFromTemplate(DynaReportMapDynaReportTemplate template)
        {
            var savedDocument = _getSavedDocument(template, out var searchExpression);
            
            if (savedDocument is not null)
            {
                if (savedDocument.SelectedDynaReportTemplateExportableFields.Any())
                {
                    List<DynaReportMapDynaReportTemplateExportableField> selectedDynaReportMapDynaReportTemplateExportableFields = new();
                
                    foreach (var dynaReportTemplateExportableFieldDocument in savedDocument.SelectedDynaReportTemplateExportableFields)
                    {
                        // Saved names that the template no longer has are skipped. Example: saved
                        // C, A, X against template A, B, C gives C, A. If no saved name remains,
                        // the result is an empty array, not null.
                        if (template.ExportableFields.Any(x => x.Name == dynaReportTemplateExportableFieldDocument.Name))
                        {
                            selectedDynaReportMapDynaReportTemplateExportableFields.Add(
                                template.ExportableFields.First(x => x.Name == dynaReportTemplateExportableFieldDocument.Name)
                            );
                        }
                    }
                    
                    return selectedDynaReportMapDynaReportTemplateExportableFields.ToArray();
                }
                
                // A saved document with an empty selection is deleted, and the caller then falls
                // back to all fields.
                ResetExportableFields(searchExpression);
            }
            
            return null;
        }
        
        /// <summary>
        /// Gives the saved name-to-translation list that _buildDataTable uses for headers, or null
        /// when no usable document exists.
        /// </summary>
        public static List<DynaReportTemplateExportableFieldDocument> GetSelectedDynaReportTemplateExportableFieldsFromTemplate(DynaReportMapDynaReportTemplate template)
        {
            var savedDocument = _getSavedDocument(template, out var _);
            
            if (savedDocument != null)
            {
                return savedDocument.SelectedDynaReportTemplateExportableFields;
            }
            
            return null;
        }
        
        /// <summary>
        /// Builds the same user and template filter that _getSavedDocument uses, then deletes
        /// through the other overload.
        /// </summary>
        public static void ResetExportableFields(DynaReportMapDynaReportTemplate template)
        {
            if (!CanManageExportableFields())
                return;
            
            Expression<Func<DynaReportTemplateExportableFieldsDocument, bool>> searchExpression = x =>
                x.UserId == SessionHandler.CurrentSession.UserId && x.TemplateCode == template.UniqueCode;
            
            ResetExportableFields(searchExpression);
        }

        /// <summary>
        /// Does nothing when there is no document store or session. Otherwise one document matching
        /// the filter is removed from the collection.
        /// </summary>
        public static void ResetExportableFields(Expression<Func<DynaReportTemplateExportableFieldsDocument, bool>> searchExpression)
        {
            if (!CanManageExportableFields())
                return;
            
            var dynaReportTemplateExportableFieldsDocuments = _getMongoCollection();
            
            dynaReportTemplateExportableFieldsDocuments.DeleteOne(searchExpression);
        }
        
        /// <summary>
        /// Saves the selected fields in the order given, together with the full list of template
        /// field names. ShouldNotifyNewFields later compares that list with the template's current
        /// fields.
        /// </summary>
        public static bool SaveCurrentExportableFieldsConfiguration(DynaReportMapDynaReportTemplate template, List<DynaReportMapDynaReportTemplateExportableField> selectedDynaReportMapDynaReportTemplateExportableFields, List<DynaReportTemplateExportableFieldDocument> dynaReportTemplateExportableFieldDocuments = null)
        {
            // Without a document store or session, saving is skipped but still reports success.
            if (!CanManageExportableFields())
                return true;
            
            var userId = SessionHandler.CurrentSession.UserId;
            
            var dynaReportTemplateExportableFieldDocument = new DynaReportTemplateExportableFieldsDocument
            {
                UserId = userId,
                TemplateCode = template.UniqueCode,
                AvailableDynaReportTemplateExportableFields = template.ExportableFields.Select(x => new DynaReportTemplateExportableFieldDocument()
                {
                    Name = x.Name,
                }).ToList()
            };

            List<DynaReportTemplateExportableFieldDocument> selectedDynaReportTemplateExportableFieldDocuments = new();
            
            foreach (var selectedDynaReportMapDynaReportTemplateExportableField in selectedDynaReportMapDynaReportTemplateExportableFields)
            {
                DynaReportTemplateExportableFieldDocument newDynaReportTemplateExportableFieldDocument = new();
                
                newDynaReportTemplateExportableFieldDocument.Name = selectedDynaReportMapDynaReportTemplateExportableField.Name;

                // A translation supplied by the caller is matched by field Name. The first
                // matching entry wins.
                if (dynaReportTemplateExportableFieldDocuments != null && dynaReportTemplateExportableFieldDocuments.Any(x =>
                        x.Name == selectedDynaReportMapDynaReportTemplateExportableField.Name))
                {
                    newDynaReportTemplateExportableFieldDocument.Translated = dynaReportTemplateExportableFieldDocuments
                        .Where(x => x.Name == selectedDynaReportMapDynaReportTemplateExportableField.Name)
                        .Select(x => x.Translated)
                        .FirstOrDefault();
                }
                
                if (string.IsNullOrEmpty(newDynaReportTemplateExportableFieldDocument.Translated))
                {
                    // When no translation is given, the resource text for the field is stored.
                    newDynaReportTemplateExportableFieldDocument.Translated = App.Resources.GetByKey(selectedDynaReportMapDynaReportTemplateExportableField.NameResourceKey);
                }
                
                selectedDynaReportTemplateExportableFieldDocuments.Add(newDynaReportTemplateExportableFieldDocument);
            }

            // Any entry whose Translated stays null makes _getSavedDocument ignore the whole
            // document later.
            dynaReportTemplateExportableFieldDocument.SelectedDynaReportTemplateExportableFields = selectedDynaReportTemplateExportableFieldDocuments;
            
            var dynaReportTemplateExportableFieldsDocuments = _getMongoCollection();
            
            // The old document is deleted before the insert, so each save replaces the previous
            // one. DeleteOne removes only one match, though.
            ResetExportableFields(x => x.UserId == SessionHandler.CurrentSession.UserId && x.TemplateCode == template.UniqueCode);
            
            // Insert follows delete, so for a short time there is no saved document for this user
            // and template.
            dynaReportTemplateExportableFieldsDocuments.InsertOne(dynaReportTemplateExportableFieldDocument);
            
            return true;
        }

        /// <summary>
        /// Unlike the other overload, this one does not check CanManageExportableFields first.
        /// </summary>
        public static bool SaveCurrentExportableFieldsConfiguration(DynaReportMapDynaReportTemplate template, List<DynaReportTemplateExportableFieldDocument> dynaReportTemplateExportableFieldDocuments)
        {
            // The caller's list is stored unchanged. If any entry has a null Translated,
            // _getSavedDocument treats the saved document as missing.
            var userId = SessionHandler.CurrentSession.UserId;
            
            var dynaReportTemplateExportableFieldDocument = new DynaReportTemplateExportableFieldsDocument
            {
                UserId = userId,
                TemplateCode = template.UniqueCode,
                AvailableDynaReportTemplateExportableFields = template.ExportableFields.Select(x => new DynaReportTemplateExportableFieldDocument()
                {
                    Name = x.Name,
                }).ToList()
            };
            
            dynaReportTemplateExportableFieldDocument.SelectedDynaReportTemplateExportableFields = dynaReportTemplateExportableFieldDocuments;

            var dynaReportTemplateExportableFieldsDocuments = _getMongoCollection();
            
            ResetExportableFields(x => x.UserId == SessionHandler.CurrentSession.UserId && x.TemplateCode == template.UniqueCode);
            
            dynaReportTemplateExportableFieldsDocuments.InsertOne(dynaReportTemplateExportableFieldDocument);
            
            return true;
        }

        /// <summary>
        /// A new MongoClient is created on each call, from the "Mongo" entry in the application's
        /// connection strings.
        /// </summary>
        private static IMongoCollection<DynaReportTemplateExportableFieldsDocument> _getMongoCollection()
        {
            var client = new MongoClient(System.Configuration.ConfigurationManager.ConnectionStrings["Mongo"].ConnectionString);
            var database = client.GetDatabase("Jalvovik_Data");
            return database.GetCollection<DynaReportTemplateExportableFieldsDocument>("DynaReportTemplateExportableFields");
        }

        /// <summary>
        /// Both conditions are needed: the store must be reachable, and the UserId filter needs a
        /// current session.
        /// </summary>
        public static bool CanManageExportableFields()
        {
            return (MongoManager.IsThereAnyMongo() && SessionHandler.CurrentSession is not null);
        }

        /// <summary>
        /// Opens the field manager dialog on the UI thread and completes only after the dialog
        /// closes. It returns the selection saved in the dialog, or an empty list if the Closed
        /// handler never assigns it.
        /// </summary>
        public static async Task<List<DynaReportTemplateExportableFieldDocument>> GetSelectedDynaReportMapDynaReportTemplateExportableField(DynaReportMapDynaReportTemplate template, Window window)
        {
            // The semaphore lets the caller await until the dialog closes; the selection is read
            // in the Closed handler.
            SemaphoreSlim signal = new SemaphoreSlim(0, 1);
            List<DynaReportTemplateExportableFieldDocument> selectedDynaReportMapDynaReportTemplateExportableFields = new();
            
            // Dispatcher.InvokeAsync runs the lambda on the UI thread, so this method can be
            // awaited from any thread.
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                Child childWindow = new Child(new DynaReportTemplateExportableFieldsManager(template));
                childWindow.SetStaticDimensions(800, 800);
                
                childWindow.Closed += (o, e) =>
                {
                    // The dialog's view model is read and then disposed inside Closed, so its
                    // saved selection must be copied with ToList before Dispose.
                    selectedDynaReportMapDynaReportTemplateExportableFields = (childWindow.DataContext as DynaReportTemplateExportableFieldsManagerViewModel).SavedSelectedExportableFields.ToList();
                    (childWindow.DataContext as DynaReportTemplateExportableFieldsManagerViewModel).Dispose();
                    signal.Release();
                };
                
                WindowsManager.OpenWindowDialog(childWindow, window, "Entities.TabItem.Properties.Fields.Label");
            });

            // If the dialog never raises Closed, this wait never completes.
            await signal.WaitAsync();
            
            return selectedDynaReportMapDynaReportTemplateExportableFields;
        }

        /// <summary>
        /// Resolves the SQL text for a template. A view name gives a SELECT of every column, and
        /// otherwise a query file is read.
        /// </summary>
        public static string GetQueryFromTemplate(DynaReportMapDynaReportTemplate template)
        {
            // A view name takes priority over query files. A query path overrides a template query
            // path.
            if (!string.IsNullOrEmpty(template.ViewName))
            {
                return "SELECT * FROM " + template.ViewName;
            }

            string path = string.Empty;
            
            if (!string.IsNullOrEmpty(template.TemplateQueryRelativePath))
            {
                // The template query path is always resolved under the Crystal templates folder,
                // whatever IsBase says.
                path = DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\" + template.TemplateQueryRelativePath;
            }
            
            if (!string.IsNullOrEmpty(template.QueryRelativePath))
            {
                // Example: QueryRelativePath "Sales\q.sql" on a base template resolves to the base
                // reports path plus "\Queries\Sales\q.sql".
                if (template.IsBase)
                {
                    path = DynaAssetsManager.GetClientBaseReportsPath() + "\\Queries\\" + template.QueryRelativePath;
                }
                else
                {
                    path = DynaAssetsManager.GetClientReportsPath() + "\\Queries\\" + template.QueryRelativePath;
                }
            }

            // When no file is found the query is empty, and GetDataTableFromTemplate then returns
            // null.
            if (ZlpIOHelper.FileExists(path))
            {
                return ZlpIOHelper.ReadAllText(path);
            }
            
            return string.Empty;
        }

        /// <summary>
        /// Copies, for every source row, the tempTable's column count of cells, starting at source
        /// column colIndex - offset.
        /// </summary>
        private static DataTable fillTable(DataTable tempTable, DataTable dataTable, int colIndex, int offset)
        {
            // Cells are copied by position, not by name, so the columns in colIndex - offset
            // through colIndex - offset + tempTable.Columns.Count - 1 must exist in dataTable. The
            // same tempTable is filled and returned.
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                DataRow tempRow = tempTable.NewRow();
                for (int j = 0; j < tempTable.Columns.Count; j++)
                {
                    tempRow[j] = dataTable.Rows[i][colIndex - offset + j];
                }
                tempTable.Rows.Add(tempRow);
            }

            return tempTable;
        }

        /// <summary>
        /// Splits a wide table into several narrower tables whose widths, counted in characters,
        /// fit one page, and exports them together as one PDF. Returns at once, with no progress
        /// dialog, when the table is empty.
        /// </summary>
        public static async Task ExportPdfFromDataTable(DataTable dataTable)
        {
            if (dataTable.Rows.Count <= 0 || dataTable.Columns.Count <= 0)
                return;
            DataTable tempTable = new DataTable("Table0");
            List<DataTable> tables = new List<DataTable>();
            // Columns are grouped into page-wide tables of about 101 characters, measured by
            // header and longest cell. The last column of each table is widened to fill the page.
            int pageWidth = 101;
            // tableWidth is the character width used so far in the current table. offset is the
            // number of columns it already holds.
            int tableWidth = 0, colLength;
            int offset = 0;

            // An indeterminate progress dialog is shown on the main window and closed only after
            // the PDF has been produced and opened.
            var loader = await (Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow).ShowProgressAsync(string.Empty, string.Empty);
            loader.SetIndeterminate();

            //reorganizando tablas
            for (int f = 0; f <= dataTable.Columns.Count; f++)
            {
                if (dataTable.Columns.Count > f)
                {
                    // The width starts at the header text length and grows to the longest cell
                    // text in the column.
                    colLength = dataTable.Columns[f].ToString().Length;
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        if (dataTable.Rows[i][f].ToString().Length > dataTable.Columns[f].MaxLength && dataTable.Rows[i][f].ToString().Length > colLength)
                            colLength = dataTable.Rows[i][f].ToString().Length;
                    }
                    // Example: widths 40, 50 and 30. The first two fit (90). The third would make
                    // 120, so table 0 takes columns 0 and 1 and its last column widens by 11.
                    // Column 2 starts table 1, which is widened by 71 on the final step.
                    if ((tableWidth + colLength > pageWidth) || ((tableWidth > 0) && (f == dataTable.Columns.Count)))
                    {
                        // The extra width goes to the last column of the table that is closing, so
                        // each table spans the full page width.
                        tempTable.Columns[tempTable.Columns.Count - 1].MaxLength += pageWidth - tableWidth;
                        tableWidth = 0;

                        // fillTable starts at column f - offset, which is the first column of the
                        // table being closed.
                        tables.Add(fillTable(tempTable, dataTable, f, offset));
                        tempTable = new DataTable("Table" + tables.Count);
                        //primeros campos de siguiente tabla
                        tempTable.Columns.Add(dataTable.Columns[f].ToString());
                        if (tables.Count > 0)
                            tempTable.Columns[0].MaxLength = colLength;
                        offset = 0;
                    }
                    else
                    {
                        tempTable.Columns.Add(dataTable.Columns[f].ToString());
                        // offset equals the number of columns already in tempTable, so it points
                        // at the column just added. In the first table, offset and f are equal.
                        if (tables.Count > 0)
                            tempTable.Columns[offset].MaxLength = colLength;
                        else
                            tempTable.Columns[f].MaxLength = colLength;
                    }
                    tableWidth += colLength;
                    offset = offset + 1;
                }
                else
                {
                    // The final table is widened and filled in the same way as the ones closed
                    // inside the loop.
                    tempTable.Columns[tempTable.Columns.Count - 1].MaxLength += pageWidth - tableWidth;
                    tables.Add(fillTable(tempTable, dataTable, f, offset));
                }
            }

            var progress = new Progress<int>();
            // The whole list of tables goes to one PdfExporter. ExportTask returns the path of the
            // written file, which is then opened.
            var generator = new PdfExporter<BaseEntity> { DataSource = tables };
            string filePath = await Exporter.ExportTask(generator, "GenericReport",
                progress: progress);
            Process.Start(filePath);
            await loader.CloseAsync();
        }

        /// <summary>
        /// Writes the table as a semicolon-separated file in an Export\Excel folder on the desktop,
        /// opens it, and returns its path. Returns null when the table has no rows.
        /// </summary>
        public static string GetExportFilePath(DataTable dataTable)
        {
            if (dataTable.Rows.Count > 0)
            {
                var sb = new StringBuilder();
                // The "sep=;" line tells spreadsheet programs to split on semicolons. It plus CRLF
                // is 7 characters, so the header row is written only while sb still has length 7.
                sb.Append("sep=;");
                sb.Append("\r\n");
                
                // Data rows are collected separately and appended after the header, which is
                // written on the first pass through the rows.
                var rowBuilder = new StringBuilder();
                
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    var addColumns = sb.Length == 7;

                    foreach (DataColumn column in dataTable.Columns)
                    {
                        if (addColumns)
                        {
                            // Each header ends with ";", so the header line and every data line
                            // end with an empty trailing field.
                            sb.Append(column.ColumnName + ";");
                        }
                        
                        // A DBNull cell gives an empty string, so such cells are skipped by the
                        // replacement below.
                        string value = Convert.ToString(dataRow[column.ColumnName]);
                        if (!string.IsNullOrEmpty(value))
                            value = value.Replace(";", " ").Replace("\r", " ").Replace("\n", " ");
                        
                        
                        if (!string.IsNullOrEmpty(column.Namespace) && column.Namespace == "=")
                        {
                            // Example: a forced-string value 00123 is written as ="00123"; so its
                            // leading zeros are kept.
                            rowBuilder.Append("=\"" + value + "\";");
                        }
                        else
                        {
                            rowBuilder.Append(value + ";");
                        }                        
                    }
                    
                    // Each data row is ended with CRLF as it is finished.
                    rowBuilder.Append("\r\n");
                }
                
                string clipString = rowBuilder.ToString();

                if (!string.IsNullOrEmpty(clipString))
                {
                    // The header line has no line end of its own, so this CRLF closes it before
                    // the data rows are added.
                    sb.Append("\r\n");
                    sb.Append(clipString);
                }
                
                var destinationFolder = "\\Export\\Excel";
                var folderPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + destinationFolder;
                var fileName = "Export-" + DateTime.Now.ToString("yyyyMMddHHmmss");
                // The timestamp uses the local clock, to the second.
                fileName = fileName.MakeValidFileName();

                // The export folder is created on first use.
                if (!ZlpIOHelper.DirectoryExists(folderPath))
                    ZlpIOHelper.CreateDirectory(folderPath);

                // The timestamped name, to the second, keeps exports separate; saving twice in one
                // second appends to the same file.
                File.AppendAllText(folderPath + $"\\{fileName}.csv", sb.ToString(), Encoding.Default);

                // The finished file is passed to Process.Start before its path is returned.
                Process.Start(folderPath + $"\\{fileName}.csv");
                return folderPath + $"\\{fileName}.csv";
            }

            return null;
        }

        /// <summary>
        /// Column plan built by _buildDataTable for the first record. Index is the reader ordinal
        /// that every record is read from, and the other values are copied into the DataColumn or
        /// used when formatting cells.
        /// </summary>
        private class DataTableColumn
        {
            public int Index { get; set; }
            public string OriginalName { get; set; }
            public string Name { get; set; }
            public string Format { get; set; }
            public bool ForceStringConvertion { get; set; }
            public bool IsResourceKey { get; set; }
            public string CheckUserSecureField { get; set; }
            public string KeyValue { get; set; }
            public int GroupIndex { get; set; }
            public string GroupOp { get; set; }
            public string GroupOpParam1ColumnName { get; set; }
            public string GroupOpParam2ColumnName { get; set; }
        }
    }
}
