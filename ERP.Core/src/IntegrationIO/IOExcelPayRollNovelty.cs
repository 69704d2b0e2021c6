/*
 * Builds and reads payroll-novelty Excel workbooks with ClosedXML. The constructor reflects the
 * public properties of T, except Id, into a column list. Write lays those columns out from column
 * 1, adds per-concept column groups from column 9 whose width and meaning depend on the sheet
 * name, registers named ranges for every group, writes one row per record from row 3, and saves
 * the workbook into the constructor's stream. Read and ReadOld load a workbook from that same
 * stream and find each sheet's groups through those names, turning every data row into conceptonov
 * entries appended to DataImport. ContratosVigentesDTO must be filled before reading, because each
 * contract's shift hours turn day counts into hours. Read records problems in ErrorValidationsStr
 * and keeps going, while ReadOld throws on the first failure.
 */
using System;
using System.IO;
using ClosedXML.Excel;
using System.Collections.Generic;
using Fennetix.Common.DataIO.Excel;
using Attributes = Fennetix.Common.DataIO.Excel.Attributes;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Threading.Tasks;
using ERP.Entities;
using ERP.Entities.DTO.Payroll;
using System.Data.Common;
using System.Collections.Concurrent;
using Microsoft.EntityFrameworkCore;

namespace ERP.Core.IntegrationIO
{
    /// <summary>
    /// Operaciones de Entrada / Salida  con formatos Excel
    /// </summary>
    public class IOExcelPayRollNovelty<T> where T : class, new()
    {
        /// <summary>
        /// One stream serves both directions. Write saves the workbook into it, and Read and
        /// ReadOld construct a workbook from it, so its content is the caller's responsibility
        /// before each call.
        /// </summary>
        private Stream ExcelFileIOStream;
        /// <summary>
        /// Workbook kept between Write calls. When no pBook and no pSheet are passed, a later call
        /// adds its sheet to the workbook from the earlier call, so several sheets can be saved
        /// together in one file.
        /// </summary>
        private IXLWorkbook xBook;
        /// <summary>
        /// Name of the sheet Write adds when no pSheet is given; the constructor replaces it only
        /// with a non-empty sheetName.
        /// </summary>
        private string DefaultSheetName { get; set; } = "datos";

        /// <summary>
        /// Column map shared by Write, CellImportValidation and AutocorrectDataImportCell. The
        /// constructor fills it with one entry per reflected property, each with PropInfo set.
        /// Write appends per-concept entries whose PropInfo is null, and removes those again at the
        /// start of its next call.
        /// </summary>
        private List<ExcelFileIntegrationFieldInfo> Fields { get; set; }
        /// <summary>
        /// Messages from CellImportValidation and Read accumulate here. No method in this class
        /// clears the list, so messages from earlier calls remain and still make Read report the
        /// import as invalid.
        /// </summary>
        public List<string> ErrorValidationsStr { get; set; }
        /// <summary>
        /// Contratos vigentes
        /// </summary>
        public List<ContratoDTO> ContratosVigentesDTO { get; set; }
        /// <summary>
        /// Output of Read and ReadOld: one conceptonov per data row and concept that carries hours,
        /// an amount or a note. Entries from every sheet and every call are appended to the same
        /// list.
        /// </summary>
        public List<conceptonov> DataImport { get; set; }
        /// <summary>
        /// Conceptos de Nómina, (teóricos de anualización, horarios, etc. no los fijos)
        /// </summary>
        public List<ConceptoNominaExcel> Conceptos { get; set; }
        /// <summary>
        /// Optional format code. When non-empty, it replaces the format of decimal and int property
        /// columns in Write; concept columns have no PropInfo and keep numericFormat.
        /// </summary>
        public string NumberFormatPlainExcel { get; set; }
        //FORMATOS nativos para poder generar datavalidations en la hoja de excel
        public string moneyFormat = "_($* #,##0.00_);_($* (#,##0.00);_($* \"-\"??_);_(@_)";
        /// <summary>
        /// Format codes the constructor assigns by property type: string, decimal, int, bool and
        /// DateTime, including nullable decimal, bool and DateTime. An int? property or any other
        /// type matches none of the checks, so its Format is not set.
        /// </summary>
        public string textFormat = "@";
        public string numericFormat = "#,##0.00";
        public string integerFormat = "0";
        public string generalFormat = "General";
        public string dateFormat = "yyyy/MMM/dd";

        /// <summary>
        /// Throws ArgumentNullException for a null stream. It then gives every public property of T
        /// except one named Id its own column, numbered from 1 in the order GetProperties returns
        /// them. Example: for properties Id, Periodo and Contrato, Periodo gets column 1 and
        /// Contrato gets column 2. Write always starts concept groups at column 9, so the property
        /// columns stay clear of them only when T has at most eight properties besides Id.
        /// </summary>
        public IOExcelPayRollNovelty(Stream excelFileStream, string sheetName = null)
        {
            if (excelFileStream == null) { throw new ArgumentNullException("excelFileStream"); }
            ExcelFileIOStream = excelFileStream;

            if (!string.IsNullOrEmpty(sheetName)) { DefaultSheetName = sheetName; }
            Fields = new List<ExcelFileIntegrationFieldInfo>();
            ErrorValidationsStr = new List<string>();
            DataImport = new List<conceptonov>();

            try
            {
                //Obtenemos los campos y sus posiciones
                var _Propinfo = typeof(T).GetProperties().Where(t => t.Name != "Id");
                int pcolumn = 1;

                foreach (var pinfo in _Propinfo)
                {
                    var field = new ExcelFileIntegrationFieldInfo();
                    field.Name = pinfo.Name;
                    field.PropInfo = pinfo;

                    // A property with any custom attribute takes its header text from
                    // DescriptionAttribute alone. If such a property has no Description,
                    // NameDescription is not assigned here. A property with no attributes uses its
                    // own name as the header.
                    if (pinfo.CustomAttributes.Any())
                    {
                        var nameAtt = pinfo.GetCustomAttributes(typeof(DescriptionAttribute), true);
                        if (nameAtt.Any()) { field.NameDescription = ((DescriptionAttribute)nameAtt[0]).Description; }

                        var att = pinfo.GetCustomAttributes(typeof(Attributes.ExcelFileIntegrationCommentAttribute), true);
                        if (att.Any()) { field.Comment = ((Attributes.ExcelFileIntegrationCommentAttribute)att[0]).Description; }

                        // NotNull makes CellImportValidation reject an empty cell in this column.
                        if (pinfo.GetCustomAttributes(typeof(Attributes.ExcelFileIntegrationNotNullAttribute), true).Any()) { field.NotNull = true; }
                    }
                    else
                    {
                        field.NameDescription = pinfo.Name;
                    }

                    // pcolumn advances once per property, so property columns are consecutive with
                    // no gaps.
                    field.Position = pcolumn;
                    //Establecemos el formato para construir la hoja

                    if (field.PropInfo.PropertyType == typeof(string))
                        field.Format = textFormat;

                    if (field.PropInfo.PropertyType == typeof(decimal) || field.PropInfo.PropertyType == typeof(decimal?))
                        field.Format = numericFormat;

                    // Only non-nullable int reaches integerFormat; an int? property is caught by
                    // none of these tests.
                    if (field.PropInfo.PropertyType == typeof(int))
                        field.Format = integerFormat;

                    if (field.PropInfo.PropertyType == typeof(bool) || field.PropInfo.PropertyType == typeof(bool?))
                        field.Format = generalFormat;

                    if (field.PropInfo.PropertyType == typeof(DateTime) || field.PropInfo.PropertyType == typeof(DateTime?))
                        field.Format = dateFormat;

                    Fields.Add(field);

                    pcolumn++;
                }
            }
            catch (Exception cex)
            {
                // The reflection failure is kept as InnerException beneath the Spanish message.
                throw new ApplicationException("Error obteniendo esquema para integración con excel", cex);
            }
        }

