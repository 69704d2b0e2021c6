namespace ERP.Entities.Results
{
    #region Class NomiOrdenPago_Result
    /// <summary>
    /// Row of a payroll payment order per employee and period. totpagar is nullable; a null amount
    /// is not the same as nothing to pay, so test for null before building a bank transfer. Bank
    /// data (bancoID, tipocuenta, cuentabancaria) are plain strings and can be empty or null.
    /// </summary>
    public class NomiOrdenPago_Result
    {
        #region Constructors
        /// <summary>
        /// Parameterless for result mapping.
        /// </summary>
        public NomiOrdenPago_Result()
        {
        }
        #endregion Constructors

        #region Properties

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> totpagar { get; set; }

        /// <value>
        /// The name of the nom ter.
        /// </value>
        public string nomter { get; set; }

        /// <value>
        /// The name of the nom nomina.
        /// </value>
        public string nomnomina { get; set; }

        /// <value>
        /// The numcontrato.
        /// </value>
        public string numcontrato { get; set; }

        /// <value>
        /// The tercero identifier.
        /// </value>
        public string terceroID { get; set; }

        /// <value>
        /// The claseid.
        /// </value>
        public string claseid { get; set; }

        /// <value>
        /// The telefono.
        /// </value>
        public string telefono { get; set; }

        /// <value>
        /// The email.
        /// </value>
        public string email { get; set; }

        /// <value>
        /// The banco identifier.
        /// </value>
        public string bancoID { get; set; }

        /// <value>
        /// The tipocuenta.
        /// </value>
        public string tipocuenta { get; set; }

        /// <value>
        /// The cuentabancaria.
        /// </value>
        public string cuentabancaria { get; set; }

        /// <value>
        /// The nombanco.
        /// </value>
        public string nombanco { get; set; }

        /// <value>
        /// The cuenta identifier.
        /// </value>
        public string cuentaID { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fechainicio { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fechafin { get; set; }

        /// <value>
        /// The periodo.
        /// </value>
        public string periodo { get; set; }

        /// <value>
        /// The CCO identifier.
        /// </value>
        public string ccostoID { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public int empresaID { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public int areadatosID { get; set; }

        /// <value>
        /// The codigo.
        /// </value>
        public string codigo { get; set; }

        #endregion Properties
    }
    #endregion Class NomiOrdenPago_Result
}
