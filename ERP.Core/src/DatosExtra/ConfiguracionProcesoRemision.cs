namespace ERP.Core.DatosExtra
{
    /// <summary>
    /// Dispatch note options: adds creation from an invoice and an optional origin document.
    /// </summary>
    public class ConfiguracionProcesoRemision : ConfiguracionProcesoDocumentoBase
    {
        /// <summary>
        /// 2024-07-03
        /// Indica si se crea una remisión en base a una factura
        /// </summary>
        public bool CrearDesdeFacturaVenta { get; set; }

        /// <summary>
        /// Indica que se va a generar la remisión con proceso de cumplir requisiciones
        /// </summary>
        public int? DocumentoOrigenID { get; set; }

        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public ConfiguracionProcesoRemision()
        {
            // Overrides the base TipoId; the two added fields default to false and null.
            TipoId = TipoDatosExtra.ConfiguracionProcesoRemision;
        }
    }
}
