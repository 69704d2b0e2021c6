namespace ERP.Entities.Results
{
    #region Class NomiProvisiones_Result
    /// <summary>
    /// Row of payroll provisions per contract, concept and fund. debito and credito are
    /// non-nullable and read zero when unset, so summing them needs no null check. The fecha,
    /// fechainicio and fechafin dates are also never null and default to DateTime.MinValue if
    /// unset.
    /// </summary>
    public class NomiProvisiones_Result
    {
        #region Constructors
        /// <summary>
        /// Parameterless for result mapping.
        /// </summary>
        public NomiProvisiones_Result()
        {
        }
        #endregion Constructors

        #region Properties

        /// <value>
        /// The cuenta identifier.
        /// </value>
        public string cuentaID { get; set; }

        /// <value>
        /// The cuenta id2.
        /// </value>
        public string cuentaID2 { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public decimal debito { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public decimal credito { get; set; }

        /// <value>
        /// The tercero identifier.
        /// </value>
        public string terceroID { get; set; }

        /// <value>
        /// The numcontrato.
        /// </value>
        public string numcontrato { get; set; }

        /// <value>
        /// The name of the nom ter.
        /// </value>
        public string nomter { get; set; }

        /// <value>
        /// The name of the nom fondo.
        /// </value>
        public string nomfondo { get; set; }

        /// <value>
        /// The fondo identifier.
        /// </value>
        public string fondoID { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.DateTime fecha { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.DateTime fechainicio { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.DateTime fechafin { get; set; }

        /// <value>
        /// The periodo.
        /// </value>
        public string Periodo { get; set; }

        /// <value>
        /// The name of the nom nomina.
        /// </value>
        public string nomnomina { get; set; }

        /// <value>
        /// The name of the nom concepto.
        /// </value>
        public string nomconcepto { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public int empresaID { get; set; }

        #endregion Properties
    }
    #endregion Class NomiProvisiones_Result
}
