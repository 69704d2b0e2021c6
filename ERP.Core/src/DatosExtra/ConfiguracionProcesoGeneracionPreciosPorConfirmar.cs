namespace ERP.Core.DatosExtra
{
    /// <summary>
    /// 2024-10-22 - Configuracion del proceso de los precios por confirmar
    /// </summary>
    public class ConfiguracionProcesoGeneracionPreciosPorConfirmar : DatosExtra
    {
        /// <summary>
        /// constructor por defecto
        /// </summary>
        public ConfiguracionProcesoGeneracionPreciosPorConfirmar()
        {
            // Only the type tag is set; DocumentoID stays zero until assigned.
            TipoId = TipoDatosExtra.ConfiguracionProcesoGeneraPreciosPorConfirmar;
        }

        /// <summary>
        /// este id solo sirve para cuando se genera desde el servidor
        /// </summary>
        public int DocumentoID { get; set; }
    }
}
