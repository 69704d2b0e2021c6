// Stand-in for SpreadsheetLight's SLDocument, which NuGet does not serve here: a workbook with one selected sheet, read and written with ClosedXML.
using System;
using ClosedXML.Excel;

namespace SpreadsheetLight
{
    public class SLWorksheetStatistics
    {
        internal SLWorksheetStatistics(int numberOfRows)
        {
            NumberOfRows = numberOfRows;
        }

        /// <summary>Rows from the first used row to the last, both counted.</summary>
        public int NumberOfRows { get; }
    }

    public class SLDocument : IDisposable
    {
        private readonly XLWorkbook _workbook;
        private readonly IXLWorksheet _sheet;
        private readonly string _fileName;

        /// <summary>A new workbook with one sheet, "Sheet1".</summary>
        public SLDocument()
        {
            _workbook = new XLWorkbook();
            _sheet = _workbook.AddWorksheet("Sheet1");
        }

        /// <summary>Opens a workbook and selects the sheet of that name.</summary>
        public SLDocument(string fileName, string sheetNameOnOpen)
        {
            _fileName = fileName;
            _workbook = new XLWorkbook(fileName);
            _sheet = _workbook.Worksheet(sheetNameOnOpen);
        }

        /// <summary>Text starting with "=" is taken as a formula.</summary>
        public bool SetCellValue(int rowIndex, int columnIndex, string data)
        {
            var cell = _sheet.Cell(rowIndex, columnIndex);
            if (data != null && data.StartsWith("=", StringComparison.Ordinal))
                cell.FormulaA1 = data.Substring(1);
            else
                cell.Value = data;
            return true;
        }

        public bool SetCellValue(int rowIndex, int columnIndex, decimal data)
        {
            _sheet.Cell(rowIndex, columnIndex).Value = data;
            return true;
        }

        public bool SetCellStyle(int rowIndex, int columnIndex, SLStyle style)
        {
            style.ApplyTo(_sheet.Cell(rowIndex, columnIndex).Style);
            return true;
        }

        public bool MergeWorksheetCells(int startRowIndex, int startColumnIndex, int endRowIndex, int endColumnIndex)
        {
            _sheet.Range(startRowIndex, startColumnIndex, endRowIndex, endColumnIndex).Merge();
            return true;
        }

        public bool SetColumnWidth(int columnIndex, double columnWidth)
        {
            _sheet.Column(columnIndex).Width = columnWidth;
            return true;
        }

        /// <summary>Removes <paramref name="numberOfColumns"/> columns from <paramref name="startColumnIndex"/>; later columns move left.</summary>
        public bool DeleteColumn(int startColumnIndex, int numberOfColumns)
        {
            _sheet.Columns(startColumnIndex, startColumnIndex + numberOfColumns - 1).Delete();
            return true;
        }

        public SLWorksheetStatistics GetWorksheetStatistics()
        {
            var first = _sheet.FirstRowUsed();
            var last = _sheet.LastRowUsed();
            return new SLWorksheetStatistics(first == null ? 0 : last.RowNumber() - first.RowNumber() + 1);
        }

        /// <summary>Writes the workbook back to the file it was opened from.</summary>
        public void Save()
        {
            if (_fileName == null)
                throw new InvalidOperationException("The workbook was not opened from a file: use SaveAs.");
            _workbook.SaveAs(_fileName);
        }

        public void SaveAs(string fileName) => _workbook.SaveAs(fileName);

        public void Dispose() => _workbook.Dispose();
    }
}
