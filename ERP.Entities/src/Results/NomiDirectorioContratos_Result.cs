namespace ERP.Entities.Results
{
    #region Class NomiDirectorioContratos_Result
    /// <summary>
    /// Row of the payroll contract directory, one per contract (contratoID is never null). Fund
    /// identifiers for health, pension, risk, severance and compensation fund travel with their
    /// names, and the fund dates are nullable. sueldointegral is a non-nullable decimal and reads
    /// zero when unset, while sueldobasico and sueldovariable are nullable, so sums mixing them
    /// need GetValueOrDefault. fechafin is nullable; a null end date can sit beside any value in
    /// estado, so neither alone settles whether a contract is open.
    /// </summary>
    public class NomiDirectorioContratos_Result
    {
        #region Constructors
        /// <summary>
        /// Parameterless for result mapping.
        /// </summary>
        public NomiDirectorioContratos_Result()
        {
        }
        #endregion Constructors

        #region Properties

        /// <value>
        /// The tercero identifier.
        /// </value>
        public string terceroID { get; set; }

        /// <value>
        /// The name of the nom ter.
        /// </value>
        public string nomter { get; set; }

        /// <value>
        /// The numcontrato.
        /// </value>
        public string numcontrato { get; set; }

        /// <value>
        /// The telefono.
        /// </value>
        public string telefono { get; set; }

        /// <value>
        /// The direccion.
        /// </value>
        public string direccion { get; set; }

        /// <value>
        /// The movil.
        /// </value>
        public string movil { get; set; }

        /// <value>
        /// The sexo.
        /// </value>
        public string sexo { get; set; }

        /// <value>
        /// The FSALUD identifier.
        /// </value>
        public string fsaludID { get; set; }

        /// <value>
        /// The name of the nom fsalud.
        /// </value>
        public string nomfsalud { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fechasalud { get; set; }

        /// <value>
        /// The FPENSION identifier.
        /// </value>
        public string fpensionID { get; set; }

        /// <value>
        /// The name of the nom fpension.
        /// </value>
        public string nomfpension { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fechapension { get; set; }

        /// <value>
        /// The ARP identifier.
        /// </value>
        public string farpID { get; set; }

        /// <value>
        /// The name of the nom farp.
        /// </value>
        public string nomfarp { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fechaarp { get; set; }

        /// <value>
        /// The FCESANTIAS identifier.
        /// </value>
        public string fcesantiasID { get; set; }

        /// <value>
        /// The name of the nom cesantias.
        /// </value>
        public string nomcesantias { get; set; }

        /// <value>
        /// The FCAJACOMPENSA identifier.
        /// </value>
        public string fcajacompensaID { get; set; }

        /// <value>
        /// The name of the nom caja.
        /// </value>
        public string nomcaja { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fechaini { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fechafin { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fechavacaciones { get; set; }

        /// <value>
        /// The estado.
        /// </value>
        public string estado { get; set; }

        /// <value>
        /// The name of the nom nomina.
        /// </value>
        public string nomnomina { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> sueldobasico { get; set; }

        /// <value>
        /// The name of the nom areacosto.
        /// </value>
        public string nomareacosto { get; set; }

        /// <value>
        /// The name of the nom cargo.
        /// </value>
        public string nomcargo { get; set; }

        /// <value>
        /// The tipocontrato.
        /// </value>
        public string tipocontrato { get; set; }

        /// <value>
        /// The cuentabancaria.
        /// </value>
        public string cuentabancaria { get; set; }

        /// <value>
        /// The nombanco.
        /// </value>
        public string nombanco { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fnacimiento { get; set; }

        /// <value>
        /// The motivoretiro.
        /// </value>
        public string motivoretiro { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public int contratoID { get; set; }

        /// <value>
        /// The civil.
        /// </value>
        public string civil { get; set; }

        /// <value>
        /// The name of the nom CCO.
        /// </value>
        public string nomccosto { get; set; }

        /// <value>
        /// The CCO identifier.
        /// </value>
        public string ccostoID { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> dias { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> sueldovariable { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public decimal sueldointegral { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> salfacprest { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public int empresaID { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public int areadatosID { get; set; }

        /// <value>
        /// The codigoareadatos.
        /// </value>
        public string codigoareadatos { get; set; }

        /// <value>
        /// The name of the nom areadatos.
        /// </value>
        public string nomareadatos { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> porcen_empleador { get; set; }

        /// <value>
        /// The name of the nom riesgo.
        /// </value>
        public string nomriesgo { get; set; }

        /// <value>
        /// The name of the nom ciudad.
        /// </value>
        public string nomciudad { get; set; }

        /// <value>
        /// The ciudad identifier.
        /// </value>
        public string ciudadID { get; set; }

        /// <value>
        /// The email.
        /// </value>
        public string email { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> salariomasbeneficio { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> beneficionosalarial { get; set; }

        #endregion Properties
    }
    #endregion Class NomiDirectorioContratos_Result
}
