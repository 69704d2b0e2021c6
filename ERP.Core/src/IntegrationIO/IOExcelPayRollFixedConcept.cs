/*
 * Builds payroll fixed-concept spreadsheets with ClosedXML and reads them back into conceptofijo
 * records. The constructor reflects over T to lay out one leading column per public property
 * except Id, starting at column 1. Write then appends a group of columns per payroll concept from
 * column 9 on, writes the headers and registers cell names built from the sheet name and concept
 * code. It writes the T rows from row 3 and saves the workbook into the constructor's stream. Read
 * loads a workbook from that stream, finds the same names again and turns each data row and
 * concept group into a conceptofijo in DataImport. Only sheets named PorCentrosDeTrabajo,
 * PorContrato, PorPrestamos, NotasPorContrato or NotasPorCentro get names in Write, and Read skips
 * any sheet without them.
 */
using Newtonsoft.Json;
using Fennetix.Common.DataIO.Excel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Reflection;
using ClosedXML.Excel;
using Fennetix.Common.DataIO.Excel.Attributes;
using ERP.Core.Exceptions;
using ERP.Entities;
using ERP.DAL;

namespace ERP.Core.IntegrationIO
{
    /// <summary>
    /// Generic over the row type T whose public properties become the leading columns; the instance
    /// keeps the column layout in Fields and collects results in DataImport and ErrorValidations,
    /// so state carries over between calls on the same object.
    /// </summary>
    public class IOExcelPayRollFixedConcept<T> where T : class, new()
    {
        /// <summary>
        /// Target of Write's SaveAs and source of Read's workbook; the constructor rejects null,
        /// and nothing in this class disposes it.
        /// </summary>
        Stream ExcelFileIOStream;
        /// <summary>
        /// Column layout: one entry per property of T (positions 1..n) from the constructor, plus
        /// the concept entries each Write call appends. Entries can share a Position: a concept's
        /// header entry and its Seleccionado entry both sit on the group's first column.
        /// </summary>
        List<ExcelFileIntegrationFieldInfo> Fields { get; set; }
        /// <summary>
        /// Filled by CellImportValidation, one entry per failed check; nothing here clears it.
        /// </summary>
        public List<ValidationException> ErrorValidations { get; set; }
        /// <summary>
        /// Receives the conceptofijo records Read keeps; Read appends without clearing, so a second
        /// Read on the same instance adds to the earlier results.
        /// </summary>
        public List<conceptofijo> DataImport { get; set; }
        public List<ConceptoNominaExcel> Conceptos { get; set; }
        /// <summary>
        /// When non-empty, replaces the number format of decimal and int columns of T in Write;
        /// null or empty keeps numericFormat or integerFormat.
        /// </summary>
        public string NumberFormatPlainExcel { get; set; }

        // Formatos de cada tipo de dato permitido en Excel a la hora de leer o escribir datos
        public string moneyFormat = "_($* #,##0.00_);_($* (#,##0.00);_($* \"-\"??_);_(@_)"; //_($* 1,234.00_);_($* (1,234.00);_($* "-"??_);_(@_)
        /// <summary>
        /// Excel's text format, so string columns keep what is typed as text, e.g. a code with
        /// leading zeros is not turned into a number.
        /// </summary>
        public string textFormat = "@";
        /// <summary>
        /// Thousands separator and two decimals, e.g. 1234.5 shows as 1,234.50; used for decimal
        /// and decimal? properties and for the ValorFijo, ValorCredito and Nota columns.
        /// </summary>
        public string numericFormat = "#,##0.00";
        /// <summary>
        /// Whole-number format for int properties and the Cada column.
        /// </summary>
        public string integerFormat = "0";
        public string generalFormat = "General";
        /// <summary>
        /// Year, abbreviated month name and day, used for DateTime and DateTime? columns.
        /// </summary>
        public string dateFormat = @"yyyy/MMM/dd";
        /// <summary>
        /// Name of the sheet Write adds when no sheet is passed in; Write's grouping only acts on
        /// five specific sheet names, so a sheet with this default name gets no concept groups and
        /// Read skips it.
        /// </summary>
        string DefaultSheetName { get; set; } = "datos";

