/*
 * Purchase-order variant of the document process configuration, differing from the base only by
 * its TipoId value.
 */
namespace ERP.Core.DatosExtra
{
    public class ConfiguracionProcesoOrdenCompra : ConfiguracionProcesoDocumentoBase
    {
        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public ConfiguracionProcesoOrdenCompra()
        {
            TipoId = TipoDatosExtra.ConfiguracionProcesoOrdenCompra;
        }
    }
}