        /// <summary>
        /// Writes the header rows, the per-concept column groups, the styles and one row per
        /// record, then saves the whole workbook. data supplies the property values. dataHorizontal
        /// lists the concepts to lay out as column groups, and null means none. WithDates adds
        /// start and end date columns to each group, and withFiscalDays adds a days-to-deduct
        /// column. The switch below expects a fixed group width per sheet name, so the flags decide
        /// whether the groups line up with its position tests. Any failure is rethrown as an
        /// ApplicationException.
        /// </summary>
        public void Write(List<T> data, List<ConceptoNominaExcel> dataHorizontal, XLWorkbook pBook = null, IXLWorksheet pSheet = null, bool WithDates = true , bool withFiscalDays = false)
        {
            IXLWorksheet CurrentWorksheet;
            XLColor Color1;
            XLColor Color2;
            XLColor Color3;
            XLColor Color4;
            XLColor Color5;

            // A caller-supplied sheet is written as given, and pBook becomes the workbook that is
            // saved. Without a sheet, a new one named DefaultSheetName is added to pBook, else to
            // the workbook kept from an earlier call, else to a fresh workbook.
            if (pSheet != null)
            {
                xBook = pBook;
                CurrentWorksheet = pSheet;
            }
            else
            {
                xBook = pBook ?? xBook ?? new XLWorkbook();
                CurrentWorksheet = xBook.Worksheets.Add(DefaultSheetName);
            }
            // Color1 fills the fixed header cells A2:H2. Color2 and Color4 are chosen for concept
            // groups by the parity of each group's first column. Color3 shades the data area, and
            // Color5 is the header font colour.
            Color1 = XLColor.BlueBell;
            Color2 = XLColor.FromArgb(83,141,213);
            Color3 = XLColor.LightGray;
            Color4 = XLColor.BlueGreen;
            Color5 = XLColor.White;

            //Escribimos la data
            int currentrow = 2; // Fila --> 1 nombre de tabla,  2 nombre de las columnas, 3 --> número de registros


            //Escribimos los encabezados y establecemos los tipo de dato que tendrán las columnas
            try
            {
                IXLCell cell = null;
                IXLColumn col = null;

                // Aqui vamos a crear encabezados automaticos, para incluir el concepto
                Fields.RemoveAll(t => t.PropInfo == null);
                
                // Concept fields are the ones without PropInfo, which is how the RemoveAll just
                // above drops the fields of a previous Write. Without that step, a second sheet
                // written by the same instance would repeat the first sheet's groups after its
                // own.
                if (dataHorizontal != null)
                {
                    // Concept groups start at column 9, directly right of the fixed columns A to H
                    // that receive the header fill further down.
                    var startposit = 9;



                    // These arrays choose the label of each concept's second field. Overtime
                    // sheets get Horas; vacation-taken and incapacity sheets get Dias;
                    // NovedadesNotas gets Nota; any other sheet, NovedadesVacacionesCompensadas
                    // included, gets Valor.
                    string[] NovedadesExtrasRecargos = { "NovedadesExtrasRecargos" };
                    string[] NovedadesVacaciones = { "NovedadesVacacionesDisfrutadas", "NovedadesIncapacidades" };
                    // Concepts are laid out in Orden order in adjacent columns. Example on
                    // NovedadesExtrasRecargos with WithDates true and no fiscal days: the first
                    // concept takes column 9 for hours and columns 10 and 11 for dates, and the
                    // second concept takes 12, 13 and 14.
                    foreach (var concepto in dataHorizontal.OrderBy(t=>t.Orden))
                    {
                        // Primero le ponemos el valor,
                        var field = new ExcelFileIntegrationFieldInfo()
                        {
                            Name = concepto.Codigo,
                            NameDescription = concepto.Codigo + "-" + concepto.Comentario,
                            Position = startposit,
                            Comment = concepto.Comentario,
                            Format = numericFormat,
                            NotNull = false
                        };

                        // The title field and the value field below share one position. The switch
                        // later sends the title, Codigo-Comentario, to row 1 of that column, while
                        // the value field writes its Horas, Dias, Nota or Valor label into row 2.
                        Fields.Add(field);



                        // Ahora dias u horas, dependiendo.
                        var field2 = new ExcelFileIntegrationFieldInfo()
                        {
                            Name = concepto.Codigo,
                            NameDescription = NovedadesExtrasRecargos.Contains(CurrentWorksheet.Name) ? "Horas" : (NovedadesVacaciones.Contains(CurrentWorksheet.Name) ? "Dias" : (CurrentWorksheet.Name == "NovedadesNotas" ? "Nota" : "Valor" ) ),
                            Position = startposit,
                            Comment = concepto.Comentario,
                            Format = (CurrentWorksheet.Name == "NovedadesNotas" ? textFormat : numericFormat),
                            NotNull = false
                        }; ;

                        // startposit advances only after field2, because both fields describe the
                        // same column. field2's Format is the one the column keeps, since it is
                        // applied after the title's format.
                        Fields.Add(field2);
                        startposit++;

                        // Ahora por supuesto las fechas, depende de si también se quieren importar,

                        if (WithDates)
                        {
                            // Every concept's date columns carry the same names, FechaInicio and
                            // FechaFinal. Read tells them apart only through the Fechi and Fechf
                            // named ranges that the switch ties to each concept code.
                            var field3 = new ExcelFileIntegrationFieldInfo()
                            {
                                Name = "FechaInicio",
                                NameDescription = "Fecha inicio",
                                Position = startposit,
                                Comment = "Fecha inicial de la novedad",
                                Format = dateFormat,
                                NotNull = false
                            };

                            Fields.Add(field3);
                            startposit++;

                            var field4 = new ExcelFileIntegrationFieldInfo()
                            {
                                Name = "FechaFinal",
                                NameDescription = "Fecha final",
                                Position = startposit,
                                Comment = "Fecha final de la novedad",
                                Format = dateFormat,
                                NotNull = false
                            };

                            Fields.Add(field4);
                            startposit++;

                        }

                        
                        if( withFiscalDays)
                        {
                            // The days-to-deduct column comes after the dates. On
                            // NovedadesVacacionesDisfrutadas it is the fourth column of the group
                            // and becomes the Diasf range. On NovedadesVacacionesCompensadas,
                            // without dates, it sits directly after the value column and is
                            // likewise registered as Diasf.
                            var field5 = new ExcelFileIntegrationFieldInfo()
                            {
                                Name = "DiasParaDescontar",
                                NameDescription = "Dias para descontar",
                                Position = startposit,
                                Comment = @"Cuando las vacaciones son *Compensadas o pagas en dinero* el sistema descuenta todos los días  que se paguen, no se diferencia entre días hábiles y no hábiles *Si las vacaciones son disfrutadas:* agruegue los días hábiles para descontar de las vacaciones acumuladas, no ingrese festivos ni dominicales. Si el contrato No incluye sábados tampoco las incluya para descontar. Ejemplo: Un empleado sale 5 días a vacaciones, pero 2 corresponden a domingo y lunes festivo, sólo debe poner en dias para descontar: 3. Si el contrato No incluye los días sábados como laborales, debe descontar solo 2 días pues 3 dias corresponden al sábado no laboral, domingo y el lunes festivos",
                                Format = numericFormat,
                                NotNull = false
                            };

                            Fields.Add(field5);
                            startposit++;
                        }
                    }
                }

                cell = null;
                col = null;

                // Fields now holds the property fields first, then the concept fields in layout
                // order, and each one writes its own header.
                foreach (var field in Fields)
                {
                    // cell starts at row 2 of the field's column. It moves to row 1 only when the
                    // switch below recognises the field as the title of a concept group.
                    cell = CurrentWorksheet.Cell(currentrow, field.Position);
                    if (field.Position == 3)
                    {
                        cell = CurrentWorksheet.Cell(currentrow, field.Position);
                    }
                    // Columns from 9 onward belong to concept groups. Each case finds a group's
                    // first column by position arithmetic while excluding the label field by name.
                    // It then merges the row-1 title across the group width and colours rows 1 and
                    // 2. Finally it registers the names Read resolves: <sheet>Conceptos for
                    // titles, <sheet>Campos for labels, <sheet>Contratos for column C, and one per
                    // column built from a prefix, the sheet name and the concept code.
                    if (field.Position >= 9)
                    {
                        switch (CurrentWorksheet.Name)
                        {
                            case "NovedadesExtrasRecargos":
                                // Overtime groups are three columns wide, so titles sit at 9, 12,
                                // 15 and so on. Column 9 and every multiple of 3 qualify, while
                                // the date columns 10, 11, 13 and 14 fail the test. The Horas and
                                // Valor labels share the title's column and are excluded by name.
                                if (field.Position >= 9 && ((field.Position == 9 || (field.Position % 3) == 0) && (field.NameDescription != "Horas" && field.NameDescription != "Valor")))
                                {
                                    cell = CurrentWorksheet.Cell(1, field.Position);
                                    cell.MergedRange();
                                    // The title is merged across the group's three row-1 cells; a
                                    // title at column L spans L1:N1.
                                    CurrentWorksheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(2).Address.ColumnLetter + "1").Merge();
                                    CurrentWorksheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(2).Address.ColumnLetter + "1").AddToNamed(CurrentWorksheet.Name + "Conceptos");
                                    CurrentWorksheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(2).Address.ColumnLetter + "2").AddToNamed(CurrentWorksheet.Name + "Campos");
                                    // The Contratos name always covers column C from row 2 down to
                                    // five times the record count. With 40 records that is
                                    // C2:C200.
                                    CurrentWorksheet.Range($"C2:C{data.Count() * 5}").AddToNamed(CurrentWorksheet.Name + "Contratos");
                                    // The parity of the first column picks the fill: titles at 9
                                    // and 15 get Color2, and titles at 12 and 18 get Color4.
                                    if (field.Position % 2 == 0)
                                    {
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(2).Address.ColumnLetter + "1").Style.Fill.BackgroundColor = Color4;
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(2).Address.ColumnLetter + "2").Style.Fill.BackgroundColor = Color4;
                                    }
                                    else
                                    {
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(2).Address.ColumnLetter + "1").Style.Fill.BackgroundColor = Color2;
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(2).Address.ColumnLetter + "2").Style.Fill.BackgroundColor = Color2;
                                    }
                                    // Three row-2 names are registered here:
                                    // HorasNovedadesExtrasRecargos plus the code on the hours
                                    // column, and Fechi and Fechf with the same suffix on the two
                                    // date columns. Read looks up each of them by name.
                                    CurrentWorksheet.Range(cell.Address.ColumnLetter + "2:" + cell.Address.ColumnLetter + "2").AddToNamed("Horas" + CurrentWorksheet.Name + field.Name);
                                    CurrentWorksheet.Range(cell.CellRight(1).Address.ColumnLetter + "2:" + cell.CellRight(1).Address.ColumnLetter + "2").AddToNamed("Fechi" + CurrentWorksheet.Name + field.Name);
                                    CurrentWorksheet.Range(cell.CellRight(2).Address.ColumnLetter + "2:" + cell.CellRight(2).Address.ColumnLetter + "2").AddToNamed("Fechf" + CurrentWorksheet.Name + field.Name);
                                    cell.Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                                }
                                break;
                            case "NovedadesVacacionesDisfrutadas":
                                // Vacation-taken groups are four columns wide: days, two dates and
                                // days to deduct. Titles therefore sit at 9, 13, 17 and so on,
                                // which the (Position - 1) % 4 test accepts, while the Dias and
                                // Valor labels are excluded by name.
                                if (field.Position >= 9 && ((field.Position == 9 || ((field.Position - 1) % 4) == 0) && (field.NameDescription != "Dias" && field.NameDescription != "Valor")))
                                {
                                    cell = CurrentWorksheet.Cell(1, field.Position);
                                    cell.MergedRange();
                                    CurrentWorksheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(3).Address.ColumnLetter + "1").Merge();
                                    CurrentWorksheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(3).Address.ColumnLetter + "1").AddToNamed(CurrentWorksheet.Name + "Conceptos");
                                    CurrentWorksheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(3).Address.ColumnLetter + "2").AddToNamed(CurrentWorksheet.Name + "Campos");
                                    CurrentWorksheet.Range($"C2:C{data.Count() * 5}").AddToNamed(CurrentWorksheet.Name + "Contratos");
                                    // Column 9 is forced to Color4. The other titles of this
                                    // layout sit on odd columns, so they take Color2.
                                    if (field.Position == 9 || (field.Position % 2) == 0)
                                    {
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(3).Address.ColumnLetter + "1").Style.Fill.BackgroundColor = Color4;
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(3).Address.ColumnLetter + "2").Style.Fill.BackgroundColor = Color4;
                                    }
                                    else
                                    {
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(3).Address.ColumnLetter + "1").Style.Fill.BackgroundColor = Color2;
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(3).Address.ColumnLetter + "2").Style.Fill.BackgroundColor = Color2;
                                    }
                                    // The Dias, Fechi, Fechf and Diasf names mark the group's four
                                    // columns in order. Read multiplies the Dias and Diasf values
                                    // by the contract's shift hours.
                                    CurrentWorksheet.Range(cell.Address.ColumnLetter + "2:" + cell.Address.ColumnLetter + "2").AddToNamed("Dias" + CurrentWorksheet.Name + field.Name);
                                    CurrentWorksheet.Range(cell.CellRight(1).Address.ColumnLetter + "2:" + cell.CellRight(1).Address.ColumnLetter + "2").AddToNamed("Fechi" + CurrentWorksheet.Name + field.Name);
                                    CurrentWorksheet.Range(cell.CellRight(2).Address.ColumnLetter + "2:" + cell.CellRight(2).Address.ColumnLetter + "2").AddToNamed("Fechf" + CurrentWorksheet.Name + field.Name);
                                    CurrentWorksheet.Range(cell.CellRight(3).Address.ColumnLetter + "2:" + cell.CellRight(3).Address.ColumnLetter + "2").AddToNamed("Diasf" + CurrentWorksheet.Name + field.Name);
                                    cell.Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                                }
                                break;
                            case "NovedadesVacacionesCompensadas":
                                // Compensated vacations use two-column groups, value then days to
                                // deduct, so titles sit on odd columns 9, 11, 13 and so on.
                                // (Position + 1) % 2 is zero exactly for odd positions, and the
                                // Valor label is excluded by name.
                                if (field.Position >= 9 && ((field.Position == 9 || ((field.Position + 1) % 2) == 0) && (field.NameDescription != "Dias" && field.NameDescription != "Valor")))
                                {
                                    cell = CurrentWorksheet.Cell(1, field.Position);
                                    cell.MergedRange();
                                    CurrentWorksheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(1).Address.ColumnLetter + "1").Merge();
                                    CurrentWorksheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(1).Address.ColumnLetter + "1").AddToNamed(CurrentWorksheet.Name + "Conceptos");
                                    CurrentWorksheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(1).Address.ColumnLetter + "2").AddToNamed(CurrentWorksheet.Name + "Campos");
                                    CurrentWorksheet.Range($"C2:C{data.Count() * 5}").AddToNamed(CurrentWorksheet.Name + "Contratos");
                                    if (field.Position == 9 || (field.Position % 2) == 0)
                                    {
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(1).Address.ColumnLetter + "1").Style.Fill.BackgroundColor = Color4;
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(1).Address.ColumnLetter + "2").Style.Fill.BackgroundColor = Color4;
                                    }
                                    else
                                    {
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(1).Address.ColumnLetter + "1").Style.Fill.BackgroundColor = Color2;
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(1).Address.ColumnLetter + "2").Style.Fill.BackgroundColor = Color2;
                                    }
                                    // The first column is registered as Valor, so Read stores it
                                    // as an amount. The next column is registered as Diasf, so
                                    // Read stores it as fiscal days.
                                    CurrentWorksheet.Range(cell.Address.ColumnLetter + "2:" + cell.Address.ColumnLetter + "2").AddToNamed("Valor" + CurrentWorksheet.Name + field.Name);
                                    CurrentWorksheet.Range(cell.CellRight(1).Address.ColumnLetter + "2:" + cell.CellRight(1).Address.ColumnLetter + "2").AddToNamed("Diasf" + CurrentWorksheet.Name + field.Name);
                                    cell.Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                                }
                                break;
                            case "NovedadesIncapacidades":
                                // Incapacity groups are three columns wide, days and two dates,
                                // and follow the overtime arithmetic: titles at 9 and every
                                // multiple of 3. This case uses a Dias label and Dias, Fechi and
                                // Fechf names.
                                if (field.Position >= 9 && ((field.Position == 9 || (field.Position % 3) == 0) && (field.NameDescription != "Dias" && field.NameDescription != "Valor")))
                                {
                                    cell = CurrentWorksheet.Cell(1, field.Position);
                                    cell.MergedRange();
                                    CurrentWorksheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(2).Address.ColumnLetter + "1").Merge();
                                    CurrentWorksheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(2).Address.ColumnLetter + "1").AddToNamed(CurrentWorksheet.Name + "Conceptos");
                                    CurrentWorksheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(2).Address.ColumnLetter + "2").AddToNamed(CurrentWorksheet.Name + "Campos");
                                    CurrentWorksheet.Range($"C2:C{data.Count() * 5}").AddToNamed(CurrentWorksheet.Name + "Contratos");
                                    if (field.Position % 2 == 0)
                                    {
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(2).Address.ColumnLetter + "1").Style.Fill.BackgroundColor = Color4;
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(2).Address.ColumnLetter + "2").Style.Fill.BackgroundColor = Color4;
                                    }
                                    else
                                    {
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "1:" + cell.CellRight(2).Address.ColumnLetter + "1").Style.Fill.BackgroundColor = Color2;
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "2:" + cell.CellRight(2).Address.ColumnLetter + "2").Style.Fill.BackgroundColor = Color2;
                                    }
                                    CurrentWorksheet.Range(cell.Address.ColumnLetter + "2:" + cell.Address.ColumnLetter + "2").AddToNamed("Dias" + CurrentWorksheet.Name + field.Name);
                                    CurrentWorksheet.Range(cell.CellRight(1).Address.ColumnLetter + "2:" + cell.CellRight(1).Address.ColumnLetter + "2").AddToNamed("Fechi" + CurrentWorksheet.Name + field.Name);
                                    CurrentWorksheet.Range(cell.CellRight(2).Address.ColumnLetter + "2:" + cell.CellRight(2).Address.ColumnLetter + "2").AddToNamed("Fechf" + CurrentWorksheet.Name + field.Name);
                                    cell.Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                                }
                                break;
                            case "NovedadesNotas":
                                // Notes use one-column groups, so every field other than the Nota
                                // label is treated as a title. Its column is registered as Notas
                                // plus the sheet and code, which Read copies into the record's
                                // note.
                                if (field.Position >= 9 && field.NameDescription != "Nota")
                                {
                                    cell = CurrentWorksheet.Cell(1, field.Position);
                                    cell.MergedRange();
                                    CurrentWorksheet.Range(cell.Address.ColumnLetter + "2:" + cell.Address.ColumnLetter + "2").AddToNamed("Notas" + CurrentWorksheet.Name + field.Name);
                                    CurrentWorksheet.Range(cell.Address.ColumnLetter + "1:" + cell.Address.ColumnLetter + "1").AddToNamed(CurrentWorksheet.Name + "Conceptos");
                                    CurrentWorksheet.Range(cell.Address.ColumnLetter + "2:" + cell.Address.ColumnLetter + "2").AddToNamed(CurrentWorksheet.Name + "Campos");
                                    CurrentWorksheet.Range($"C2:C{data.Count() * 5}").AddToNamed(CurrentWorksheet.Name + "Contratos");

                                    if (field.Position % 2 == 0)
                                    {
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "1:" + cell.Address.ColumnLetter + "1").Style.Fill.BackgroundColor = Color4;
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "2:" + cell.Address.ColumnLetter + "2").Style.Fill.BackgroundColor = Color4;
                                    }
                                    else
                                    {
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "1:" + cell.Address.ColumnLetter + "1").Style.Fill.BackgroundColor = Color2;
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "2:" + cell.Address.ColumnLetter + "2").Style.Fill.BackgroundColor = Color2;
                                    }
                                    cell.Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                                }
                                break;
                            default://Caso general
                                // Any other sheet name is handled as one-column groups holding an
                                // amount. Fields with a Name register a Valor range on row 2
                                // together with the shared Conceptos, Campos and Contratos names.
                                // Fields without a Name get only the title styling.
                                if (field.Position >= 9 && (field.NameDescription != "Dias" && field.NameDescription != "Horas" && field.NameDescription != "Valor"))
                                {
                                    cell = CurrentWorksheet.Cell(1, field.Position);
                                    cell.MergedRange();
                                    if (!string.IsNullOrEmpty(field.Name))
                                    {
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "2:" + cell.Address.ColumnLetter + "2").AddToNamed("Valor" + CurrentWorksheet.Name + field.Name);
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "1:" + cell.Address.ColumnLetter + "1").AddToNamed(CurrentWorksheet.Name + "Conceptos");
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "2:" + cell.Address.ColumnLetter + "2").AddToNamed(CurrentWorksheet.Name + "Campos");
                                        CurrentWorksheet.Range($"C2:C{data.Count() * 5}").AddToNamed(CurrentWorksheet.Name + "Contratos");
                                    }
                                    if (field.Position % 2 == 0)
                                    {
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "1:" + cell.Address.ColumnLetter + "1").Style.Fill.BackgroundColor = Color4;
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "2:" + cell.Address.ColumnLetter + "2").Style.Fill.BackgroundColor = Color4;
                                    }
                                    else
                                    {
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "1:" + cell.Address.ColumnLetter + "1").Style.Fill.BackgroundColor = Color2;
                                        CurrentWorksheet.Range(cell.Address.ColumnLetter + "2:" + cell.Address.ColumnLetter + "2").Style.Fill.BackgroundColor = Color2;
                                    }
                                    cell.Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                                }
                                break;
                        }
                    }
                    // The header text goes into whichever row the switch left cell on. When two
                    // fields share a column, the title lands in row 1 and the label in row 2, so
                    // neither overwrites the other.
                    cell.Value = field.NameDescription;

                    // Property columns take their comment from
                    // ExcelFileIntegrationCommentAttribute, and concept columns take the concept's
                    // Comentario. A shared column therefore gets the same comment on both of its
                    // header cells.
                    if (!string.IsNullOrEmpty(field.Comment)) { cell.GetComment().AddText(field.Comment); }

                    // The format applies to the whole column; when two fields share the column,
                    // the later field's format is the one that stays.
                    col = CurrentWorksheet.Column(field.Position);

                    col.Style.NumberFormat.Format = field.Format;

                    // Data validation is set only on property columns; concept columns get just a
                    // number format. decimal and int columns additionally take
                    // NumberFormatPlainExcel when it is set, replacing the constructor's choice.
                    // Nullable dates accept blank cells, while DateTime columns get Date
                    // validation without that flag.
                    if (field.PropInfo != null)
                    {

                        if (field.PropInfo.PropertyType == typeof(string))
                        {
                            col.SetDataValidation().AllowedValues = XLAllowedValues.AnyValue;
                        }

                        if (field.PropInfo.PropertyType == typeof(decimal) || field.PropInfo.PropertyType == typeof(decimal?))
                        {
                            col.SetDataValidation().AllowedValues = XLAllowedValues.Decimal;
                            if (NumberFormatPlainExcel != null && NumberFormatPlainExcel != "")
                            {
                                col.Style.NumberFormat.SetFormat(NumberFormatPlainExcel);
                            }
                        }

                        if (field.PropInfo.PropertyType == typeof(int))
                        {
                            col.SetDataValidation().AllowedValues = XLAllowedValues.WholeNumber;
                            if (NumberFormatPlainExcel != null && NumberFormatPlainExcel != "")
                            {
                                col.Style.NumberFormat.SetFormat(NumberFormatPlainExcel);
                            }
                        }

                        if (field.PropInfo.PropertyType == typeof(bool) || field.PropInfo.PropertyType == typeof(bool?))
                        {
                            col.SetDataValidation().AllowedValues = XLAllowedValues.AnyValue;
                        }

                        if (field.PropInfo.PropertyType == typeof(DateTime))
                        {
                            col.SetDataValidation().AllowedValues = XLAllowedValues.Date;
                        }

                        if (field.PropInfo.PropertyType == typeof(DateTime?))
                        {
                            col.SetDataValidation().AllowedValues = XLAllowedValues.Date;
                            col.SetDataValidation().IgnoreBlanks = true;
                        }
                    }
                }
            }
            catch (Exception uex)
            {
                // Header and format errors are reported with their own message, kept separate from
                // data-writing and saving errors.
                throw new ApplicationException("Error estableciendo formato para las celdas en excel", uex);
            }

            //Aqui llenamos los cálculos y formatos para la hoja
            currentrow = 2;

            // Rows 1 and 2 get white bold font; row 1 has no fill except on concept groups, where
            // the switch coloured it.
            CurrentWorksheet.Row(2).Style.Font.Bold = true;
            // Only A to H get Color1 here, and the grey area A3:H1500 is fixed. Shading therefore
            // stops at column H and row 1500 whatever the record count or the number of concept
            // columns.
            CurrentWorksheet.Range("A2:H2").Style.Fill.BackgroundColor = Color1;
            CurrentWorksheet.Row(1).Style.Font.FontColor = Color5;
            CurrentWorksheet.Row(2).Style.Font.FontColor = Color5;
            CurrentWorksheet.Range("A3:H1500").Style.Fill.BackgroundColor = Color3;
            // The autofilter sits on row 2 from column A to the column of the last used cell, so
            // it covers the concept columns too.
            CurrentWorksheet.Range("A2:" + CurrentWorksheet.LastCellUsed().Address.ColumnLetter + "2").SetAutoFilter();
            
            // Freeze(2, 5) keeps the two header rows and columns A to E in view while scrolling.
            CurrentWorksheet.SheetView.Freeze(2, 5);



            try
            {
                // Records fill consecutive rows from 3 in list order. Row 2 is locked once, on the
                // first record, so an empty list leaves it unlocked.
                foreach (var regData in data)
                {
                    if (currentrow <= 2)
                    {
                        CurrentWorksheet.Row(2).Style.Protection.SetLocked();
                    }
                    currentrow++;

                    foreach (var field in Fields)
                    {
                        // Only property fields have values to write; concept columns are left
                        // empty for the user. A null property value leaves its cell blank.
                        if (field.PropInfo != null)
                        {
                            var cellnew = CurrentWorksheet.Cell(currentrow, field.Position);
                            var cellvalue = field.PropInfo.GetValue(regData);
                            if (cellvalue != null)
                            {
                                // XLCellValue.FromObject turns the boxed property value into a
                                // ClosedXML cell value before it is stored.
                                cellnew.SetValue(XLCellValue.FromObject(cellvalue));
                            }
                        }
                    }

                }
            }
            catch (Exception cex)
            {
                throw new ApplicationException("Error escribiendo los datos en excel", cex);
            }

            // Widths are fitted after the data rows, so they account for both headers and values.
            CurrentWorksheet.Columns().AdjustToContents();

            //Escribimos en la colección en memoria
            try
            {
                // The entire workbook is saved into the constructor's stream, including any sheets
                // added by earlier Write calls that share the same xBook.
                xBook.SaveAs(ExcelFileIOStream);
            }
            catch (Exception sex)
            {
                throw new ApplicationException("Error guardando archivo de excel, puede que el archivo este abierto", sex);
            }
        }

        /// <summary>
        /// Verificaremos si la celda cumple todas las condiciones para ser convertida en dato y obtemos el mensaje de validación en caso de ser false
        /// </summary>
        public virtual bool CellImportValidation(IXLCell cell)
        {
            // Finds the field whose Position equals the cell's column. SingleOrDefault throws when
            // more than one field shares that position, as each concept's first column does once
            // Write has added its fields. A column with no field, or an empty cell in a NotNull
            // column, adds a message to ErrorValidationsStr and returns false. Every other cell
            // returns true.
            bool isvalid = true;
            var celref = cell.Address.ToString(XLReferenceStyle.Default);
            var field = Fields.SingleOrDefault(t => t.Position == cell.Address.ColumnNumber);

            if (field == null)
            {
                isvalid = false;
                ErrorValidationsStr.Add($"No coincide el número de posición de columna {celref} para el campo {field?.NameDescription}. Celda {celref}");
                return isvalid;
            }

            // The check is against an empty string, so a cell holding only spaces passes.
            if (field.NotNull && string.IsNullOrEmpty(cell.GetString()))
            {
                ErrorValidationsStr.Add($"El campo '" + field.NameDescription + "' no puede estar vacío. Celda " + celref);
                isvalid = false;
            }

            return isvalid;
        }

        /// <summary>
        /// Permite hacer correccions al valor que se le pasa para convertir a objeto
        /// </summary>
        public virtual object AutocorrectDataImportCell(ExcelFileIntegrationFieldInfo field, object value)
        {
            // Converts the value through ValidarFormatos.ValidarFormato, passing the property's
            // type name. field.PropInfo must be set, so the concept fields Write adds cannot be
            // passed here.
            ValidarFormatos _Valid = new ValidarFormatos();
            value = _Valid.ValidarFormato(value, field.PropInfo.PropertyType.Name, null, true);
            return value;
        }

        /// <summary>
        /// Nested property holder pairing a vacation entry (text, days, start and end) with one
        /// novelty and its decimal value.
        /// </summary>
        public class ArchivoNovedades
        {

            public string NovedadVacaciones { get; set; }
            public int NovedadVacaciones_Dias { get; set; }
            public DateTime NovedadVacaciones_FechaInicio { get; set; }
            public DateTime NovedadVacaciones_FechaFin { get; set; }
            public string Novedad1 { get; set; }
            public decimal Novedad1_Valor { get; set; }
            
        }

        /// <summary>
        /// Walks sheets, data rows and concept groups in the same way as Read, but takes the
        /// payroll period from column B and the contract from column C. It does no negative-value
        /// checks and keeps no error list: the first bad cell or unknown contract ends the import
        /// with an exception. When no exception occurs it returns true.
        /// </summary>
        public async Task<bool> ReadOld()
        {
            var workbook = new XLWorkbook(ExcelFileIOStream);
            foreach (var ws in workbook.Worksheets)
            {

                string debugcell = null;
                try
                {
                    IXLRangeRow headerrow = null;

                    // Read needs the "<sheet>Conceptos" and "<sheet>Campos" ranges that Write
                    // created; a sheet without them, such as one the user added, is skipped.
                    if (workbook.NamedRange(ws.Name + "Conceptos") == null) { continue; }
                    // Conceptos yields the used title cells from row 1, one per concept group; a
                    // sheet with Conceptos but no Campos name fails on the next line.
                    var conceptos = workbook.NamedRange(ws.Name + "Conceptos").Ranges.CellsUsed();
                    var campos = workbook.NamedRange(ws.Name + "Campos").Ranges.CellsUsed();

                    var rowindex = 0;
                    // rowindex counts rows of the used range. The first becomes the header row
                    // holding the titles, the second holds the labels, and rows after it are data.
                    foreach (var row in ws.RangeUsed().Rows())
                    {
                        rowindex++;
                        if (rowindex == 1) { headerrow = row; }/*----------- ENCABEZADOS --------------*/
                        if (rowindex > 2)/*----------- TODAS LAS OTRAS COLUMNAS  Y ENCABEZADOS A PARTIR DE LA 3 FILA(DATOS) --------------*/
                        {
                            var cells = row.Cells();
                            string concepto = null;
                            object periodonomiID = null;
                            object contratoID1 = null;

                            IXLCell celdadnov = null;
                            IXLCell celdafnov = null;
                            IXLCell celdavnov = null;
                            IXLCell celdafhnov = null;
                            IXLCell celdaVal = null;
                            IXLCell celfinov = null;
                            IXLCell celffinov = null;
                            IXLCell celNotas = null;
                            //CONCEPTOS PARA ESE PERIODO DE NÓMINA
                            foreach (var concepto_c in conceptos)
                            {
                                try
                                {
                                    var conceptodto = new conceptonov();
                                    //CONCEPTO NÓMINA ID
                                    var lastindexconcepto = conceptos.Where(t => t.Address.ColumnLetter == concepto_c.Address.ColumnLetter).Select(t => t.Value.ToObject()).FirstOrDefault().ToString().LastIndexOf("-");
                                    if (lastindexconcepto < 0) { continue; }
                                    concepto = headerrow.Cell(concepto_c.Address.ColumnLetter).Value.ToObject().ToString().Substring(0, lastindexconcepto);
                                    // The period comes from column B and the contract from column
                                    // C. A null or empty-string value in either skips this concept
                                    // for the row, and since every concept rechecks, the whole row
                                    // yields nothing.
                                    periodonomiID = row.Cell(2).Value.ToObject();
                                    contratoID1 = row.Cell(3).Value.ToObject();
                                    //si el periodonominaid ó contratoid son vacios ó null , no tomamos esa fila. 
                                    if (periodonomiID as string == "" || periodonomiID == null) { continue; }
                                    if (contratoID1 as string == "" || contratoID1 == null) { continue; }
                                    //NOVEDADES PARA EL CONCEPTO ACTUAL
                                    celdadnov = ws.NamedCell("Dias" + ws.Name + concepto);
                                    celfinov = ws.NamedCell("Diasf" + ws.Name + concepto);
                                    celdavnov = ws.NamedCell("Horas" + ws.Name + concepto);
                                    celffinov = ws.NamedCell("Horaf" + ws.Name + concepto);
                                    celdaVal = ws.NamedCell("Valor" + ws.Name + concepto);
                                    celdafnov = ws.NamedCell("Fechi" + ws.Name + concepto);
                                    celdafhnov = ws.NamedCell("Fechf" + ws.Name + concepto);
                                    celNotas = ws.NamedCell("Notas" + ws.Name + concepto);

                                    // The contract's shift hours turn day counts into hours.
                                    // ContratosVigentesDTO must be set and must hold the row's
                                    // contract; otherwise this lookup throws and ends the import.
                                    var HorasTurno = ContratosVigentesDTO.FirstOrDefault(t => t.id == Convert.ToInt32(contratoID1)).HorasTurnoLaboral;

                                    // Days become hours: 2 days with an 8-hour shift gives horas
                                    // 16. An Horas column read next replaces that value. A cell
                                    // that does not convert to a number is ignored without a
                                    // message.
                                    if (celdadnov != null && !row.Cell(celdadnov.Address.ColumnNumber).IsEmpty())
                                    {
                                        decimal dias = 0;

                                        if (row.Cell(celdadnov.Address.ColumnNumber).TryGetValue(out dias))
                                        {
                                            conceptodto.horas = dias * HorasTurno;
                                        }
                                    }
                                    if (celdavnov != null && !row.Cell(celdavnov.Address.ColumnNumber).IsEmpty())
                                    {
                                        decimal horas = 0;

                                        if (row.Cell(celdavnov.Address.ColumnNumber).TryGetValue(out horas))
                                        {
                                            conceptodto.horas = horas;
                                        }
                                    }
                                    if (celdaVal != null && !row.Cell(celdaVal.Address.ColumnNumber).IsEmpty())
                                    {
                                        decimal valor = 0;

                                        if (row.Cell(celdaVal.Address.ColumnNumber).TryGetValue(out valor))
                                        {
                                            conceptodto.valor = valor;
                                        }
                                    }

                                    //HORAS DIAS FISCALES
                                    if (celffinov != null && !row.Cell(celffinov.Address.ColumnNumber).IsEmpty())
                                    {
                                        // Horaf hours go straight into horasfiscal.
                                        decimal diasfiscalhorasfiscal = 0;
                                        if (row.Cell(celffinov.Address.ColumnNumber).TryGetValue(out diasfiscalhorasfiscal))
                                        {
                                            conceptodto.horasfiscal = diasfiscalhorasfiscal;
                                        }
                                    }

                                    // Diasf is read after Horaf, so days times shift hours
                                    // replaces any Horaf value in horasfiscal.
                                    if (celfinov != null && !row.Cell(celfinov.Address.ColumnNumber).IsEmpty())
                                    {
                                        decimal diasfiscaldiasfiscal = 0;
                                        if (row.Cell(celfinov.Address.ColumnNumber).TryGetValue(out diasfiscaldiasfiscal))
                                        {
                                            conceptodto.horasfiscal = diasfiscaldiasfiscal * HorasTurno;
                                        }
                                    }

                                    //FECHAS
                                    if (celdafnov != null && !row.Cell(celdafnov.Address.ColumnNumber).IsEmpty())
                                    {
                                        // GetDateTime throws on a value that is not a date, which
                                        // ends the import. The end date below uses TryGetValue and
                                        // throws its own message naming the row and column.
                                        DateTime fechai = row.Cell(celdafnov.Address.ColumnNumber).GetDateTime();
                                        conceptodto.fechadesde = fechai;
                                    }
                                    if (celdafhnov != null && !row.Cell(celdafhnov.Address.ColumnNumber).IsEmpty())
                                    {
                                        DateTime fechaf = new DateTime();
                                        if (row.Cell(celdafhnov.Address.ColumnNumber).TryGetValue(out fechaf))
                                        {
                                            if (fechaf > DateTime.MinValue)
                                            {
                                                conceptodto.fechahasta = fechaf;
                                            }
                                            else
                                            {
                                                throw new ApplicationException($"Error en la fecha final, Fila:{row.RowNumber()} Columna:{celdafhnov.Address.ColumnNumber}");
                                            }
                                        }
                                        else
                                        {
                                            throw new ApplicationException($"Error en la fecha final, Fila:{row.RowNumber()} Columna:{celdafhnov.Address.ColumnNumber}");
                                        }
                                    }

                                    // NOTAS 
                                    if (celNotas != null && !row.Cell(celNotas.Address.ColumnNumber).IsEmpty())
                                    {
                                        var nota = row.Cell(celNotas.Address.ColumnNumber).GetString();
                                        // The note is cut to 120 characters and padded with spaces
                                        // to exactly 120, so "ok" becomes "ok" followed by 118
                                        // spaces.
                                        conceptodto.nota = nota.Substring(0, (nota.Length < 120 ? nota.Length : 120)).PadRight(120);
                                    }

                                    // The company comes from column H. Convert.ToInt32 turns a
                                    // null into 0 and throws on text that is not an integer.
                                    conceptodto.periodonomiID = Convert.ToInt32(row.Cell(2).Value.ToObject());
                                    conceptodto.tipo = ERP.Constants.TipoPeriodonomina.Nomina.Codigo;
                                    conceptodto.cada = 0;
                                    conceptodto.empresaID = Convert.ToInt32(row.Cell(8).Value.ToObject());
                                    conceptodto.contratoID = Convert.ToInt32(row.Cell(3).Value.ToObject());
                                    conceptodto.liquidar = true;
                                    conceptodto.conceptonominaID = concepto;
                                    // A record is kept only if it has hours, fiscal hours, an
                                    // amount or a note. A row with dates alone adds nothing, and
                                    // any note counts because it is never empty once padded.
                                    if (conceptodto.horas != 0 || conceptodto.horasfiscal != 0 || conceptodto.valor != 0 || !string.IsNullOrEmpty(conceptodto.nota))
                                    {
                                        DataImport.Add(conceptodto);
                                    }
                                    
                                }
                                catch (Exception cex)
                                {
                                    // The new exception carries only the original Message, not the
                                    // exception itself; the outer catch then wraps it once more.
                                    throw new ApplicationException($"Error Hoja: {ws.Name} " +
                                    $"Concepto de nómina: {concepto}, Contrato No:{contratoID1}  {cex.Message}");
                                }
                            }
                        }
                    }
                }
                catch (Exception ec)
                {
                    // Any failure on a sheet stops the whole method, so later sheets are not read.
                    string messageex = "Error al importar a Excel";
                    if (!string.IsNullOrEmpty(debugcell)) { messageex += $" . El error se presentó en la celda {debugcell}"; }
                    throw new ApplicationException(messageex, ec);
                }
            }

            // Task.Delay(0) returns an already completed task, so the method runs to completion
            // synchronously.
            await Task.Delay(0);
            return true;
        }

        /// <summary>
        /// Sheets are processed one after another. Every sheet appends to the shared DataImport and
        /// ErrorValidationsStr lists.
        /// </summary>
        public async Task<(bool valid, List<string> errores)> Read()
        {
            // Loads the workbook from the constructor's stream, as ReadOld does.
            var book = new XLWorkbook(ExcelFileIOStream);
            #region NEW_VERSION
            foreach (var sheet in book.Worksheets)
            {

                string debugcell = null;
                try
                {
                    IXLRangeRow headerrow = null;

                    // A sheet without the names Write registers, such as one the user added, holds
                    // no concepts and is skipped.
                    if (book.NamedRange(sheet.Name + "Conceptos") == null) { continue; }
                    // Conceptos holds the used row-1 title cells of every concept group on this
                    // sheet.
                    var conceptos = book.NamedRange(sheet.Name + "Conceptos").Ranges.CellsUsed();
                    var campos = book.NamedRange(sheet.Name + "Campos").Ranges.CellsUsed();

                    var rowindex = 0;
                    // rowindex counts used-range rows. The first is kept as headerrow for code
                    // extraction, and rows from the third onward are treated as data.
                    foreach (var row in sheet.RangeUsed().Rows())
                    {
                        rowindex++;
                        if (rowindex == 1) { headerrow = row; }/*----------- ENCABEZADOS --------------*/
                        if (rowindex > 2)/*----------- TODAS LAS OTRAS COLUMNAS  Y ENCABEZADOS A PARTIR DE LA 3 FILA(DATOS) --------------*/
                        {
                            var cells = row.Cells();
                            string concepto = null;
                            int periodonomiID = 0;
                            //Obtenemos el ID del periodo nómina y si esta en nulo o en blanco, no toma la fila
                            if(row.Cell(1).Value.ToObject() == null)
                            {
                                ErrorValidationsStr.Add($"Un periodo de nómina no puede ser nulo. Hoja: {sheet.Name} Fila:{row.RowNumber()}. periodonomiID");
                            }
                           else if(!int.TryParse(row.Cell(1).Value.ToObject().ToString(), out periodonomiID))
                            {
                                ErrorValidationsStr.Add($"No se pudo convertir el valor {row.Cell(1).Value.ToObject()} a un número entero. Hoja: {sheet.Name} Fila:{row.RowNumber()}. PeriodonomiID");
                            }
                            if (periodonomiID == 0) { continue; }
                            
                            int contratoIDx = 0;
                            // The contract from column B gets the same checks, and 0 skips the
                            // row. Both IDs are checked once per row, before any concept is read.
                            if (row.Cell(2).Value.ToObject() == null)
                            {
                                ErrorValidationsStr.Add($"Un contrato no puede ser nulo. Hoja: {sheet.Name} Fila:{row.RowNumber()}. contratoID");
                            }
                            else if (!int.TryParse(row.Cell(2).Value.ToObject().ToString(), out contratoIDx))
                            {
                                ErrorValidationsStr.Add($"No se pudo convertir el valor {row.Cell(2).Value.ToObject()} a un número entero. Hoja: {sheet.Name} Fila:{row.RowNumber()}. contratoID");
                            }
                            if (contratoIDx == 0) { continue; }


                            IXLCell celdadnov = null;
                            IXLCell celfinov = null;
                            IXLCell celdavnov = null;
                            IXLCell celffinov = null;
                            IXLCell celdaVal = null;
                            IXLCell celdafnov = null;
                            IXLCell celdafhnov = null;
                            IXLCell celNotas = null;
                            //CONCEPTOS PARA ESE PERIODO DE NÓMINA
                            foreach (var concepto_c in conceptos)
                            {
                                try
                                {
                                    var conceptodto = new conceptonov();
                                    //CONCEPTO NÓMINA ID
                                    var lastindexconcepto = conceptos.Where(t => t.Address.ColumnLetter == concepto_c.Address.ColumnLetter).Select(t => t.Value.ToObject()).FirstOrDefault().ToString().LastIndexOf("-");
                                    if (lastindexconcepto < 0) { continue; }
                                    concepto = headerrow.Cell(concepto_c.Address.ColumnLetter).Value.ToObject().ToString().Substring(0, lastindexconcepto);
                                    



                                    //NOVEDADES PARA EL CONCEPTO ACTUAL
                                    celdadnov = sheet.NamedCell("Dias" + sheet.Name + concepto);
                                    // Only names that Write registered for this sheet and code
                                    // find a cell. On an overtime sheet, for example, Horas, Fechi
                                    // and Fechf resolve and the rest find nothing, so the null
                                    // checks skip their steps.
                                    celfinov = sheet.NamedCell("Diasf" + sheet.Name + concepto);
                                    celdavnov = sheet.NamedCell("Horas" + sheet.Name + concepto);
                                    celffinov = sheet.NamedCell("Horaf" + sheet.Name + concepto);
                                    celdaVal = sheet.NamedCell("Valor" + sheet.Name + concepto);
                                    celdafnov = sheet.NamedCell("Fechi" + sheet.Name + concepto);
                                    celdafhnov = sheet.NamedCell("Fechf" + sheet.Name + concepto);
                                    celNotas = sheet.NamedCell("Notas" + sheet.Name + concepto);

                                    // A contract missing from ContratosVigentesDTO throws here,
                                    // and the concept's catch records it with the sheet, concept
                                    // and contract.
                                    var HorasTurno = ContratosVigentesDTO.FirstOrDefault(t => t.id == contratoIDx).HorasTurnoLaboral;

                                    // Days become hours through the shift length: 3 days with an
                                    // 8-hour shift gives horas 24. A negative or non-numeric entry
                                    // adds a message and leaves horas unset.
                                    if (celdadnov != null && !row.Cell(celdadnov.Address.ColumnNumber).IsEmpty())
                                    {
                                        decimal dias = 0;

                                        if (row.Cell(celdadnov.Address.ColumnNumber).TryGetValue(out dias))
                                        {
                                            if (dias >= 0)
                                            {
                                                conceptodto.horas = dias * HorasTurno;
                                            }
                                            else
                                            {
                                                ErrorValidationsStr.Add($"Error en el Valor de días horas fiscal, revise espacios en blanco. Hoja: {sheet.Name} contrato:{contratoIDx} concepto:{concepto} Fila:{row.RowNumber()} Columna:{celdadnov.Address.ColumnNumber}");
                                            }
                                        }
                                        else
                                        {
                                            ErrorValidationsStr.Add($"Error en el Valor de días fiscal, revise espacios en blanco. Hoja: {sheet.Name} contrato:{contratoIDx} concepto:{concepto}  Fila:{row.RowNumber()} Columna:{celdadnov.Address.ColumnNumber}");
                                        }
                                    }
                                    // The hours column is read after days, so when both resolve
                                    // the hours entered replace the converted days.
                                    if (celdavnov != null && !row.Cell(celdavnov.Address.ColumnNumber).IsEmpty())
                                    {
                                        decimal horas = 0;

                                        if (row.Cell(celdavnov.Address.ColumnNumber).TryGetValue(out horas))
                                        {
                                            if (horas >= 0)
                                            {
                                                conceptodto.horas = horas;
                                            }
                                            else
                                            {
                                                ErrorValidationsStr.Add($"Error en el Valor de horas fiscal, revise espacios en blanco. Hoja: {sheet.Name} contrato:{contratoIDx} concepto:{concepto} Fila:{row.RowNumber()} Columna:{celdavnov.Address.ColumnNumber}");
                                            }
                                        }
                                        else
                                        {
                                            ErrorValidationsStr.Add($"Error en el Valor de horas fiscal, revise espacios en blanco. Hoja: {sheet.Name} contrato:{contratoIDx} concepto:{concepto}  Fila:{row.RowNumber()} Columna:{celdavnov.Address.ColumnNumber}");
                                        }
                                    }
                                    // The amount goes into valor unchanged, under the same rules:
                                    // it must convert to a number and must not be negative.
                                    if (celdaVal != null && !row.Cell(celdaVal.Address.ColumnNumber).IsEmpty())
                                    {
                                        decimal valor = 0;

                                        if (row.Cell(celdaVal.Address.ColumnNumber).TryGetValue(out valor))
                                        {
                                            if (valor >= 0)
                                            {
                                                conceptodto.valor = valor;
                                            }
                                            else
                                            {
                                                ErrorValidationsStr.Add($"Error en el Valor de horas fiscal, revise espacios en blanco. Hoja: {sheet.Name} contrato:{contratoIDx} concepto:{concepto}  Fila:{row.RowNumber()} Columna:{celdaVal.Address.ColumnNumber}");
                                            }
                                        }
                                        else
                                        {
                                            ErrorValidationsStr.Add($"Error en el Valor de horas fiscal, revise espacios en blanco. Hoja: {sheet.Name} contrato:{contratoIDx} concepto:{concepto}  Fila:{row.RowNumber()} Columna:{celdaVal.Address.ColumnNumber}");
                                        }
                                    }

                                    //HORAS DIAS FISCALES
                                    if (celfinov != null && !row.Cell(celfinov.Address.ColumnNumber).IsEmpty())
                                    {
                                        // Days to deduct are kept both as diasfiscal and,
                                        // multiplied by the shift hours, as horasfiscal: 3 days
                                        // with an 8-hour shift gives 24.
                                        decimal diasfiscaldiasfiscal = 0;
                                        if (row.Cell(celfinov.Address.ColumnNumber).TryGetValue(out diasfiscaldiasfiscal))
                                        {
                                            if (diasfiscaldiasfiscal >= 0)
                                            {
                                                conceptodto.horasfiscal = diasfiscaldiasfiscal * HorasTurno;
                                                conceptodto.diasfiscal = diasfiscaldiasfiscal;
                                            }
                                            else
                                            {
                                                ErrorValidationsStr.Add($"Error en el Valor de dias fiscal, revise espacios en blanco. Hoja: {sheet.Name} contrato:{contratoIDx} concepto:{concepto}  Fila:{row.RowNumber()} Columna:{celfinov.Address.ColumnNumber}");
                                            }
                                        }
                                        else
                                        {
                                            ErrorValidationsStr.Add($"Error en el Valor de dias fiscal, revise espacios en blanco. Hoja: {sheet.Name} contrato:{contratoIDx} concepto:{concepto}  Fila:{row.RowNumber()} Columna:{celfinov.Address.ColumnNumber}");
                                        }
                                    }

                                    // A Horaf column is read after Diasf and, when present,
                                    // replaces horasfiscal with the hours entered, while
                                    // diasfiscal keeps the days.
                                    if (celffinov != null && !row.Cell(celffinov.Address.ColumnNumber).IsEmpty())
                                    {
                                        decimal diasfiscalhorasfiscal = 0;
                                        if (row.Cell(celffinov.Address.ColumnNumber).TryGetValue(out diasfiscalhorasfiscal))
                                        {
                                            if (diasfiscalhorasfiscal >= 0)
                                            {
                                                conceptodto.horasfiscal = diasfiscalhorasfiscal;
                                            }
                                            else
                                            {
                                                ErrorValidationsStr.Add($"Error en el Valor de horas fiscal, revise espacios en blanco. Hoja: {sheet.Name} contrato:{contratoIDx} concepto:{concepto}  Fila:{row.RowNumber()} Columna:{celffinov.Address.ColumnNumber}");
                                            }
                                        }
                                        else
                                        {
                                            ErrorValidationsStr.Add($"Error en el Valor de horas fiscal, revise espacios en blanco. Hoja: {sheet.Name} contrato:{contratoIDx} concepto:{concepto}  Fila:{row.RowNumber()} Columna:{celffinov.Address.ColumnNumber}");
                                        }
                                    }

                                    //FECHAS
                                    if (celdafnov != null && !row.Cell(celdafnov.Address.ColumnNumber).IsEmpty())
                                    {
                                        // A date must convert and be later than DateTime.MinValue.
                                        // Otherwise a message is added and the record's date is
                                        // not assigned.
                                        if (row.Cell(celdafnov.Address.ColumnNumber).TryGetValue(out DateTime fechai))
                                        {
                                            if (fechai > DateTime.MinValue)
                                            {
                                                conceptodto.fechadesde = fechai;
                                            }
                                            else
                                            {
                                                ErrorValidationsStr.Add($"Error en la celda: Fecha Inicio, puede que este con un espacio en blanco o mal creada. Hoja: {sheet.Name}, contrato:{contratoIDx}, concepto:{concepto}, Fila:{row.RowNumber()}, Columna:{celdafnov.Address.ColumnNumber}");
                                            }
                                        }
                                        else
                                        {
                                            ErrorValidationsStr.Add($"Error en la celda: Fecha Inicio, puede que este con un espacio en blanco o mal creada. Hoja: {sheet.Name}, contrato:{contratoIDx}, concepto:{concepto}, Fila:{row.RowNumber()}, Columna:{celdafnov.Address.ColumnNumber}");
                                        }
                                    }
                                    if (celdafhnov != null && !row.Cell(celdafhnov.Address.ColumnNumber).IsEmpty())
                                    {
                                        if (row.Cell(celdafhnov.Address.ColumnNumber).TryGetValue(out DateTime fechaf))
                                        {
                                            if (fechaf > DateTime.MinValue)
                                            {
                                                conceptodto.fechahasta = fechaf;
                                            }
                                            else
                                            {
                                                ErrorValidationsStr.Add($"Error en la celda: Fecha Final, puede que este con un espacio en blanco o mal creada. Hoja: {sheet.Name}, contrato:{contratoIDx}, concepto:{concepto},  Fila:{row.RowNumber()} Columna:{celdafhnov.Address.ColumnNumber}");
                                            }
                                        }
                                        else
                                        {
                                            ErrorValidationsStr.Add($"Error en la celda: Fecha Final, puede que este con un espacio en blanco o mal creada. Hoja: {sheet.Name}, contrato:{contratoIDx}, concepto:{concepto},  Fila:{row.RowNumber()} Columna:{celdafhnov.Address.ColumnNumber}");
                                        }
                                    }

                                    // NOTAS 
                                    if (celNotas != null && !row.Cell(celNotas.Address.ColumnNumber).IsEmpty())
                                    {
                                        // Notes are truncated and padded to exactly 120
                                        // characters, as in ReadOld.
                                        var nota = row.Cell(celNotas.Address.ColumnNumber).GetString();
                                        conceptodto.nota = nota.Substring(0, (nota.Length < 120 ? nota.Length : 120)).PadRight(120);
                                    }

                                    // The period and contract were validated above. The company is
                                    // still read from column H with Convert.ToInt32, and a failure
                                    // there is caught as a concept error.
                                    conceptodto.periodonomiID = periodonomiID;
                                    conceptodto.tipo = ERP.Constants.TipoPeriodonomina.Nomina.Codigo;
                                    conceptodto.cada = 0;
                                    conceptodto.empresaID = Convert.ToInt32(row.Cell(8).Value.ToObject());
                                    conceptodto.contratoID = contratoIDx;
                                    conceptodto.liquidar = true;
                                    conceptodto.conceptonominaID = concepto;
                                    // Same keep rule as ReadOld. A concept whose cells produced
                                    // messages can still be added with whatever values did
                                    // convert.
                                    if (conceptodto.horas != 0 || conceptodto.horasfiscal != 0 || conceptodto.valor != 0 || !string.IsNullOrEmpty(conceptodto.nota))
                                    {
                                        DataImport.Add(conceptodto);
                                    }
                                    
                                }
                                catch (Exception cex)
                                {
                                    // Only the exception's message is kept; processing goes on
                                    // with the next concept of the same row.
                                    ErrorValidationsStr.Add($"Error Hoja: {sheet.Name} " +
                                    $"Concepto de nómina: {concepto}, Contrato No:{contratoIDx}  {cex.Message}");
                                }
                            }
                        }
                    }
                }
                catch (Exception ec)
                {
                    // Sheet-level failures land here, for example a sheet that has a Conceptos
                    // name but no Campos name. The exception's message is appended to the text.
                    string messageex = "Error al importar a Excel " + ec.Message;
                    if (!string.IsNullOrEmpty(debugcell)) { messageex += $" . El error se presentó en la celda {debugcell}"; }
                    // A sheet-level failure is recorded and the other sheets still run.
                    ErrorValidationsStr.Add(messageex);
                }
            }
            #endregion


            // Task.Delay(0) is already complete, so this method also finishes synchronously.
            await Task.Delay(0);
            // valid is true only when ErrorValidationsStr is empty, counting messages left by
            // earlier calls on this instance. DataImport is filled either way, so valid is what
            // tells a caller whether some cells or rows were left out.
            return (ErrorValidationsStr.Count == 0, ErrorValidationsStr);
        }

    }
}
