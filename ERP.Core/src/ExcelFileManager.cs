/*
 * Maps the public fields of T to worksheet columns, numbered in the order reflection returns them,
 * so that a list of T can be written to an Excel workbook and read back from one. The constructor
 * builds the column schema once from attributes and field types, and Write and Read both rely on
 * it. Write puts a styled header row on row 1, applies per-column formats and data validation,
 * writes one row per item and saves to the stream. Read loads the first worksheet from that stream
 * and checks the column count. It then validates every cell into ErrorValidations and, only if no
 * errors exist, converts each row into a new T added to DataImport.
 */
using ClosedXML.Excel;
using ERP.Core.Exceptions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using System.Reflection;
using Microsoft.VisualBasic;
using Fennetix.Common.Core.FormatStrings;

namespace ERP.Core
{
    /// <summary>
    /// The common library's column comment under this namespace's name, so the library's Excel
    /// manager reads it on the rows declared here.
    /// </summary>
    public class ExcelFileIntegrationCommentAttribute : Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationCommentAttribute
    {
        public ExcelFileIntegrationCommentAttribute(string comment) : base(comment) { }
    }

    /// <summary>
    /// Schema for one column: header text, the reflected field, 1-based column number, Excel number
    /// format, header comment and whether an empty cell is rejected on import.
    /// </summary>
    public class ExcelFileIntegrationFieldInfo
    {
        public string Name { get; set; }
        public string NameDescription { get; set; }
        public FieldInfo FieldInfo { get; set; }
        public PropertyInfo PropInfo { get; set; }
        public int Position { get; set; }
        public string Format { get; set; }
        public string Comment { get; set; }
        public bool NotNull { get; set; }
    }

    /// <summary>
    /// The common library's required-column mark under this namespace's name.
    /// </summary>
    public class ExcelFileIntegrationNotNullAttribute : Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationNotNullAttribute { }

    /// <summary>
    /// A cell's value as the plain object the readers here convert and compare: an empty cell is
    /// an empty string, numbers are doubles, then dates, times, booleans and text as they are.
    /// </summary>
    public static class XLCellValueExtensions
    {
        public static object ToObject(this XLCellValue value)
        {
            switch (value.Type)
            {
                // An empty string rather than null lets Read's string and IsNullOrEmpty checks
                // treat a blank cell as "no value", so the target field keeps its default.
                case XLDataType.Blank: return string.Empty;
                case XLDataType.Number: return value.GetNumber();
                case XLDataType.DateTime: return value.GetDateTime();
                case XLDataType.TimeSpan: return value.GetTimeSpan();
                case XLDataType.Boolean: return value.GetBoolean();
                default: return value.ToString();
            }
        }

        /// <summary>
        /// The first cell of a range the workbook names, or null when the workbook has no such
        /// name.
        /// </summary>
        public static IXLCell NamedCell(this IXLWorksheet sheet, string name)
        {
            return sheet.Workbook.DefinedNames.Contains(name) ? sheet.Cell(name) : null;
        }
    }
}

namespace ERP.Core.IntegrationIO
{
    /// <summary>
    /// The constructor must run before Write or Read, since both iterate Fields; only public fields
    /// are mapped, not properties.
    /// </summary>
    public class ExcelFileManager<T> where T : class, new()
    {
        /// <summary>
        /// Both Write's save target and Read's source; it is neither reset nor disposed here, so
        /// the caller owns its position and lifetime.
        /// </summary>
        private Stream ExcelFileIOStream;

        private List<ExcelFileIntegrationFieldInfo> Fields { get; set; }
        private string FileName { get; set; }
        /// <summary>
        /// Names only the sheet Write adds to a workbook; Read ignores it and always uses the first
        /// worksheet.
        /// </summary>
        private string DefaultSheetName { get; set; } = "datos";
        /// <summary>
        /// Filled by CellImportValidation and Read and never cleared here, so errors from an
        /// earlier Read stay and make later Reads return false.
        /// </summary>
        public List<ValidationException> ErrorValidations { get; set; }
        public List<T> DataImport { get; set; }
        /// <summary>
        /// When non-empty, replaces the number format of decimal, decimal? and int columns in
        /// Write; int? columns are not affected.
        /// </summary>
        public string NumberFormatPlainExcel { get; set; }

