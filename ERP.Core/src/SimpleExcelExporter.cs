/*
 * Builds an Excel workbook in memory with ClosedXML and writes it to a stream that the caller
 * supplies. Callers write one record at a time: WriteField fills the next column of the current
 * row, NewRow moves on to the next record, and SaveBook fits the column widths and saves. Row 1 is
 * the header row, so while RowNumber is 1, each WriteField writes the header into row 1 and the
 * value into row 2. RowNumber and PositionColumn form the shared cursor, and SetCurrentSheet
 * resets it.
 */
using ClosedXML.Excel;
using System;
using System.IO;
using System.Linq;

namespace ERP.Core
{
    public class SimpleExcelExporter
    {
        private const string DefaultSheetName_Const = "datos";
        public string DefaultSheetName { get; set; } = DefaultSheetName_Const;
        public string CurrentSheetName { get; set; } = DefaultSheetName_Const;
        private XLWorkbook Book;
        private Stream ExcelFileIOStream;
        private object moneyFormat = "_($* #,##0.00_);_($* (#,##0.00);_($* \"-\"??_);_(@_)";
        private object textFormat = "@";
        private string numeric2Format = "#,##0.00";
        private string numeric0Format = "#,##0";
        private string integerFormat = "0";
        private string generalFormat = "General";
        private string dateFormat = "d/m/yyyy";
        private XLColor colorfondoencabezado = XLColor.FromArgb(83, 141, 213);
        private XLColor colorletraencabezado = XLColor.White;

        public int RowNumber = 1;
        public int PositionColumn = 1;

        /// <summary>
        /// A null stream throws at once. A given sheet name replaces the default, and that sheet is
        /// created so WriteField works right away.
        /// </summary>
        public SimpleExcelExporter(Stream excelFileStream, string sheetName = null)
        {
            if (excelFileStream is null)
            {
                throw new ArgumentNullException("excelFileStream");
            }

            ExcelFileIOStream = excelFileStream;
            Book = new XLWorkbook();
            if (!string.IsNullOrEmpty(sheetName))
            {
                DefaultSheetName = sheetName;
                CurrentSheetName = sheetName;
            }

            CreateSheet(DefaultSheetName);
        }
        /// <summary>
        /// Irse a otra hoja del libro de Excel
        /// </summary>
        /// <param name="sheetName">Nombre de la hoja</param>
        public void SetCurrentSheet(string sheetName)
        {
            CreateSheet(sheetName);
            CurrentSheetName = sheetName;
            RowNumber = 1;
            PositionColumn = 1;
        }

        /// <summary>
        /// Picks a number format from the value's runtime type: text for strings, two decimals for
        /// decimals, 0 for int and d/m/yyyy for dates. Bools, doubles, longs and null fall back to
        /// General.
        /// </summary>
        private string GetFormatToApplyCell(object fieldData)
        {
            string formatToApply = generalFormat;
            if (fieldData is string)
                formatToApply = Convert.ToString(textFormat);
            else if (fieldData is decimal | fieldData is decimal?)
                formatToApply = numeric2Format;
            else if (fieldData is int)
                formatToApply = integerFormat;
            else if (fieldData is bool | fieldData is bool?)
                formatToApply = generalFormat;
            else if (fieldData is DateTime | fieldData is DateTime?)
                formatToApply = dateFormat;
            return formatToApply;
        }

        /// <summary>
        /// Maps an explicit FormatColumn to its format string. None returns null, but WriteField
        /// never calls this with None.
        /// </summary>
        private string GetFormatToApplyCell(FormatColumn formatCol)
        {
            switch (formatCol)
            {
                case FormatColumn.General: return generalFormat;
                case FormatColumn.Text: return Convert.ToString(textFormat);
                case FormatColumn.Numeric2D: return numeric2Format;
                case FormatColumn.Numeric0D: return numeric0Format;
                case FormatColumn.Money: return Convert.ToString(moneyFormat);
                case FormatColumn.IntegerFormat: return integerFormat;
                case FormatColumn.DateFormat: return dateFormat;
            }

            return default;
        }

