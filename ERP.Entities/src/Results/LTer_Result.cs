namespace ERP.Entities.Results
{
    #region Class LTer_Result
    /// <summary>
    /// Row of the third party listing. Most role flags (EsCliente, EsProveedor, EsEmpleado and the
    /// rest) are nullable bools, so null stands apart from false; a test like EsCliente == true
    /// treats null as not set, while GetValueOrDefault gives false. fechacreacion and nodatacred
    /// are not nullable and always read as a value. TipoNotificacionFacturEelectronica is a short,
    /// not an int, and EsReppresentanteVendedor keeps its spelling; renaming either breaks the
    /// column-to-property match.
    /// </summary>
    public class LTer_Result
    {
        #region Constructors
        /// <summary>
        /// Parameterless so the row can be materialised from the report result.
        /// </summary>
        public LTer_Result()
        {
        }
        #endregion Constructors

        #region Properties

        /// <value>
        /// The name of the nom ter.
        /// </value>
        public string nomter { get; set; }

        /// <value>
        /// The codigo.
        /// </value>
        public string codigo { get; set; }

        /// <value>
        /// The direccion.
        /// </value>
        public string direccion { get; set; }

        /// <value>
        /// The direccion2.
        /// </value>
        public string direccion2 { get; set; }

        /// <value>
        /// The telefono.
        /// </value>
        public string telefono { get; set; }

        /// <value>
        /// The telefono2.
        /// </value>
        public string telefono2 { get; set; }

        /// <value>
        /// The ciudad identifier.
        /// </value>
        public string ciudadID { get; set; }

        /// <value>
        /// The name of the nom ciudad.
        /// </value>
        public string nomciudad { get; set; }

        /// <value>
        /// The DPTO identifier.
        /// </value>
        public string dptoID { get; set; }

        /// <value>
        /// The name of the nom dep.
        /// </value>
        public string nomdep { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> nacio { get; set; }

        /// <value>
        /// The actiecon.
        /// </value>
        public string actiecon { get; set; }

        /// <value>
        /// The zona identifier.
        /// </value>
        public string zonaID { get; set; }

        /// <value>
        /// The name of the nom zona.
        /// </value>
        public string NomZona { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public System.Nullable<bool> Inactivo { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public System.Nullable<bool> EsCliente { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public System.Nullable<bool> EsEmpleado { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public System.Nullable<bool> EsVendedor { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public System.Nullable<bool> EsBanco { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public System.Nullable<bool> EsProveedor { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public System.Nullable<bool> EsSalud { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public System.Nullable<bool> EsPension { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public System.Nullable<bool> EsCaja { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public System.Nullable<bool> EsCesantia { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public System.Nullable<bool> EsRiesgo { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public System.Nullable<bool> EsSucursal { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public System.Nullable<bool> EsReppresentanteVendedor { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public System.Nullable<bool> EsProveedorTecnologico { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public System.Nullable<bool> EsAccionista { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public System.Nullable<bool> EsAseguradora { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public System.Nullable<bool> UsaFacturaElectronica { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public System.Nullable<bool> PersonaJuridica { get; set; }

        /// <value>
        /// The geo coordenadas.
        /// </value>
        public string GeoCoordenadas { get; set; }

        /// <value>
        /// An Int16 value.
        /// </value>
        public short TipoNotificacionFacturEelectronica { get; set; }

        /// <value>
        /// The condicion pago.
        /// </value>
        public string CondicionPago { get; set; }

        /// <value>
        /// The name of the nombre vendedor.
        /// </value>
        public string NombreVendedor { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public System.Nullable<bool> EsParafiscal { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public System.Nullable<bool> EsPatronal { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public System.Nullable<bool> EsGranContribuyente { get; set; }

        /// <value>
        /// The tercero identifier.
        /// </value>
        public string terceroID { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public int empresaID { get; set; }

        /// <value>
        /// A String containing any additional remarks.
        /// </value>
        public string Observaciones { get; set; }

        /// <value>
        /// The email.
        /// </value>
        public string email { get; set; }

        /// <value>
        /// The creadopor.
        /// </value>
        public string creadopor { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fcreo { get; set; }

        /// <value>
        /// The bancof identifier.
        /// </value>
        public string bancofID { get; set; }

        /// <value>
        /// The tipoctabanco.
        /// </value>
        public string tipoctabanco { get; set; }

        /// <value>
        /// The ctabancaria.
        /// </value>
        public string ctabancaria { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.DateTime fechacreacion { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public bool nodatacred { get; set; }

        /// <value>
        /// The nombanco.
        /// </value>
        public string nombanco { get; set; }

        /// <value>
        /// The movil.
        /// </value>
        public string movil { get; set; }

        /// <value>
        /// The nomactiecon.
        /// </value>
        public string nomactiecon { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> pretecree { get; set; }

        /// <value>
        /// The name of the nombre comercial.
        /// </value>
        public string NombreComercial { get; set; }

        #endregion Properties
    }
    #endregion Class LTer_Result
}