        public ExcelFileManager(Stream excelFileStream, string sheetName = null)
        {
            if (excelFileStream == null) throw new ArgumentNullException(nameof(excelFileStream));
            ExcelFileIOStream = excelFileStream;
            if (!String.IsNullOrEmpty(sheetName))
                DefaultSheetName = sheetName;
            Fields = new List<ExcelFileIntegrationFieldInfo>();
            ErrorValidations = new List<ValidationException>();
            DataImport = new List<T>();

            // Excel number-format codes chosen per field type below; "@" marks a column as text.
            var stringFormat = "@";
            var decimalFormat = "#,##0.00";
            var intFormat = "0";
            var boolFormat = "General";
            var dateFormat = "yyyy/mm/dd";

            try
            {
                var fields = typeof(T).GetFields();
                // ClosedXML columns start at 1, so the first field maps to column A, the second to
                // B, and so on.
                int position = 1;
                foreach (var field in fields)
                {
                    var fieldInfo = new ExcelFileIntegrationFieldInfo();
                    fieldInfo.Name = field.Name;

                    var customAttributes = field.CustomAttributes;
                    // A field with no attributes uses its own name as header; a field that has
                    // attributes but no DescriptionAttribute also uses its own name.
                    if (customAttributes.Any())
                    {
                        // Leaves out this namespace's comment attribute, so the header text comes
                        // only from a description attribute other than the comment.
                        var nameDescriptionAttributes = field.GetCustomAttributes(
                            typeof(DescriptionAttribute), true)
                            .Where(a => !(a is ExcelFileIntegrationCommentAttribute)).ToArray();
                        if (nameDescriptionAttributes.Any())
                        {
                            fieldInfo.NameDescription = ((DescriptionAttribute)nameDescriptionAttributes[0])
                                .Description;
                        }
                        else
                        {
                            fieldInfo.NameDescription = field.Name;
                        }

                        var commentAttributes = field.GetCustomAttributes(
                            typeof(ExcelFileIntegrationCommentAttribute), true);
                        if (commentAttributes.Any())
                        {
                            fieldInfo.Comment = ((ExcelFileIntegrationCommentAttribute)commentAttributes[0])
                                .Description;
                        }

                        // The flag is checked by CellImportValidation, which rejects blank cells
                        // in this column.
                        var notNulls = field.GetCustomAttributes(typeof(ExcelFileIntegrationNotNullAttribute), true);
                        if (notNulls.Any())
                            fieldInfo.NotNull = true;
                    }
                    else
                    {
                        fieldInfo.NameDescription = field.Name;
                    }

                    fieldInfo.FieldInfo = field;
                    fieldInfo.Position = position;

                    // Field types outside these branches, such as int? or long, leave Format null.
                    if (fieldInfo.FieldInfo.FieldType == typeof(string) || fieldInfo.FieldInfo.FieldType == typeof(string))
                        fieldInfo.Format = stringFormat;
                    else if (fieldInfo.FieldInfo.FieldType == typeof(decimal) ||
                        fieldInfo.FieldInfo.FieldType == typeof(decimal?))
                        fieldInfo.Format = decimalFormat;
                    else if (fieldInfo.FieldInfo.FieldType == typeof(int))
                        fieldInfo.Format = intFormat;
                    else if (fieldInfo.FieldInfo.FieldType == typeof(bool) || fieldInfo.FieldInfo.FieldType == typeof(bool?))
                        fieldInfo.Format = boolFormat;
                    else if (fieldInfo.FieldInfo.FieldType == typeof(DateTime) ||
                        fieldInfo.FieldInfo.FieldType == typeof(DateTime?))
                        fieldInfo.Format = dateFormat;

                    Fields.Add(fieldInfo);

                    position++;
                }
            }
            catch (Exception ex)
            {
                // Any reflection failure while building the schema surfaces as one
                // ApplicationException carrying the original as inner exception.
                throw new ApplicationException("Error obteniendo esquema para integración con excel", ex);
            }
        }

