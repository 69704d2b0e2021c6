/*
 * Describes a cost centre row with a required name and code; each Nombre also joins the
 * CCostoRangeName list.
 */
using Fennetix.Common.DataIO.Excel.Attributes;
using System.ComponentModel;

namespace ERP.Core.ExportImportDataV2.Templates
{
    public class CCostoExcelTemplate
    {
        [Description("Nombre")]
        [ExcelFileIntegrationNotNull]
        [ExcelFileIntegrationRangeName("CCostoRangeName", 1)]
        public string Nombre { get; set; }

        [Description("Codigo")]
        [ExcelFileIntegrationNotNull]
        public string Codigo { get; set; }
    }
}