        /// <summary>
        /// Stores the stream, optionally overrides the sheet name and builds the base layout from T
        /// by reflection; any failure while reading T surfaces as ApplicationException with the
        /// original as inner exception.
        /// </summary>
        public IOExcelPayRollFixedConcept(Stream excelFileStream, string sheetName = null)
        {
            if (excelFileStream == null)
            {
                throw new ArgumentNullException("excelFileStream");
            }
            this.ExcelFileIOStream = excelFileStream;
            // Null or empty keeps the default sheet name.
            if (!string.IsNullOrEmpty(sheetName))
            {
                this.DefaultSheetName = sheetName;
            }
            this.Fields = new List<ExcelFileIntegrationFieldInfo>();             // Conjunto de campos usados y/ó leidos de Excel
            this.ErrorValidations = new List<ValidationException>();  // Conjunto de errores de validación encontrados durante la importación de archivo con Excel
            this.DataImport = new List<conceptofijo>();          

            try
            {
                // Obteniendo el nombre de cada columna.
                var classProperties = typeof(T).GetProperties().Where(t => t.Name != "Id");
                // Excel columns are 1-based; properties take columns 1, 2, 3… in the order
                // reflection returns them, and that order must line up with the fixed column
                // numbers Read uses (2, 5 and 8).
                int _position = 1;
                foreach (PropertyInfo i in classProperties)
                {
                    ExcelFileIntegrationFieldInfo field = new ExcelFileIntegrationFieldInfo();
                    field.Name = i.Name;
                    field.PropInfo = i;
                    // Attributes are only consulted when the property has some custom attribute; a
                    // property with attributes but no DescriptionAttribute gets no NameDescription
                    // from this block, whereas one with no attribute at all uses its own name.
                    if (i.CustomAttributes.Any())
                    {
                        object[] _descriptionAttribute = i.GetCustomAttributes(typeof(DescriptionAttribute), true);
                        if (_descriptionAttribute.Any())
                        {
                            field.NameDescription = ((DescriptionAttribute)_descriptionAttribute[0]).Description;
                        }
                        object[] _commentAttribute = i.GetCustomAttributes(typeof(Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationCommentAttribute), true);
                        if (_commentAttribute.Any())
                        {
                            // The comment attribute is read through a cast to
                            // DescriptionAttribute, so its text comes from the inherited
                            // Description property.
                            field.Comment = ((System.ComponentModel.DescriptionAttribute)((Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationCommentAttribute)_commentAttribute[0])).Description;
                        }
                        object[] _notNullAttribute = i.GetCustomAttributes(typeof(ExcelFileIntegrationNotNullAttribute), true);
                        if (_notNullAttribute.Any())
                        {
                            // Marks the column as required; CellImportValidation then rejects an
                            // empty cell in it.
                            field.NotNull = true;
                        }
                    }
                    else
                    {
                        field.NameDescription = i.Name;
                    }

                    field.Position = _position;
                    // Format is chosen by exact type; int? and any other type match no branch and
                    // get no format here.
                    if (field.PropInfo.PropertyType == typeof(string))
                    {
                        field.Format = this.textFormat;
                    }
                    else if (field.PropInfo.PropertyType == typeof(decimal) | field.PropInfo.PropertyType == typeof(decimal?))
                    {
                        field.Format = this.numericFormat;
                    }
                    else if (field.PropInfo.PropertyType == typeof(int))
                    {
                        field.Format = this.integerFormat;
                    }
                    else if (field.PropInfo.PropertyType == typeof(bool) | field.PropInfo.PropertyType == typeof(bool?))
                    {
                        field.Format = this.generalFormat;
                    }
                    else if (field.PropInfo.PropertyType == typeof(DateTime) | field.PropInfo.PropertyType == typeof(DateTime?))
                    {
                        field.Format = this.dateFormat;
                    }
                    this.Fields.Add(field);
                    _position++;
                }

            }
            catch (Exception e)
            {
                throw new System.ApplicationException("Error obteniendo esquema para integración con excel",e);
            }
        }

