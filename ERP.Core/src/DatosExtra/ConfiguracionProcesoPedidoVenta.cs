namespace ERP.Core.DatosExtra
{
    /// <summary>
    /// 2022-03-09
    /// Configuración del proceso de pedido de venta
    /// </summary>
    /// <seealso cref="ERP.Core.DatosExtra.ConfiguracionProcesoDocumentoBase"/>
    public class ConfiguracionProcesoPedidoVenta : ConfiguracionProcesoDocumentoBase
    {
        /// <summary>
        /// Sales order flavour of the base options; only TipoId changes, and it replaces the value
        /// the base constructor set.
        /// </summary>
        public ConfiguracionProcesoPedidoVenta()
        {
            TipoId = TipoDatosExtra.ConfiguracionProcesoPedidoVenta;
        }
    }
}
