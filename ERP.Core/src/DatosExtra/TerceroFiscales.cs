/*
 * Carries fiscal extra data for a third party; the constructor tags it with its own TipoDatosExtra
 * kind.
 */
namespace ERP.Core.DatosExtra
{
    /// <summary>
    /// 2024-08-12
    /// </summary>
    public class TerceroFiscales : DatosExtra
    {
        public bool AgenteRetenedorIca { get; set; }

        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public TerceroFiscales()
        {
            TipoId = TipoDatosExtra.TerceroFiscales;
        }
    }
}