        /// <summary>
        /// Lays out headers, concept groups, validations and styles, writes one row per item of
        /// data from row 3, then saves into the constructor's stream. pBook is only used when
        /// pSheet is given and must then own pSheet, since that is the workbook saved. data must be
        /// non-null because the row loop always enumerates it. Each call appends the concept
        /// entries to the shared Fields list.
        /// </summary>
        public void Write(List<T> data, List<ConceptoNominaExcel> dataHorizontal, XLWorkbook pBook = null, IXLWorksheet pSheet = null, bool WithFixedValue =false, bool WithLoanValue = false, bool WithNote = false)
        {
            int totalRows;
            // Used only when pSheet is null; otherwise this fresh workbook is replaced by pBook.
            XLWorkbook workbook = new XLWorkbook();
            IXLWorksheet sheet;
            // color1 fills the base header cells A2:H2, color2 and color4 alternate on concept
            // groups, color3 shades the data area and color5 (white) is the font of the two header
            // rows.
            XLColor color1 = XLColor.BlueBell;
            XLColor color2 = XLColor.FromArgb(83, 141, 213);
            XLColor color3 = XLColor.LightGray;
            XLColor color4 = XLColor.BlueGreen;
            XLColor color5 = XLColor.White;
            if (pSheet != null)
            {
                workbook = pBook;
                sheet = pSheet;
            }
            else
            {
                sheet = workbook.Worksheets.Add(this.DefaultSheetName);
            }
            // Creando Cabecera
            try
            {
                // With a null concept list only T's columns are written.
                if (dataHorizontal != null)
                {
                    // Concept groups start at column 9, right after the base columns; desp is the
                    // next free column and advances once per column a group adds.
                    int desp = 9;
                    // Groups follow ascending Orden. Worked layout with only WithFixedValue set:
                    // the first concept takes 9 (Seleccionado), 10 (ValorFijo) and 11 (Cada), and
                    // the next starts at 12.
                    foreach (ConceptoNominaExcel concepto in dataHorizontal.OrderBy(t=>t.Orden).ToList())
                     {
                        // Concept header entry: Name is the concept code, which later builds the
                        // cell names Read looks up; NameDescription is code, dash, comment, from
                        // which Read recovers the code by cutting at the last dash.
                        ExcelFileIntegrationFieldInfo field1 = new ExcelFileIntegrationFieldInfo() 
                        {
                            Name = concepto.Codigo,
                            NameDescription = concepto.Codigo + "-" + concepto.Comentario,
                            Position = desp,
                            Comment = concepto.Comentario,
                            Format = this.textFormat,
                            NotNull = false
                        };
                        this.Fields.Add(field1);

                        // Shares the group's first column with the header entry above; the header
                        // goes to row 1 and this label to row 2 of that column, and desp only
                        // advances after both.
                        ExcelFileIntegrationFieldInfo field2 = new ExcelFileIntegrationFieldInfo()
                        {
                            Name = "Seleccionado",
                            NameDescription = "Seleccionado",
                            Position = desp,
                            Comment = concepto.Comentario,
                            Format = this.textFormat,
                            NotNull = false
                        };
                        this.Fields.Add(field2);
                        desp++;
                        // Each flag adds one column to every group, so a group is 2 columns plus
                        // one per flag set; the sheet-name branches below merge and name 3 columns
                        // (4 for PorPrestamos) from each start.
                        if (WithFixedValue)
                        {
                            ExcelFileIntegrationFieldInfo field3 = new ExcelFileIntegrationFieldInfo()
                            {
                                Name = "ValorFijo",
                                NameDescription = "Valor fijo",
                                Position = desp,
                                Comment = "Valor fijo, poner un valor fijo si es el caso, por ejemplo para seguros",
                                Format = this.numericFormat,
                                NotNull = false
                            };
                            this.Fields.Add(field3);
                            desp++;
                        }
                        if (WithLoanValue)
                        {
                            ExcelFileIntegrationFieldInfo field4 = new ExcelFileIntegrationFieldInfo()
                            {
                                Name = "ValorCredito",
                                NameDescription = "Valor del crédito",
                                Position = desp,
                                Comment = "Valor total del crédito",
                                Format = this.numericFormat,
                                NotNull = false
                            };
                            this.Fields.Add(field4);
                            desp++;
                        }
                        if (WithNote)
                        {
                            ExcelFileIntegrationFieldInfo field5 = new ExcelFileIntegrationFieldInfo()
                            {
                                Name = "Nota",
                                NameDescription = "Nota",
                                Position = desp,
                                Comment = "Nota al empleado. Máximo 120 caracteres, centro de trabajo ó a toda la empresa. Para hacer una nota a toda la empresa, ubíquese en el primer registro en blanco ahí escriba el mensaje justo en la columna Nota",
                                Format = this.numericFormat,
                                NotNull = false
                            };
                            this.Fields.Add(field5);
                            desp++;
                        }


                        // Cada always closes the group; its cell note lists 0, 1 and 2, while Read
                        // stores whatever integer the cell holds.
                        ExcelFileIntegrationFieldInfo field0 = new ExcelFileIntegrationFieldInfo()
                        {
                            Name = "Cada",
                            NameDescription = "Cada",
                            Position = desp,
                            Comment = "Liquidar cada periodo de nómina dentro de un rango de un mes, 0 para liquidar en cada periodo de nómina, 1 cada primer periodo, 2 cada segundo periodo",
                            Format = this.integerFormat,
                            NotNull = false
                        };
                        this.Fields.Add(field0);
                        desp++;
                    }
                }
                // Writes each entry's header and column settings; when two entries share a column,
                // the later one in the list sets the column format last.
                foreach (ExcelFileIntegrationFieldInfo i in this.Fields)
                {
                    // Default target is row 2; only a group start is redirected to row 1.
                    IXLCell cell = sheet.Cell(2, i.Position);
                    // Columns 1 to 8 never enter the grouping logic.
                    if (i.Position >= 9 )
                    {
                        // The five sheet-name branches differ only in group width and in the name
                        // prefix of the middle columns; a sheet with any other name gets plain
                        // row-2 headers and no names.
                        if (sheet.Name == "PorCentrosDeTrabajo")
                        {
                            // Picks group starts among columns 9, 12, 15…; the Seleccionado entry
                            // on the same column is excluded so it writes its label in row 2
                            // instead. Example with 3-wide groups: the concept at 12 matches
                            // because 12 % 3 == 0, while its Cada at 14 does not.
                            if (i.Position >= 9 && (i.Position == 9 || (i.Position % 3) == 0) && i.NameDescription != "Seleccionado")
                            {
                                cell = sheet.Cell(1, i.Position);
                                cell.MergedRange();
                                // Row 1 from the start column to two columns right is merged into
                                // one header cell spanning the group.
                                sheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(2).Address.ColumnLetter + "1").Merge();
                                // Registers the merged header under the name sheet name plus
                                // Conceptos; Read finds a sheet's concepts only through this name.
                                sheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(2).Address.ColumnLetter + "1").AddToNamed(sheet.Name + "Conceptos");
                                // The row-2 labels of the group go into the name sheet name plus
                                // Campos.
                                sheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(2).Address.ColumnLetter + "2").AddToNamed(sheet.Name + "Campos");
                                // Adds column C from row 2 to five times the item count, e.g. 40
                                // items give C2:C200, to the sheet's Contratos name; this runs
                                // once per group.
                                sheet.Range("C2:C" + data.Count() * 5).AddToNamed(sheet.Name + "Contratos");
                                // Even start columns get color4 and odd ones color2, so 3-wide
                                // groups alternate: 9 color2, 12 color4, 15 color2.
                                if (i.Position % 2 == 0)
                                {
                                    sheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(2).Address.ColumnLetter + "1")
                                   .Style.Fill.BackgroundColor = color4;
                                    sheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(2).Address.ColumnLetter + "2")
                                   .Style.Fill.BackgroundColor = color4;
                                }
                                else
                                {
                                    sheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(2).Address.ColumnLetter + "1")
                                   .Style.Fill.BackgroundColor = color2;
                                    sheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(2).Address.ColumnLetter + "2")
                                   .Style.Fill.BackgroundColor = color2;
                                }
                                // One-cell names per concept code on row 2, e.g.
                                // SelecPorCentrosDeTrabajoABC for code ABC: Selec marks the
                                // Seleccionado column, Valof the next and Cadap the third. Read
                                // rebuilds these names from the code it cuts out of the header to
                                // find each column.
                                sheet.Range(cell.Address.ColumnLetter + "2:" + cell.Address.ColumnLetter + "2").AddToNamed("Selec" + sheet.Name + i.Name);
                                sheet.Range(cell.CellRight(1).Address.ColumnLetter + "2:" + cell.CellRight(1).Address.ColumnLetter + "2").AddToNamed("Valof" + sheet.Name + i.Name);
                                sheet.Range(cell.CellRight(2).Address.ColumnLetter + "2:" + cell.CellRight(2).Address.ColumnLetter + "2").AddToNamed("Cadap" + sheet.Name + i.Name);
                                cell.Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.General);
                            }
                        }
                        else if (sheet.Name == "PorContrato")
                        {
                            // Same group test, merge, colours and names as the work-centre branch;
                            // only the sheet name inside the names differs, and Read uses that
                            // name to fill a contract instead of a payroll.
                            if (i.Position >= 9 && (i.Position == 9 || (i.Position % 3) == 0) && i.NameDescription != "Seleccionado")
                            {
                                cell = sheet.Cell(1, i.Position);
                                cell.MergedRange();
                                sheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(2).Address.ColumnLetter + "1").Merge();
                                sheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(2).Address.ColumnLetter + "1").AddToNamed(sheet.Name + "Conceptos");
                                sheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(2).Address.ColumnLetter + "2").AddToNamed(sheet.Name + "Campos");
                                sheet.Range("C2:C" + data.Count() * 5).AddToNamed(sheet.Name + "Contratos");
                                if (i.Position % 2 == 0)
                                {
                                    sheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(2).Address.ColumnLetter + "1")
                                   .Style.Fill.BackgroundColor = color4;
                                    sheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(2).Address.ColumnLetter + "2")
                                   .Style.Fill.BackgroundColor = color4;
                                }
                                else
                                {
                                    sheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(2).Address.ColumnLetter + "1")
                                   .Style.Fill.BackgroundColor = color2;
                                    sheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(2).Address.ColumnLetter + "2")
                                   .Style.Fill.BackgroundColor = color2;
                                }
                                sheet.Range(cell.Address.ColumnLetter + "2:" + cell.Address.ColumnLetter + "2").AddToNamed("Selec" + sheet.Name + i.Name);
                                sheet.Range(cell.CellRight(1).Address.ColumnLetter + "2:" + cell.CellRight(1).Address.ColumnLetter + "2").AddToNamed("Valof" + sheet.Name + i.Name);
                                sheet.Range(cell.CellRight(2).Address.ColumnLetter + "2:" + cell.CellRight(2).Address.ColumnLetter + "2").AddToNamed("Cadap" + sheet.Name + i.Name);
                                cell.Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.General);
                            }
                        }
                        else if (sheet.Name == "PorPrestamos")
                        {
                            // Four-column groups: starts are 9, 13, 17…, exactly where (Position +
                            // 3) % 4 == 0, e.g. (13 + 3) % 4 == 0.
                            if (i.Position >= 9 && ((i.Position == 9) || (i.Position+3) % 4 == 0) && i.NameDescription != "Seleccionado")
                            {
                                cell = sheet.Cell(1, i.Position);
                                cell.MergedRange();
                                sheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(3).Address.ColumnLetter + "1").Merge();
                                sheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(3).Address.ColumnLetter + "1").AddToNamed(sheet.Name + "Conceptos");
                                sheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(3).Address.ColumnLetter + "2").AddToNamed(sheet.Name + "Campos");
                                sheet.Range("C2:C" + data.Count() * 5).AddToNamed(sheet.Name + "Contratos");
                                // Column 9 is forced to color4; later starts follow the even/odd
                                // rule, so 13 and 17 both get color2.
                                if (i.Position == 9 || i.Position % 2 == 0)
                                {
                                    sheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(3).Address.ColumnLetter + "1")
                                   .Style.Fill.BackgroundColor = color4;
                                    sheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(3).Address.ColumnLetter + "2")
                                   .Style.Fill.BackgroundColor = color4;
                                }
                                else
                                {
                                    sheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(3).Address.ColumnLetter + "1")
                                   .Style.Fill.BackgroundColor = color2;
                                    sheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(3).Address.ColumnLetter + "2")
                                   .Style.Fill.BackgroundColor = color2;
                                }
                                sheet.Range(cell.Address.ColumnLetter + "2:" + cell.Address.ColumnLetter + "2").AddToNamed("Selec" + sheet.Name + i.Name);
                                sheet.Range(cell.CellRight(1).Address.ColumnLetter + "2:" + cell.CellRight(1).Address.ColumnLetter + "2").AddToNamed("Valof" + sheet.Name + i.Name);
                                // Valop marks the third column and Cadap moves to the fourth; Read
                                // stores the Valop column as valorcredito.
                                sheet.Range(cell.CellRight(2).Address.ColumnLetter + "2:" + cell.CellRight(2).Address.ColumnLetter + "2").AddToNamed("Valop" + sheet.Name + i.Name);
                                sheet.Range(cell.CellRight(3).Address.ColumnLetter + "2:" + cell.CellRight(3).Address.ColumnLetter + "2").AddToNamed("Cadap" + sheet.Name + i.Name);
                                cell.Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.General);
                            }
                        }
                        else if (sheet.Name == "NotasPorContrato")
                        {
                            // Three-column note groups; the middle column is named Notac, which
                            // Read copies into nota as typed.
                            if (i.Position >= 9 && (i.Position == 9 || (i.Position % 3) == 0) && i.NameDescription != "Seleccionado")
                            {
                                cell = sheet.Cell(1, i.Position);
                                cell.MergedRange();
                                sheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(2).Address.ColumnLetter + "1").Merge();
                                sheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(2).Address.ColumnLetter + "1").AddToNamed(sheet.Name + "Conceptos");
                                sheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(2).Address.ColumnLetter + "2").AddToNamed(sheet.Name + "Campos");
                                sheet.Range("C2:C" + data.Count() * 5).AddToNamed(sheet.Name + "Contratos");
                                if (i.Position % 2 == 0)
                                {
                                    sheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(2).Address.ColumnLetter + "1")
                                   .Style.Fill.BackgroundColor = color4;
                                    sheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(2).Address.ColumnLetter + "2")
                                   .Style.Fill.BackgroundColor = color4;
                                }
                                else
                                {
                                    sheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(2).Address.ColumnLetter + "1")
                                   .Style.Fill.BackgroundColor = color2;
                                    sheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(2).Address.ColumnLetter + "2")
                                   .Style.Fill.BackgroundColor = color2;
                                }
                                sheet.Range(cell.Address.ColumnLetter + "2:" + cell.Address.ColumnLetter + "2").AddToNamed("Selec" + sheet.Name + i.Name);
                                sheet.Range(cell.CellRight(1).Address.ColumnLetter + "2:" + cell.CellRight(1).Address.ColumnLetter + "2").AddToNamed("Notac" + sheet.Name + i.Name);
                                sheet.Range(cell.CellRight(2).Address.ColumnLetter + "2:" + cell.CellRight(2).Address.ColumnLetter + "2").AddToNamed("Cadap" + sheet.Name + i.Name);
                                cell.Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.General);
                            }
                        }
                        else if (sheet.Name == "NotasPorCentro")
                        {
                            // Same as the contract-note branch but the middle column is named
                            // Notat, whose text Read cuts or pads to exactly 120 characters.
                            if (i.Position >= 9 && ( (i.Position == 9 || (i.Position % 3) == 0) && i.NameDescription != "Seleccionado"))
                            {
                                cell = sheet.Cell(1, i.Position);
                                cell.MergedRange();
                                sheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(2).Address.ColumnLetter + "1").Merge();
                                sheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(2).Address.ColumnLetter + "1").AddToNamed(sheet.Name + "Conceptos");
                                sheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(2).Address.ColumnLetter + "2").AddToNamed(sheet.Name + "Campos");
                                sheet.Range("C2:C" + data.Count() * 5).AddToNamed(sheet.Name + "Contratos");
                                if (i.Position % 2 == 0)
                                {
                                    sheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(2).Address.ColumnLetter + "1")
                                   .Style.Fill.BackgroundColor = color4;
                                    sheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(2).Address.ColumnLetter + "2")
                                   .Style.Fill.BackgroundColor = color4;
                                }
                                else
                                {
                                    sheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(2).Address.ColumnLetter + "1")
                                   .Style.Fill.BackgroundColor = color2;
                                    sheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(2).Address.ColumnLetter + "2")
                                   .Style.Fill.BackgroundColor = color2;
                                }
                                sheet.Range(cell.Address.ColumnLetter + "2:" + cell.Address.ColumnLetter + "2").AddToNamed("Selec" + sheet.Name + i.Name);
                                sheet.Range(cell.CellRight(1).Address.ColumnLetter + "2:" + cell.CellRight(1).Address.ColumnLetter + "2").AddToNamed("Notat" + sheet.Name + i.Name);
                                sheet.Range(cell.CellRight(2).Address.ColumnLetter + "2:" + cell.CellRight(2).Address.ColumnLetter + "2").AddToNamed("Cadap" + sheet.Name + i.Name);
                                cell.Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.General);
                            }
                        }
                    }
                    // For a group start this writes the code-and-comment header into the merged
                    // row-1 cell; otherwise the label goes to row 2.
                    cell.Value = i.NameDescription;

                    if (!string.IsNullOrEmpty(i.Comment))
                    {
                        // The text becomes an Excel cell note on the header cell, so a group
                        // start's note sits on row 1.
                        cell.GetComment().AddText(i.Comment);
                    }
                    // The number format applies to the whole column, header rows included.
                    var _colRange = sheet.Column(i.Position);
                    _colRange.Style.NumberFormat.Format = i.Format;
                    // Only T's properties carry PropInfo, so concept columns get no data
                    // validation.
                    if (i.PropInfo != null)
                    {
                        if (i.PropInfo.PropertyType == typeof(string))
                        {
                            // String and bool columns accept any value.
                            _colRange.SetDataValidation().AllowedValues = XLAllowedValues.AnyValue;
                        }
                        else if (i.PropInfo.PropertyType == typeof(decimal) | i.PropInfo.PropertyType == typeof(decimal?))
                        {
                            _colRange.SetDataValidation().AllowedValues = XLAllowedValues.Decimal;
                            if (NumberFormatPlainExcel != null && NumberFormatPlainExcel != "")
                            {
                                _colRange.Style.NumberFormat.SetFormat(NumberFormatPlainExcel);
                            }
                        }
                        else if (i.PropInfo.PropertyType == typeof(int))
                        {
                            _colRange.SetDataValidation().AllowedValues = XLAllowedValues.WholeNumber;
                            if (NumberFormatPlainExcel != null && NumberFormatPlainExcel != "")
                            {
                                _colRange.Style.NumberFormat.SetFormat(NumberFormatPlainExcel);
                            }
                        }
                        else if (i.PropInfo.PropertyType == typeof(bool) || i.PropInfo.PropertyType == typeof(bool?)) //es un select falso o verdadero
                        {
                            _colRange.SetDataValidation().AllowedValues = XLAllowedValues.AnyValue;
                        }
                        else if (i.PropInfo.PropertyType == typeof(DateTime))
                        {
                            _colRange.SetDataValidation().AllowedValues = XLAllowedValues.Date;
                        }
                        else if (i.PropInfo.PropertyType == typeof(DateTime?))
                        {
                            _colRange.SetDataValidation().AllowedValues = XLAllowedValues.Date;
                            // Nullable dates also accept empty cells.
                            _colRange.SetDataValidation().IgnoreBlanks = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new System.ApplicationException("Error estableciendo formato para las celdas en excel", e);
            }
            // ESCRIBIENDO LOS DATOS EN LAS CELDAS
            totalRows = 2;
            // Styling runs after the headers so that LastCellUsed below sees the header columns
            // but no data yet; the autofilter spans row 2 up to the last header column.
            sheet.Row(2).Style.Font.Bold = true;
            sheet.Range("A2:H2").Style.Fill.BackgroundColor = color1;
            sheet.Row(1).Style.Font.FontColor = color5;
            sheet.Row(2).Style.Font.FontColor = color5;
            // Shading covers columns A to H for rows 3 to 1500, a fixed block whatever the data
            // size.
            sheet.Range("A3:H1500").Style.Fill.BackgroundColor = color3;
            sheet.Range("A2:" + sheet.LastCellUsed().Address.ColumnLetter + "2").SetAutoFilter();
            // Keeps the top two rows and the first five columns in view while scrolling.
            sheet.SheetView.Freeze(2, 5);
            try
            {
                // Usar la serialización de data para Excel
                foreach (T item in data)
                {
                    // Only on the first item, while totalRows is still 2, is row 2 given a locked
                    // style; locking only takes effect in Excel when the sheet is protected.
                    if (totalRows <= 2)
                    {
                        sheet.Row(2).Style.Protection.SetLocked();
                    }
                    // The counter starts at 2, so the first item lands on row 3 and the second on
                    // row 4.
                    totalRows++;
                    foreach (ExcelFileIntegrationFieldInfo field in Fields)
                    {
                        // Cada columna es esperado como parte del modelo.
                        // invalidando el modelo en caso contrario
                        if (field.PropInfo != null)
                        {
                            // Position doubles as the column number.
                            var cell = sheet.Cell(totalRows, field.Position);
                            object _value = field.PropInfo.GetValue(item);
                            // Null values leave the cell blank; concept columns have no PropInfo,
                            // are never written and stay blank for the user to fill.
                            if (_value != null)
                            {
                                // FromObject maps the CLR value to the matching Excel value type,
                                // so numbers and dates stay typed.
                                cell.SetValue(XLCellValue.FromObject(_value));
                            }
                        }
                    }
                }
            }
            catch(Exception e)
            {
                throw new System.ApplicationException("Error escribiendo los datos en excel", e);
            }
            //Ajustando columnas a su contenido tamaño
            sheet.Columns().AdjustToContents();

            try
            {
                // Writes the whole workbook into the constructor's stream; failures are wrapped
                // with a message about the file possibly being open.
                workbook.SaveAs(this.ExcelFileIOStream);
            }
            catch (Exception e)
            {
                throw new System.ApplicationException("Error guardando archivo de excel, puede que el archivo este abierto", e );
            }
        }

        /// <summary>
        /// Permite validar los datos de una celda 
        /// </summary>
        /// <param name="cell"></param>
        /// <returns></returns>
        public virtual bool CellImportValidation(IXLCell cell)
        {
            bool valid = true;
            string cellAddress = cell.Address.ToString(XLReferenceStyle.Default);
            // Match is by column number; SingleOrDefault throws InvalidOperationException if more
            // than one entry in Fields has that Position.
            ExcelFileIntegrationFieldInfo field = Fields.SingleOrDefault(
                    t => t.Position == cell.Address.ColumnNumber);
            // Existe?
            if (field == null)
            {
                // A column outside the layout records an error and returns false rather than
                // throwing.
                valid = false;
                string errorMessage = $@"No coincide el número de posición de columna {cellAddress} para el campo {field?.NameDescription}. Celda {cellAddress}";
                ErrorValidations.Add(new ERP.Core.Exceptions.ValidationException(errorMessage));
            }
            else
            {
                // Validar campo representativo
                if (field.NotNull && string.IsNullOrEmpty(cell.GetString()))
                {
                    // Only NotNull fields are checked for emptiness; the error names the field
                    // label and the cell address, e.g. B7.
                    ErrorValidations.Add(new ERP.Core.Exceptions.ValidationException("El campo '" + field.NameDescription + "' no puede estar vacío. Celda " + cellAddress));
                    valid = false;
                }
            }
            return valid;
        }

        /// <summary>
        /// Autocorrección de cada celda cargada en la tabla de importación. 
        /// Este método permite corregir o limpiar valores cargados desde el excel 
        /// antes de la importación. Sirve para poder evitar errores de tipo validación 
        /// de entrada de los datos. Por ejemplo, si se espera un número decimal y en el 
        /// excel se envía un número entero "5" se necesiaría modificar un valor de dato como 5.00.
        /// </summary>
        /// <param name="field">Nombre del campo</param>
        /// <param name="value">Valor capturado en la celda del Excel.</param>
        /// <returns>El nuevo valor de ser necesario autocorregir el dato a importar.</returns>
        public virtual object AutocorrectDataImportCell(ExcelFileIntegrationFieldInfo field, object value)
        {
            ValidarFormatos Validar = new ValidarFormatos();
            // Delegates to ValidarFormatos with the short CLR type name of the property, e.g.
            // Decimal for decimal but Nullable`1 for decimal?, and returns whatever it yields;
            // field.PropInfo must be set, so only entries built by the constructor can be passed.
            value = Validar.ValidarFormato(value, field.PropInfo.PropertyType.Name, null, true);
            return value;
        }

      

        /// <summary>
        /// Lee los datos de excel y los agrega a la lista DataImport
        /// </summary>
        /// <returns></returns>
        public async Task<bool> Read()
        {
            string _lastField;
            // Loads the workbook from the constructor's stream; every sheet is visited, and any
            // failure in a sheet stops the whole read with an ApplicationException.
            XLWorkbook _wb = new XLWorkbook(this.ExcelFileIOStream);

            // Obteniendo datos de la primera fila
            foreach (IXLWorksheet _sheet in _wb.Worksheets)
            {
                _lastField = null;
                try
                {

                    IXLRangeRow _row1 = null;
                    // A sheet without the names Write registers, such as one the user added, holds
                    // no concept groups and is skipped.
                    if (_wb.NamedRange(_sheet.Name + "Conceptos") == null)
                    {
                        continue;
                    }
                    // Used cells of the named header ranges, one per concept header that holds
                    // text.
                    IXLCells conceptocell1 = _wb.NamedRange(_sheet.Name + "Conceptos").Ranges.CellsUsed();
                    IXLCells fieldcell1 = _wb.NamedRange(_sheet.Name + "Campos").Ranges.CellsUsed();
                    int count = 0;
                    // Rows of the used range: the first is kept as the concept header row, the
                    // second holds field labels, and both are skipped, so data starts with the
                    // third.
                    foreach (IXLRangeRow row in _sheet.RangeUsed().Rows())
                    {
                        count++;
                        if (count == 1 )
                        {
                            _row1 = row;
                        }
                        if (count > 2)
                        {
                            string _concepto = null;
                            // Each data row yields one candidate record per concept header.
                            foreach (IXLCell concepto in conceptocell1)
                            {
                                conceptofijo fixedConcept = new conceptofijo();
                                // Position of the last dash in the header text, e.g. ABC-Bono
                                // gives 3; a header without a dash gives -1 and that concept is
                                // skipped for the row.
                                int _pos = conceptocell1.Where(t => t.Address.ColumnLetter == concepto.Address.ColumnLetter)
                                 .Select(t => t.Value.ToObject()).FirstOrDefault().ToString().LastIndexOf("-");
                                if (_pos >= 0)
                                {
                                    // The code is the text before that dash, read through the
                                    // first row, e.g. ABC; it must equal the code Write used when
                                    // building the cell names.
                                    _concepto = _row1.Cell(concepto.Address.ColumnLetter).Value.ToObject().ToString().Substring(0, _pos);
                                    fixedConcept.conceptonominaID = _concepto;
                                    // The null checks below skip any of these names the sheet's
                                    // layout did not create, e.g. PorContrato has no Valop, Notac
                                    // or Notat, so one loop serves all five layouts.
                                    IXLCell condition = _sheet.NamedCell("Selec" + _sheet.Name + _concepto);
                                    IXLCell @fixed = _sheet.NamedCell("Valof" + _sheet.Name + _concepto);
                                    IXLCell @loan = _sheet.NamedCell("Valop" + _sheet.Name + _concepto);
                                    IXLCell @eachperiod = _sheet.NamedCell("Cadap" + _sheet.Name + _concepto);
                                    IXLCell note = _sheet.NamedCell("Notac" + _sheet.Name + _concepto);
                                    IXLCell bytypenote = _sheet.NamedCell("Notat" + _sheet.Name + _concepto);
                                    string value1;
                                    // Selection decides who the record is for: only a non-empty
                                    // Seleccionado cell readable as text fills the target and
                                    // tipo; its content is not inspected further.
                                    if (condition != null)
                                    {
                                        if (!row.Cell(condition.Address.ColumnNumber).IsEmpty() &&
                                            row.Cell(condition.Address.ColumnNumber).TryGetValue(out value1))
                                        {
                                            // Work-centre and centre-note sheets target a payroll
                                            // from column 5; the other sheets target a contract
                                            // from column 2.
                                            if (_sheet.Name == "PorCentrosDeTrabajo" || _sheet.Name == "NotasPorCentro")
                                            {
                                                if (row.Cell(5).Value.ToObject() != null)
                                                {
                                                    // An empty column 5 gives a null nominaID, so
                                                    // without a note the record is dropped below.
                                                    if (String.IsNullOrEmpty(Convert.ToString(row.Cell(5).Value.ToObject())))
                                                    {
                                                        fixedConcept.nominaID = null;
                                                    }else
                                                    {
                                                        fixedConcept.nominaID = Convert.ToString(row.Cell(5).Value.ToObject());
                                                    }
                                                    fixedConcept.tipo = Constants.TipoConceptoFijo.Nomina.Codigo;
                                                }
                                            }
                                            else
                                            {
                                                if (row.Cell(2).Value.ToObject() != null)
                                                {
                                                    // Convert.ToInt32 throws on non-numeric text, which
                                                    // aborts the whole read.
                                                    fixedConcept.contratoID = Convert.ToInt32(row.Cell(2).Value.ToObject());
                                                    fixedConcept.tipo = Constants.TipoConceptoFijo.Contrato.Codigo;
                                                }
                                            }
                                        }
                                    }
                                    // A non-empty fixed value that is not a decimal aborts the
                                    // read with a message naming sheet, concept, row and column;
                                    // an empty cell leaves valorfijo unset.
                                    if (@fixed != null)
                                    {
                                        if (!row.Cell(@fixed.Address.ColumnNumber).IsEmpty())
                                        {
                                            decimal valor;
                                            if (row.Cell(@fixed.Address.ColumnNumber).TryGetValue(out valor))
                                            {
                                                fixedConcept.valorfijo = valor;
                                            }
                                            else
                                            {
                                                throw new System.ApplicationException($@"Error en la celda: Valor fijo. Revise posibles espacios en blanco, o caracteres no numéricos. Hoja: {_sheet.Name}, " +
                                                $"concepto:{_concepto}, Fila:{row.RowNumber()}, Columna:{@fixed.Address.ColumnNumber}");
                                            }
                                        }
                                    }
                                    // Same rule for the loan column, stored as valorcredito.
                                    if (@loan != null)
                                    {
                                        if (!row.Cell(@loan.Address.ColumnNumber).IsEmpty())
                                        {
                                            decimal valor;
                                            if (row.Cell(@loan.Address.ColumnNumber).TryGetValue(out valor))
                                            {
                                                fixedConcept.valorcredito = valor;
                                            }
                                            else
                                            {
                                                throw new System.ApplicationException($@"Error en la celda: Valor crédito. Revise posibles espacios en blanco, o caracteres no numéricos. Hoja: {_sheet.Name}, " +
                                                $"concepto:{_concepto}, Fila:{row.RowNumber()}, Columna:{@loan.Address.ColumnNumber}");
                                            }
                                        }
                                    }
                                    // Same rule for Cada as an integer; any integer is accepted,
                                    // not only 0, 1 or 2.
                                    if (@eachperiod != null)
                                    {
                                        if (!row.Cell(@eachperiod.Address.ColumnNumber).IsEmpty())
                                        {
                                            int valor;
                                            if (row.Cell(@eachperiod.Address.ColumnNumber).TryGetValue(out valor))
                                            {
                                                fixedConcept.cada = valor;
                                            }
                                            else
                                            {
                                                throw new System.ApplicationException($@"Error en la celda: Cada. Revise posibles espacios en blanco, o caracteres no numéricos, aquí solo puede ir un 0,1 o 2. Hoja: {_sheet.Name}, " +
                                                $"concepto:{_concepto}, Fila:{row.RowNumber()}, Columna:{@eachperiod.Address.ColumnNumber}");
                                            }
                                        }
                                    }

                                    if (note != null)
                                    {
                                        if (!row.Cell(note.Address.ColumnNumber).IsEmpty())
                                        {
                                            // Contract notes are stored as typed, with no length
                                            // limit here.
                                            string valor = row.Cell(note.Address.ColumnNumber).GetString();
                                            fixedConcept.nota = valor;
                                        }
                                    }

                                    if (bytypenote != null)
                                    {
                                        if (!row.Cell(bytypenote.Address.ColumnNumber).IsEmpty())
                                        {
                                            string valor = row.Cell(bytypenote.Address.ColumnNumber).GetString();
                                            // Centre notes are fixed at 120 characters: Hola
                                            // becomes Hola plus 116 spaces, and a 130-character
                                            // text keeps its first 120.
                                            valor = valor.Substring(0, valor.Length< 120 ? valor.Length : 120).PadRight(120);//ajustando a 120 caracteres
                                            fixedConcept.nota = valor;
                                        }
                                    }

                                    // The company id always comes from column 8 of the row; a
                                    // non-numeric value throws and aborts the read.
                                    fixedConcept.empresaID = Convert.ToInt32(row.Cell(8).Value.ToObject());//Siempre la posicion 8
                                    // Every kept record is marked to be settled.
                                    fixedConcept.liquidar = true;
                                    // Records with no contract, no payroll and no note are
                                    // dropped, so an unselected concept on a row without a note
                                    // adds nothing.
                                    if (fixedConcept.contratoID != null || fixedConcept.nominaID != null || !string.IsNullOrEmpty(fixedConcept.nota))//Solo se insertan los registros que tienen contrato, nómina o nota
                                    {
                                        this.DataImport.Add(fixedConcept);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any error in a sheet is wrapped once more with this message and the original
                    // kept as inner exception, so the cell-level messages above end up inside it.
                    string mensajeError = "Error al importar a Excel";
                    if(!string.IsNullOrEmpty(_lastField))
                    {
                        mensajeError += string.Format(" . El error se presentó en la celda {0}", _lastField);
                    }
                    throw new ApplicationException(mensajeError, e);
                }
            }
            // Nothing is awaited before this point, so the method returns true or throws.
            await Task.Delay(0);
            return true;
        }

        /// <summary>
        /// Plain settable properties with no logic; as a type nested in a generic class it is
        /// IOExcelPayRollFixedConcept&lt;T&gt;.ArchivoNovedades, a distinct type for each T.
        /// </summary>
        public class ArchivoNovedades
        {
            public string NovedadVacaciones { get; set; }
            public int NovedadVacaciones_Dias{ get; set; }
            public DateTime NovedadVacaciones_FechaInicio{ get; set; }
            public DateTime NovedadVacaciones_FechaFin{ get; set; }
            public string Novedad1 { get; set; }
            public decimal Novedad1_Valor { get; set; }
        }
    }
}