        /// <summary>
        /// With neither argument, writes to a new workbook with a new sheet named DefaultSheetName;
        /// with pSheet, writes into that sheet and saves pBook, or the sheet's own workbook when
        /// pBook is null.
        /// </summary>
        public void Write(List<T> data, XLWorkbook pBook = null, IXLWorksheet pSheet = null)
        {
            XLWorkbook wb = pBook ?? new XLWorkbook();
            IXLWorksheet ws = (pSheet != null) ? ws = pSheet : ws = wb.Worksheets.Add(DefaultSheetName);
            if (pSheet != null)
                wb = pBook ?? pSheet.Workbook;

            try
            {
                foreach (var f in Fields)
                {
                    // Row 1 holds each column's header text, taken from NameDescription.
                    var defCell = ws.Cell(1,f.Position); defCell.Value = f.NameDescription;
                    if (!String.IsNullOrEmpty(f.Comment))
                    {
                        defCell.GetComment().AddText(f.Comment);
                    }

                    var defColumn = ws.Column(f.Position);
                    defColumn.Style.NumberFormat.Format = f.Format;
                    if (f.FieldInfo.FieldType == typeof(string))
                        defColumn.SetDataValidation().AllowedValues = XLAllowedValues.AnyValue;
                    else if (f.FieldInfo.FieldType == typeof(decimal) || f.FieldInfo.FieldType == typeof(decimal?))
                    {
                        defColumn.SetDataValidation().AllowedValues = XLAllowedValues.Decimal;
                        // The plain format set here overrides the decimal format assigned in the
                        // constructor.
                        if (NumberFormatPlainExcel != null && NumberFormatPlainExcel != "")
                        {
                            defColumn.Style.NumberFormat.SetFormat(NumberFormatPlainExcel);
                        }                        
                    }
                    else if (f.FieldInfo.FieldType == typeof(int))
                    {
                        defColumn.SetDataValidation().AllowedValues = XLAllowedValues.WholeNumber;
                        if (NumberFormatPlainExcel != null && NumberFormatPlainExcel != "")
                        {
                            defColumn.Style.NumberFormat.SetFormat(NumberFormatPlainExcel);
                        }
                    }else if(f.FieldInfo.FieldType == typeof(bool) || f.FieldInfo.FieldType == typeof(bool?))
                        defColumn.SetDataValidation().AllowedValues = XLAllowedValues.AnyValue;
                    else if (f.FieldInfo.FieldType == typeof(DateTime))
                        defColumn.SetDataValidation().AllowedValues = XLAllowedValues.Date;
                    else if(f.FieldInfo.FieldType == typeof(DateTime?))
                    {
                        defColumn.SetDataValidation().AllowedValues = XLAllowedValues.Date;
                        defColumn.SetDataValidation().IgnoreBlanks = true;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Error estableciendo formato para las celdas en excel", ex);
            }

            // Starts at the header row and is incremented before each item, so the first item
            // lands on row 2 and item n on row n+1.
            int rowIndex = 1;

            var headerElementsBackColor = XLColor.FromArgb(83, 141, 213);
            var headerElementsForeColor = XLColor.White;

            // Styles apply to the whole first row, so header cells are bold white on blue.
            ws.FirstRow().Style.Font.Bold = true;
            ws.FirstRow().Style.Fill.BackgroundColor = headerElementsBackColor;
            ws.FirstRow().Style.Font.FontColor = headerElementsForeColor;
            try
            {
                foreach (var d in data)
                {
                    rowIndex++;
                    foreach(var f in Fields)
                    {
                        var defCell = ws.Cell(rowIndex, f.Position);
                        var value = f.FieldInfo.GetValue(d);
                        // Null field values leave the cell empty instead of writing a blank value.
                        if (value != null)
                        {
                            defCell.SetValue(XLCellValue.FromObject(value));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Error escribiendo los datos en excel", ex);
            }

            // Widths are fitted after all rows are written, so data as well as headers is
            // measured.
            ws.Columns().AdjustToContents();
            try
            {
                // Saving can fail when the target is locked, which the message reports as a
                // possibly open file.
                wb.SaveAs(ExcelFileIOStream);
            }
            catch(Exception ex)
            {
                throw new ApplicationException("Error guardando archivo de excel, puede que el archivo este abierto",ex);
            }
        }

        /// <summary>
        /// Overridable check run by Read for every mapped cell before any conversion; a false
        /// result is always paired with a message added to ErrorValidations.
        /// </summary>
        public virtual bool CellImportValidation(IXLCell cell)
        {
            var valid = true;
            var cellReferenceAddress = 
                cell.Address.ToString(XLReferenceStyle.A1);

            // Read passes r.Cell(field.Position), so this lookup finds a field for every cell Read
            // sends here; positions are unique because the constructor numbers them 1, 2, 3 and so
            // on.
            var field = Fields.SingleOrDefault(t => t.Position == cell.Address.ColumnNumber);
            if(field == null)
            {
                valid = false;

                ErrorValidations.Add(new ValidationException(
                    $"No coincide el número de posición de columna {cellReferenceAddress} para el campo {field?.NameDescription}. Celda {cellReferenceAddress}")
                );
            }
            else
            {
                // The raw cell text is not trimmed here, so a cell holding only spaces passes the
                // required check.
                if (field.NotNull && string.IsNullOrEmpty(cell.GetString()))
                {
                    ErrorValidations.Add(new ValidationException(
                        $"El campo '{field.NameDescription}' no puede estar vacío. Celda {cellReferenceAddress}")
                    );
                    valid = false;
                }
            }                       

            return valid;
        }
        /// <summary>
        /// Overridable hook run on each value before type conversion; it passes the field type's
        /// short name, which for a nullable type such as decimal? is "Nullable`1", not "Decimal".
        /// </summary>
        public virtual object AutocorrectDataImportCell(ExcelFileIntegrationFieldInfo field, object value)
        {
            var validarFormatos = new ValidarFormatos();
            value = validarFormatos.ValidarFormato(value, field.FieldInfo.FieldType.Name, null, true);

            return value;
        }

        /// <summary>
        /// Asynchronous only in signature: all work runs synchronously, and the Task.Delay(0) at
        /// the end just satisfies the await.
        /// </summary>
        public async Task<bool> Read()
        {
            var wbc = new XLWorkbook(ExcelFileIOStream);
            var worksheet = wbc.Worksheet(1);

            string cellReferenceAddress = null;            

            try
            {
                // Skips row 1, which is the header, so only data rows are validated and imported.
                var rowsUsed = worksheet.RowsUsed(row => row.RowNumber()>1);


                //validando que el número de columnas en el archivo sea el esperado
                if (worksheet.FirstRow().CellsUsed().Count() != Fields.Count())
                {
                    var errores = new System.Text.StringBuilder();
                    errores.AppendLine(
                        $"La estructura del archivo de excel es incompatible con el sistema. El número de campos esperados es {Fields.Count} y el archivo de excel tiene {worksheet.FirstRow().CellsUsed().Count()} columnas. Esto puede deberse a que se agregó o quitó una columna en el archivo.");

                    var estructura = String.Empty;
                    foreach (var f in Fields)
                        estructura = estructura + $",[{f.NameDescription}]";
                    errores.AppendLine($"La estructura para el formato en excel es: {estructura}");
                    ErrorValidations.Add(new ValidationException(errores.ToString()));

                    return false;
                }

                // Every cell is validated, even after one fails, so all errors in the file are
                // collected in one pass.
                foreach (var r in rowsUsed)
                {
                    var rowIsValid = true;
                    foreach (var field in Fields)
                    {
                        var cellIsValid = CellImportValidation(r.Cell(field.Position));
                        if(rowIsValid)
                        {
                            rowIsValid = cellIsValid;
                        }
                    }                    
                }

                // Conversion starts only when no error exists, so a failing file adds nothing to
                // DataImport.
                if (ErrorValidations.Any())
                    return false;

                //Leyendo los datos
                foreach (var r in rowsUsed)
                {
                    // Each row gets a fresh T; fields whose cells end up empty keep their default
                    // values.
                    var item = new T();
                    foreach (var field in Fields)
                    {
                        var cell = r.Cell(field.Position);

                        // Formula cells supply the result stored in the file, not a recalculated
                        // one.
                        object value = (cell.HasFormula ? cell.CachedValue : cell.Value).ToObject();

                        if (value is string)
                        {
                            // Surrounding spaces are removed, for example "  ABC " becomes "ABC".
                            value = value == null ? null : Convert.ToString(value).Trim();
                        }

                        // This specific date is replaced with DateTimeFormats.DateFromMinimum
                        // before the hook and conversion run.
                        if(value is DateTime && Convert.ToDateTime(value) == new DateTime(1899,12,31))
                        {
                            value = DateTimeFormats.DateFromMinimum;
                        }

                        // Recorded before conversion so that, if the hook or conversion throws,
                        // the error message names this cell.
                        cellReferenceAddress = cell.Address.ToString(XLReferenceStyle.A1);

                        value = AutocorrectDataImportCell(field, value);

                        if (!String.IsNullOrEmpty(Convert.ToString(value)))
                        {
                            // Uses Visual Basic conversion rules to reach the field type; for
                            // example, the double 12 read from a cell becomes the int 12 for an
                            // int field.
                            value = Conversion.CTypeDynamic(value, field.FieldInfo.FieldType);
                        }

                        // Empty results are not assigned, leaving the field at the default set by
                        // new T().
                        if (!String.IsNullOrEmpty(Convert.ToString(value)))
                            field.FieldInfo.SetValue(item, value);
                    }

                    DataImport.Add(item);
                }
            }
            catch (Exception ex)
            {
                var errorMessage = "Error al importar a Excel";
                // Exceptions raised before any cell is read, such as during validation, leave the
                // address null, so the message names no cell.
                if (!String.IsNullOrEmpty(cellReferenceAddress))
                {
                    errorMessage += $" . El error se presentó en la celda {cellReferenceAddress}";
                }
                throw new ApplicationException(errorMessage, ex);
            }

            await Task.Delay(0);
            return true;
        }
    }
}