        public void WriteField(string headerName, object fieldData, FormatColumn formatToApply = FormatColumn.None)
        {
            var oWorksheet = Book.Worksheet(CurrentSheetName);
            if (oWorksheet is null)
                throw new ApplicationException($"No existe la hoja {DefaultSheetName} en el libro de excel");

            bool writeHeader = false;
            IXLCell oCellToWrite = null;
            if (RowNumber == 1)
            {
                oCellToWrite = oWorksheet.Cell(RowNumber, PositionColumn);
                if (headerName != null)
                    oCellToWrite.SetValue(headerName);
                writeHeader = true;
            }

            // Si la celda estan marcadas como cifrada como texto y si el valor es numerico, debemos escribir el dato, pero
            // aplicar el numberformat de texto
            string formatToUse = GetFormatToApplyCell(fieldData);
            // An explicit format takes priority over the type-based one, so a number can be
            // written under the text format. The result is then set on the whole column, so the
            // last non-null value or explicit format decides the format for every row. A null
            // value with no explicit format leaves the column as it was.
            if ((int)formatToApply != (int)FormatColumn.None)
            {
                formatToUse = GetFormatToApplyCell(formatToApply);
            }

            // Si el formato es diferente, actualizar todas las celdas de la columna
            if ((fieldData != null || (int)formatToApply != (int)FormatColumn.None) && oWorksheet.Column(PositionColumn).Style.NumberFormat.Format != formatToUse)
                oWorksheet.Column(PositionColumn).Style.NumberFormat.Format = formatToUse;

            // Steps down to row 2 for a moment so the first record's value sits under its header,
            // then steps back so later fields of that record also start at row 1.
            if (writeHeader)
                RowNumber += 1;

            oCellToWrite = oWorksheet.Cell(RowNumber, PositionColumn);
            if (fieldData != null)
                oCellToWrite.SetValue(XLCellValue.FromObject(fieldData));

            // devolver la posicion de la fila
            if (writeHeader)
                RowNumber -= 1;

            PositionColumn += 1;
        }
 
        /// <summary>
        /// Leaving the first record jumps from row 1 to row 3, skipping the header row and the row
        /// 2 that the first values used; later calls add one.
        /// </summary>
        public void NewRow()
        {
            if (RowNumber == 1)
                RowNumber += 1;
            RowNumber += 1;
            PositionColumn = 1;
        }

        /// <summary>
        /// The header styling (bold, blue fill, white text) is set only when the sheet is first
        /// added; an existing name is left untouched.
        /// </summary>
        public void CreateSheet(string sheetName)
        {
            if (!Book.Worksheets.Any(t => t.Name == sheetName))
            {
                Book.Worksheets.Add(sheetName);
                var ws = Book.Worksheet(sheetName);
                ws.FirstRow().Style.Font.Bold = true;
                ws.FirstRow().Style.Fill.BackgroundColor = colorfondoencabezado;
                ws.FirstRow().Style.Font.FontColor = colorletraencabezado;
            }
        }

        /// <summary>
        /// Fits the column widths on every sheet just before saving. Any save failure is rethrown
        /// as ApplicationException, with the original exception as its inner exception.
        /// </summary>
        public void SaveBook()
        {
            foreach (var hoja in Book.Worksheets)
            {
                hoja.Columns().AdjustToContents();
            }

            try
            {
                Book.SaveAs(ExcelFileIOStream);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Error guardando archivo de excel, puede que el archivo este abierto", innerException: ex);
            }
        }

        public enum FormatColumn
        {
            None,
            General,
            Money,
            Text,
            Numeric2D,
            Numeric0D,
            IntegerFormat,
            DateFormat
        }
    }
}
