/*
 * Supplies price list rows: each Nombre joins ListaPrecioRangeName, which PreciosExcelTemplate
 * validates its ListaPrecios column against, next to a string Id.
 */
using Fennetix.Common.DataIO.Excel.Attributes;
using System.ComponentModel;

namespace ERP.Core.ExportImportDataV2.Templates
{
    public class ListPrecioTemplate
    {
        [Description("ListaPrecio")]
        [ExcelFileIntegrationRangeName("ListaPrecioRangeName", 1)]
        public string Nombre { get; set; }

        [Description("ID")]
        public string Id { get; set; }
    }
}
