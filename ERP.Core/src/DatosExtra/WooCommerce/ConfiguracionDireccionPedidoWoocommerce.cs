namespace ERP.Core.DatosExtra.WooCommerce
{
    /// <summary>
    /// 2019-02-12
    /// Datos extra para especificar que el documento es un
    /// </summary>
    public class ConfiguracionDireccionPedidoWoocommerce : DatosExtra
    {
        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public ConfiguracionDireccionPedidoWoocommerce()
        {
            // Shipping address copied from a WooCommerce order; the lowercase names match the
            // WooCommerce address fields.
            TipoId = TipoDatosExtra.ConfiguracionDireccionEnvioPedidoWoocommerce;
        }

        /// <summary>
        /// Procedencia para vincular los pedidos desde el servidor
        /// </summary>
        public string num_externo { get; set; }

        /// <summary>
        /// Nombre
        /// </summary>
        public string first_name { get; set; }

        /// <summary>
        /// Apellido
        /// </summary>
        public string last_name { get; set; }

        /// <summary>
        /// Compañía
        /// </summary>
        public string company { get; set; }

        /// <summary>
        /// Dirección 1 (Avenida/calle)
        /// </summary>
        public string address_1 { get; set; }

        /// <summary>
        /// Dirección 2 (Complemento)
        /// </summary>
        public string address_2 { get; set; }

        /// <summary>
        /// Ciudad
        /// </summary>
        public string city { get; set; }

        /// <summary>
        /// Departamento
        /// </summary>
        public string state { get; set; }

        /// <summary>
        /// Código postal
        /// </summary>
        public string postcode { get; set; }

        /// <summary>
        /// País
        /// </summary>
        public string country { get; set; }

        /// <summary>
        /// Email
        /// </summary>
        public string email { get; set; }
        /// <summary>
        /// Teléfono
        /// </summary>
        public string phone { get; set; }
    }
}
