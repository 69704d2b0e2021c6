namespace ERP.Entities.Results
{
    #region Class NomiPlanillaResumen_Result
    /// <summary>
    /// Row of the contribution summary. Two disability numbers and values (numincapacidad/valorinc
    /// and the "2" pair) are carried side by side, so a second entry goes into the second pair. nit
    /// and digver are separate strings; joining them is left to the caller.
    /// </summary>
    public class NomiPlanillaResumen_Result
    {
        #region Constructors
        /// <summary>
        /// Parameterless for result mapping.
        /// </summary>
        public NomiPlanillaResumen_Result()
        {
        }
        #endregion Constructors

        #region Properties

        /// <value>
        /// The tipo.
        /// </value>
        public string tipo { get; set; }

        /// <value>
        /// The numincapacidad.
        /// </value>
        public string numincapacidad { get; set; }

        /// <value>
        /// The numincapacidad2.
        /// </value>
        public string numincapacidad2 { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> valorinc { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> valorinc2 { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> valorcausado { get; set; }

        /// <value>
        /// The digver.
        /// </value>
        public string digver { get; set; }

        /// <value>
        /// The nit.
        /// </value>
        public string nit { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> ibc { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> upc { get; set; }

        /// <value>
        /// The codigo.
        /// </value>
        public string codigo { get; set; }

        /// <value>
        /// The nombre.
        /// </value>
        public string nombre { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public int empresaID { get; set; }

        #endregion Properties
    }
    #endregion Class NomiPlanillaResumen_Result
}
