/*
 * Writes lists of typed rows into a workbook held in memory and reads typed rows back from the
 * stream. Write and EndWrite lay out one block with WriteBlock and then Save, which copies the
 * whole workbook to the stream and reopens it from the saved bytes, so later blocks add to what is
 * already there. Read opens its own workbook from the stream and maps header texts to column
 * numbers. It checks that each column of the row type is present, then converts row by row and
 * cell by cell, collecting problems in the caller's dictionary. The stream, sheet name and header
 * row are fixed at construction and shared by both directions.
 */
using ClosedXML.Excel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Fennetix.Common.DataIO.Excel
{
    /// <summary>
    /// Writes lists of rows to a workbook and reads them back, one column per public member of
    /// the row type (headers from Description, attributes from DataIO.Excel.Attributes). Each
    /// Write saves the whole workbook to the stream; several lists can go to one sheet, side by
    /// side, and sheets named in SheetsToHidden are hidden.
    /// </summary>
    public class ExcelFileManager : IDisposable
    {
        /// <summary>
        /// Sheet used for writing when neither the call nor the constructor names one.
        /// </summary>
        private const string DefaultSheetName = "datos";

        private readonly Stream _stream;
        private readonly string _sheetName;
        private readonly int _headerRow;
        /// <summary>
        /// Workbook being written; null until the first write, and replaced by a reopened copy
        /// after every Save.
        /// </summary>
        private XLWorkbook _book;

        public ExcelFileManager(Stream stream, string sheetName = null, int fileRowIndexHeader = 1)
        {
            _stream = stream ?? throw new ArgumentNullException(nameof(stream));
            _sheetName = sheetName;
            // Header row is clamped to at least 1, so 0 or -3 become 1 and data then starts on row
            // 2.
            _headerRow = Math.Max(fileRowIndexHeader, 1);
        }

        /// <summary>
        /// Names are matched exactly (case-sensitive) against sheet names on every Save.
        /// </summary>
        public List<string> SheetsToHidden { get; } = new List<string>();

        /// <summary>
        /// Number format of the numeric columns written (none when empty).
        /// </summary>
        public string NumberFormatPlainExcel { get; set; }

        /// <summary>
        /// Starts a new workbook, dropping what was written before.
        /// </summary>
        public void BeginWrite()
        {
            // The earlier workbook is released before its replacement, so nothing written before
            // survives.
            _book?.Dispose();
            _book = new XLWorkbook();
        }

        /// <summary>
        /// Each call saves, so the stream always holds the whole workbook written so far.
        /// </summary>
        public void Write<T>(IEnumerable<T> data, string sheetName = null)
        {
            WriteBlock(data, sheetName);
            Save();
        }

        public void Add<T>(IEnumerable<T> data)
        {
            // No sheet name is passed, so the block goes to the constructor's sheet or the default
            // one.
            Write(data);
        }

        /// <summary>
        /// Writes the last list (the main one, whose sheet is left active) and saves.
        /// </summary>
        public void EndWrite<T>(IEnumerable<T> data, string sheetName = null)
        {
            // Only this block's sheet is made the active tab; earlier Write calls leave the active
            // tab alone.
            WriteBlock(data, sheetName).SetTabActive();
            Save();
        }

        /// <summary>
        /// Reads the rows under the header row of the sheet (the first one when none was named).
        /// Problems go into errors, keyed by cell or column; rows are only returned when there is
        /// none.
        /// </summary>
        public Task<List<T>> Read<T>(Dictionary<string, string> errors) where T : class, new()
        {
            var result = new List<T>();
            // Rewinding lets a stream that was just written be read from its start; a stream that
            // cannot seek is read from where it stands.
            if (_stream.CanSeek)
            {
                _stream.Position = 0;
            }
            using (var book = new XLWorkbook(_stream))
            {
                IXLWorksheet sheet = null;
                if (_sheetName == null)
                {
                    sheet = book.Worksheets.First();
                }
                else if (!book.TryGetWorksheet(_sheetName, out sheet))
                {
                    // A missing named sheet is reported under the sheet name and ends the read
                    // with no rows.
                    errors[_sheetName] = $"No se encontró la hoja '{_sheetName}' en el archivo.";
                    return Task.FromResult(result);
                }

                // Header lookup ignores case and surrounding spaces; when two header cells share a
                // text, the later cell in the loop keeps the entry.
                var headers = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                foreach (var cell in sheet.Row(_headerRow).CellsUsed())
                {
                    headers[cell.GetString().Trim()] = cell.Address.ColumnNumber;
                }
                var columns = ExcelColumn.Of(typeof(T));
                // Every missing column is reported, not just the first, so one call lists them
                // all.
                foreach (var column in columns.Where(c => !headers.ContainsKey(c.Header)))
                {
                    errors[column.Header] = $"No se encontró la columna '{column.Header}' en la fila {_headerRow} de la hoja '{sheet.Name}'.";
                }
                // Entries already in the caller's dictionary also stop the read here, so it should
                // be empty on entry.
                if (errors.Any())
                {
                    return Task.FromResult(result);
                }

                // An empty sheet gives the header row itself as the last row, and the loop below
                // does not run.
                int lastRow = sheet.LastRowUsed()?.RowNumber() ?? _headerRow;
                for (int rowNumber = _headerRow + 1; rowNumber <= lastRow; rowNumber++)
                {
                    // A row whose mapped cells are all blank or only spaces is skipped rather than
                    // read as an empty object.
                    if (columns.All(c => sheet.Cell(rowNumber, headers[c.Header]).GetString().Trim().Length == 0))
                    {
                        continue;
                    }
                    var row = new T();
                    foreach (var column in columns)
                    {
                        // Cell errors do not stop the loop, so all bad cells of the sheet are
                        // reported in one pass.
                        ReadCell(book, sheet.Cell(rowNumber, headers[column.Header]), column, row, errors);
                    }
                    result.Add(row);
                }
            }
            // Rows are only returned with no errors; any error gives an empty list.
            return Task.FromResult(errors.Any() ? new List<T>() : result);
        }

        public void Dispose()
        {
            _book?.Dispose();
            // The stream given to the constructor is owned here and disposed with the manager.
            _stream.Dispose();
        }

        private IXLWorksheet WriteBlock<T>(IEnumerable<T> data, string sheetName)
        {
            // Created lazily so that Write works without BeginWrite.
            _book ??= new XLWorkbook();
            string name = sheetName ?? _sheetName ?? DefaultSheetName;
            if (!_book.TryGetWorksheet(name, out var sheet))
            {
                sheet = _book.Worksheets.Add(name);
            }
            var lastUsed = sheet.LastColumnUsed();
            // A new block starts one empty column after the last used one: a block ending in
            // column C (3) puts the next at E (5); an empty sheet starts at column 1.
            int firstColumn = lastUsed == null ? 1 : lastUsed.ColumnNumber() + 2;
            // Null data writes the headers only.
            var rows = (data ?? Enumerable.Empty<T>()).ToList();
            var columns = ExcelColumn.Of(typeof(T));

            for (int i = 0; i < columns.Count; i++)
            {
                var column = columns[i];
                int columnNumber = firstColumn + i;
                var header = sheet.Cell(_headerRow, columnNumber);
                header.Value = column.Header;
                header.Style.Font.Bold = true;
                if (!string.IsNullOrEmpty(column.Comment))
                {
                    header.GetComment().AddText(column.Comment);
                }

                // Nullable types are unwrapped so an int? column gets the same format as int.
                var type = Nullable.GetUnderlyingType(column.Type) ?? column.Type;
                // The body spans at least one row so formats apply even with no data: header row 1
                // and 3 rows give rows 2 to 4; 0 rows give row 2 only.
                var body = sheet.Range(_headerRow + 1, columnNumber, _headerRow + Math.Max(rows.Count, 1), columnNumber);
                if (type == typeof(string))
                {
                    // The text format stops digit strings such as codes from being shown as
                    // numbers.
                    body.Style.NumberFormat.Format = "@";
                }
                else if (IsNumber(type) && !string.IsNullOrEmpty(NumberFormatPlainExcel))
                {
                    body.Style.NumberFormat.Format = NumberFormatPlainExcel;
                }

                for (int r = 0; r < rows.Count; r++)
                {
                    sheet.Cell(_headerRow + 1 + r, columnNumber).Value = ToCellValue(column.GetValue(rows[r]));
                }

                // The range covers ColumnCount columns from this one, at least 1. With header row
                // 1, 4 rows, column 3 and ColumnCount 2, it spans C2:D5. An existing name is
                // deleted first so it can be re-added.
                if (column.RangeName != null)
                {
                    var range = sheet.Range(_headerRow + 1, columnNumber,
                        _headerRow + Math.Max(rows.Count, 1), columnNumber + Math.Max(column.RangeName.ColumnCount, 1) - 1);
                    if (_book.DefinedNames.Contains(column.RangeName.RangeName))
                    {
                        _book.DefinedNames.Delete(column.RangeName.RangeName);
                    }
                    _book.DefinedNames.Add(column.RangeName.RangeName, range);
                }
                if (column.ListRangeName != null)
                {
                    // Validation runs from the first data row to the last row of the sheet, so
                    // rows typed in later are checked against the named list too.
                    sheet.Range(_headerRow + 1, columnNumber, XLHelper.MaxRowNumber, columnNumber)
                        .CreateDataValidation().List(column.ListRangeName, true);
                }
            }
            // Max keeps the range valid when the type has no columns.
            sheet.Columns(firstColumn, firstColumn + Math.Max(columns.Count, 1) - 1).AdjustToContents();
            return sheet;
        }

        private void Save()
        {
            foreach (var sheet in _book.Worksheets)
            {
                // A listed sheet is hidden only while some other sheet stays visible, since a
                // workbook cannot hide every sheet.
                bool hide = SheetsToHidden.Contains(sheet.Name)
                    && _book.Worksheets.Any(other => other != sheet && !SheetsToHidden.Contains(other.Name));
                sheet.Visibility = hide ? XLWorksheetVisibility.Hidden : XLWorksheetVisibility.Visible;
            }
            // Saving goes to memory first so the same bytes can be copied out and reopened.
            var package = new MemoryStream();
            _book.SaveAs(package);
            if (_stream.CanSeek)
            {
                // Truncating keeps a shorter workbook from leaving trailing bytes of the earlier
                // one; a stream that cannot seek just receives the bytes at its position.
                _stream.SetLength(0);
            }
            package.Position = 0;
            package.CopyTo(_stream);
            _stream.Flush();
            // A workbook saves to a stream only once; writing goes on in the one just saved.
            _book.Dispose();
            package.Position = 0;
            _book = new XLWorkbook(package);
        }

        /// <summary>
        /// Maps a member value to a cell value; the read side converts it back in TryConvert.
        /// </summary>
        private static XLCellValue ToCellValue(object value)
        {
            switch (value)
            {
                case null: return Blank.Value;
                case string s: return s;
                case bool b: return b;
                case DateTime d: return d;
                case TimeSpan t: return t;
                // Enums are written by name, which Enum.Parse in TryConvert reads back.
                case Enum e: return e.ToString();
                // Types listed in IsNumber become a double in invariant culture, so 12.5m is
                // written as the number 12.5.
                case IConvertible c when IsNumber(value.GetType()): return c.ToDouble(CultureInfo.InvariantCulture);
                // Any other type, such as a Guid, is written as invariant text.
                default: return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        private static bool IsNumber(Type type)
        {
            // Only these seven types count as numbers, both for the number format and for writing
            // a numeric cell.
            return type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte)
                || type == typeof(decimal) || type == typeof(double) || type == typeof(float);
        }

        private static void ReadCell(XLWorkbook book, IXLCell cell, ExcelColumn column, object row, Dictionary<string, string> errors)
        {
            // Errors for a cell are keyed as sheet!address, for example "datos!B3", so two
            // problems in one cell keep only the last.
            string address = $"{cell.Worksheet.Name}!{cell.Address}";
            // A formula cell is read through its last computed value, not the formula text.
            var value = cell.HasFormula ? cell.CachedValue : cell.Value;
            string text = CellText(value);
            if (text.Length == 0)
            {
                // An empty optional field is left at the row's default value.
                if (column.NotNull)
                {
                    errors[address] = $"El campo '{column.Header}' no puede estar vacío.";
                }
                return;
            }
            if (!TryConvert(value, text, column.Type, out object converted))
            {
                errors[address] = $"El valor '{text}' del campo '{column.Header}' no es válido.";
                return;
            }
            // The value is stored before the key lookup, so it stays set even if the lookup then
            // fails.
            column.SetValue(row, converted);

            // Looks up the text in the first column of the named list and stores the cell to its
            // right, converted to the key member's type. Finding "Norte" at A5 stores B5's value.
            if (column.KeyMemberName != null && column.ListRangeName != null)
            {
                var key = ExcelColumn.Member(row.GetType(), column.KeyMemberName);
                var code = FindCode(book, column.ListRangeName, text);
                if (key == null || code == null)
                {
                    errors[address] = $"El valor '{text}' del campo '{column.Header}' no está en la lista.";
                }
                else if (!TryConvert(code.HasFormula ? code.CachedValue : code.Value, CellText(code.Value), key.Type, out object keyValue))
                {
                    errors[address] = $"El código de '{text}' del campo '{column.Header}' no es válido.";
                }
                else
                {
                    key.SetValue(row, keyValue);
                }
            }
        }

        /// <summary>
        /// The cell just right of the name in the named range (null when the name is not there).
        /// </summary>
        private static IXLCell FindCode(XLWorkbook book, string rangeName, string name)
        {
            if (!book.DefinedNames.Contains(rangeName))
            {
                return null;
            }
            // All ranges of the name are searched; matching ignores case and the first match wins.
            return book.DefinedNames.DefinedName(rangeName).Ranges
                .SelectMany(r => r.Column(1).Cells())
                .FirstOrDefault(c => string.Equals(CellText(c.Value), name, StringComparison.OrdinalIgnoreCase))
                ?.CellRight();
        }

        private static string CellText(XLCellValue value)
        {
            if (value.IsBlank)
            {
                return string.Empty;
            }
            if (value.IsNumber)
            {
                // Numbers use invariant culture, so 3.5 gives "3.5" on any machine.
                return value.GetNumber().ToString(CultureInfo.InvariantCulture);
            }
            if (value.IsDateTime)
            {
                // Dates get one fixed pattern so the text does not depend on culture.
                return value.GetDateTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            return value.ToString(CultureInfo.InvariantCulture).Trim();
        }

        /// <summary>
        /// Converts one non-empty cell to the member type; false means the value did not fit.
        /// </summary>
        private static bool TryConvert(XLCellValue value, string text, Type type, out object result)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            // Dates and decimals are tried in the current culture first, then invariant culture as
            // a fallback.
            var culture = CultureInfo.CurrentCulture;
            result = null;
            try
            {
                if (target == typeof(string))
                {
                    result = text;
                }
                else if (target == typeof(bool))
                {
                    // Booleans accept a boolean cell, any non-zero number as true, or the listed
                    // words in any case; other text is invalid.
                    if (value.IsBoolean) result = value.GetBoolean();
                    else if (value.IsNumber) result = value.GetNumber() != 0;
                    else if (new[] { "SI", "S", "TRUE", "VERDADERO", "1" }.Contains(text.ToUpperInvariant())) result = true;
                    else if (new[] { "NO", "N", "FALSE", "FALSO", "0" }.Contains(text.ToUpperInvariant())) result = false;
                    else return false;
                }
                else if (target == typeof(DateTime))
                {
                    // A number is taken as an OLE Automation date, whose fraction is the time of
                    // day.
                    if (value.IsDateTime) result = value.GetDateTime();
                    else if (value.IsNumber) result = DateTime.FromOADate(value.GetNumber());
                    else result = DateTime.TryParse(text, culture, DateTimeStyles.None, out var d) ? d : DateTime.Parse(text, CultureInfo.InvariantCulture);
                }
                else if (target == typeof(TimeSpan))
                {
                    // A number is taken as days, so 0.5 gives twelve hours.
                    if (value.IsTimeSpan) result = value.GetTimeSpan();
                    else if (value.IsNumber) result = TimeSpan.FromDays(value.GetNumber());
                    else result = TimeSpan.Parse(text, CultureInfo.InvariantCulture);
                }
                else if (target == typeof(Guid))
                {
                    result = Guid.Parse(text);
                }
                else if (target.IsEnum)
                {
                    // Enum names match in any case; numeric text is also accepted by Enum.Parse.
                    result = Enum.Parse(target, text, true);
                }
                else if (IsNumber(target))
                {
                    // ChangeType rounds to the nearest even value for whole types, so 3.7 gives 4
                    // and 2.5 gives 2. A value too large, such as 300 for a byte, overflows and
                    // fails.
                    object number = value.IsNumber ? value.GetNumber()
                        : decimal.TryParse(text, NumberStyles.Any, culture, out var n) ? n : decimal.Parse(text, NumberStyles.Any, CultureInfo.InvariantCulture);
                    result = Convert.ChangeType(number, target, CultureInfo.InvariantCulture);
                }
                else
                {
                    // Other types go through ChangeType from the text itself.
                    result = Convert.ChangeType(text, target, CultureInfo.InvariantCulture);
                }
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException)
            {
                // Only these exception kinds mean an invalid value; any other propagates to the
                // caller.
                return false;
            }
        }
    }
}
