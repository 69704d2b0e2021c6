namespace ERP.Entities.Results
{
    #region Class MovimientoContable_Result
    /// <summary>
    /// Row of the accounting movements report. Besides the account balance pair saldoant/saldo it
    /// carries paired previous and current balances by third party (Ter), by cost center (CCo), by
    /// sub cost center (SCCo) and by combinations of these; each pair should be read together.
    /// Every amount and even empresaID are nullable here, unlike most result rows, so grouping by
    /// empresaID must allow for null.
    /// </summary>
    public class MovimientoContable_Result
    {
        #region Constructors
        /// <summary>
        /// Parameterless for result materialisation.
        /// </summary>
        public MovimientoContable_Result()
        {
        }
        #endregion Constructors

        #region Properties

        /// <value>
        /// An Int32 value.
        /// </value>
        public System.Nullable<int> areadatosID { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public System.Nullable<int> empresaID { get; set; }

        /// <value>
        /// The cuenta identifier.
        /// </value>
        public string cuentaID { get; set; }

        /// <value>
        /// The tipo.
        /// </value>
        public string tipo { get; set; }

        /// <value>
        /// The numero.
        /// </value>
        public string numero { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fecha { get; set; }

        /// <value>
        /// The tercero identifier.
        /// </value>
        public string terceroID { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> saldoant { get; set; }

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
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> saldoantTer { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> saldoTer { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> saldoantCCo { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> saldoCCo { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> saldoantSCCo { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> saldoSCCo { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> saldoantTerCCo { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> saldoTerCCo { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> saldoantTerSCCo { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> saldoTerSCCo { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public System.Nullable<int> docrelaID { get; set; }

        /// <value>
        /// The cuotadocr.
        /// </value>
        public string cuotadocr { get; set; }

        /// <value>
        /// A String containing any additional remarks.
        /// </value>
        public string detalle { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public System.Nullable<bool> anulado { get; set; }

        /// <value>
        /// The CCO identifier.
        /// </value>
        public string ccostoID { get; set; }

        /// <value>
        /// The name of the nom CCO.
        /// </value>
        public string nomccosto { get; set; }

        /// <value>
        /// The name of the nom tercero.
        /// </value>
        public string nomtercero { get; set; }

        /// <value>
        /// The name of the nom areadatos.
        /// </value>
        public string nomareadatos { get; set; }

        /// <value>
        /// The name of the nom cuenta.
        /// </value>
        public string nomcuenta { get; set; }

        /// <value>
        /// The clasedoc.
        /// </value>
        public string clasedoc { get; set; }

        /// <value>
        /// The CCO padreid.
        /// </value>
        public string ccostopadreID { get; set; }

        /// <value>
        /// The name of the nom ccopadre.
        /// </value>
        public string nomccopadre { get; set; }

        /// <value>
        /// The chequenum.
        /// </value>
        public string chequenum { get; set; }

        #endregion Properties
    }
    #endregion Class MovimientoContable_Result
}
