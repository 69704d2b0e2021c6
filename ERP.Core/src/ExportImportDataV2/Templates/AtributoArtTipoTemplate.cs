/*
 * Supplies the tipo list: each Nombre joins AtributoTipoRangeName, which the article template's
 * Tipo column validates against, next to an int Id.
 */
using Fennetix.Common.DataIO.Excel.Attributes;
using System.ComponentModel;

namespace ERP.Core.ExportImportDataV2.Templates
{
    public class AtributoArtTipoTemplate
    {
        [Description("Tipo")]
        [ExcelFileIntegrationRangeName("AtributoTipoRangeName", 1)]
        public string Nombre { get; set; }

        [Description("ID")]
        public int Id { get; set; }
    }
}
