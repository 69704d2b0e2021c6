/*
 * Declares the column layout of a service import/export spreadsheet and of five lookup lists, all
 * through attributes from the Excel integration library. ServicioExcelTemplate pairs each
 * lookup-backed name column with a hidden ID property that is linked by nameof in
 * ExcelFileIntegrationFKValue. Each validation-list name on a name column is a plain string that
 * equals the range name declared on one lookup class's Nombre column.
 */
using Fennetix.Common.DataIO.Excel.Attributes;
using System.ComponentModel;

namespace ERP.Core.ExportImportDataV2.Templates
{
    /// <summary>
    /// Clase a usar para la plantilla de servicio
    /// </summary>
    public class ServicioExcelTemplate
    {
        [Description("Codigo")]
        [ExcelFileIntegrationNotNull]
        public string Codigo { get; set; }

        [Description("Detalle")]
        [ExcelFileIntegrationNotNull]
        public string Detalle { get; set; }

        /// <summary>
        /// CtaInvenID has no Description and is marked ignore. CtaInvenNombre reaches it through
        /// nameof, so renaming it keeps that link compiling.
        /// </summary>
        [ExcelFileIntegrationIgnore]
        public string CtaInvenID { get; set; }

        /// <summary>
        /// "CuentaRangeName" must equal the range name on CtaServTemplate.Nombre character for
        /// character. The compiler checks nameof links but not these strings.
        /// </summary>
        [Description("Cuenta")]
        [ExcelFileIntegrationComment("Elija la cuenta")]
        [ExcelFileIntegrationValidationList("CuentaRangeName")]
        [ExcelFileIntegrationFKValue(nameof(CtaInvenID))]
        [ExcelFileIntegrationNotNull]
        public string CtaInvenNombre { get; set; }

        [ExcelFileIntegrationIgnore]
        public string TarivaID { get; set; }

        [Description("Tariva")]
        [ExcelFileIntegrationComment("Elija la tarifa de iva")]
        [ExcelFileIntegrationValidationList("TarivaRangeName")]
        [ExcelFileIntegrationFKValue(nameof(TarivaID))]
        [ExcelFileIntegrationNotNull]
        public string TarivaNombre { get; set; }

        [ExcelFileIntegrationIgnore]
        public string CCostoID { get; set; }

        /// <summary>
        /// CCosto, Linea and Grupo carry no ExcelFileIntegrationNotNull, unlike Codigo, Detalle,
        /// Cuenta and Tariva.
        /// </summary>
        [Description("CCosto")]
        [ExcelFileIntegrationComment("Elija centro de costo")]
        [ExcelFileIntegrationValidationList("CCostoRangeName")]
        [ExcelFileIntegrationFKValue(nameof(CCostoID))]
        public string CCostoNombre { get; set; }

        [ExcelFileIntegrationIgnore]
        public string LineaID { get; set; }

        [Description("Linea")]
        [ExcelFileIntegrationComment("Elija la linea")]
        [ExcelFileIntegrationValidationList("LineaRangeName")]
        [ExcelFileIntegrationFKValue(nameof(LineaID))]
        public string LineaNombre { get; set; }

        [ExcelFileIntegrationIgnore]
        public string GrupoID { get; set; }

        [Description("Grupo")]
        [ExcelFileIntegrationComment("Elija el grupo")]
        [ExcelFileIntegrationValidationList("GrupoRangeName")]
        [ExcelFileIntegrationFKValue(nameof(GrupoID))]
        public string GrupoNombre { get; set; }
    }

    /// <summary>
    /// The header "CtasServicio" differs from the "Cuenta" column it feeds. The two are tied only
    /// by the shared range name.
    /// </summary>
    public class CtaServTemplate
    {
        [Description("CtasServicio")]
        [ExcelFileIntegrationRangeName("CuentaRangeName", 1)]
        public string Nombre { get; set; }

        /// <summary>
        /// Id sits beside Nombre in each lookup row and carries only a header.
        /// </summary>
        [Description("ID")]
        public string Id { get; set; }
    }
	
	 public class TarivaServTemplate
    {
        [Description("Tariva")]
        [ExcelFileIntegrationRangeName("TarivaRangeName", 1)]
        public string Nombre { get; set; }

        [Description("ID")]
        public string Id { get; set; }
    }
	
	 public class CCostoServTemplate
    {
        [Description("CCosto")]
        [ExcelFileIntegrationRangeName("CCostoRangeName", 1)]
        public string Nombre { get; set; }

        [Description("ID")]
        public string Id { get; set; }
    }
	
	 public class LineaServTemplate
    {
        [Description("Linea")]
        [ExcelFileIntegrationRangeName("LineaRangeName", 1)]
        public string Nombre { get; set; }

        [Description("ID")]
        public string Id { get; set; }
    }
	
	 /// <summary>
	 /// This is the last of five lookup classes with the same shape. Each passes 1 as the second
	 /// range-name argument.
	 /// </summary>
	 public class GrupoServTemplate
    {
        [Description("Grupo")]
        [ExcelFileIntegrationRangeName("GrupoRangeName", 1)]
        public string Nombre { get; set; }

        [Description("ID")]
        public string Id { get; set; }
    }
}
