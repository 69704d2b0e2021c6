/*
 * Sales-invoice variant of the document process configuration; it adds no members of its own and
 * only sets its own TipoId.
 */
namespace ERP.Core.DatosExtra
{
    public class ConfiguracionProcesoFacturaVenta : ConfiguracionProcesoDocumentoBase
    {
        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public ConfiguracionProcesoFacturaVenta()
        {
            TipoId = TipoDatosExtra.ConfiguracionProcesoFacturaVenta;
        }
    }
}
