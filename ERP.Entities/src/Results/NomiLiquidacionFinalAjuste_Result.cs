namespace ERP.Entities.Results
{
    #region Class NomiLiquidacionFinalAjuste_Result
    /// <summary>
    /// Row of the final settlement adjustment report per account and concept: previous balance
    /// (salant), debit, credit and resulting balance, plus the debit and credit accounts for the
    /// adjustment. All amounts are nullable, so an absent value reads null rather than zero.
    /// </summary>
    public class NomiLiquidacionFinalAjuste_Result
    {
        #region Constructors
        /// <summary>
        /// Parameterless for result mapping.
        /// </summary>
        public NomiLiquidacionFinalAjuste_Result()
        {
        }
        #endregion Constructors

        #region Properties

        /// <value>
        /// The cuenta identifier.
        /// </value>
        public string cuentaID { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> salant { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> debito { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> credito { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> saldo { get; set; }

        /// <value>
        /// The concepto identifier.
        /// </value>
        public string conceptoID { get; set; }

        /// <value>
        /// The grupo.
        /// </value>
        public string grupo { get; set; }

        /// <value>
        /// The tipo.
        /// </value>
        public string tipo { get; set; }

        /// <value>
        /// The tercero identifier.
        /// </value>
        public string terceroID { get; set; }

        /// <value>
        /// The ctaajustedb identifier.
        /// </value>
        public string ctaajustedbID { get; set; }

        /// <value>
        /// The ctaajustecr identifier.
        /// </value>
        public string ctaajustecrID { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public System.Nullable<int> empresaID { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public System.Nullable<int> areadatosID { get; set; }

        #endregion Properties
    }
    #endregion Class NomiLiquidacionFinalAjuste_Result
}
