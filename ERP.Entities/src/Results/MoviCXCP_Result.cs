namespace ERP.Entities.Results
{
    #region Class MoviCXCP_Result
    /// <summary>
    /// Row of receivable or payable movements. Amounts come in two sets, debito/credito/saldo and
    /// debitoex/creditoex/saldoex, each nullable, so a total over rows should use GetValueOrDefault
    /// or a null will pass through nullable arithmetic as null. mora is a nullable int and reads
    /// null, not zero, when the report gives no value. chequeID is a nullable Guid. empresaID is
    /// the only key that is never null.
    /// </summary>
    public class MoviCXCP_Result
    {
        #region Constructors
        /// <summary>
        /// Parameterless so mapping of report results can create the row.
        /// </summary>
        public MoviCXCP_Result()
        {
        }
        #endregion Constructors

        #region Properties

        /// <value>
        /// An Int32 value.
        /// </value>
        public System.Nullable<int> itcontabID { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fecha { get; set; }

        /// <value>
        /// The tercero identifier.
        /// </value>
        public string terceroID { get; set; }

        /// <value>
        /// The name of the nom ter.
        /// </value>
        public string nomter { get; set; }

        /// <value>
        /// The observac.
        /// </value>
        public string observac { get; set; }

        /// <value>
        /// The tipo.
        /// </value>
        public string tipo { get; set; }

        /// <value>
        /// The numero.
        /// </value>
        public string numero { get; set; }

        /// <value>
        /// The tdr.
        /// </value>
        public string tdr { get; set; }

        /// <value>
        /// The numdocr.
        /// </value>
        public string numdocr { get; set; }

        /// <value>
        /// The cuotadocr.
        /// </value>
        public string cuotadocr { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public System.Nullable<int> mora { get; set; }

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
        public System.Nullable<decimal> debitoex { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> creditoex { get; set; }

        /// <value>
        /// The cuenta identifier.
        /// </value>
        public string cuentaID { get; set; }

        /// <value>
        /// The idpadre.
        /// </value>
        public string idpadre { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public System.Nullable<int> itorden { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> logfecreo { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public System.Nullable<bool> anticipo { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fechaven { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> saldo { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> saldoex { get; set; }

        /// <value>
        /// The nomterpadre.
        /// </value>
        public string nomterpadre { get; set; }

        /// <value>
        /// The clasedoc.
        /// </value>
        public string clasedoc { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> saldoparcial { get; set; }

        /// <value>
        /// The vendedor identifier.
        /// </value>
        public string vendedorID { get; set; }

        /// <value>
        /// The sucursal identifier.
        /// </value>
        public string sucursalID { get; set; }

        /// <value>
        /// The name of the nom sucursal.
        /// </value>
        public string nomsucursal { get; set; }

        /// <value>
        /// The cobrador identifier.
        /// </value>
        public string cobradorID { get; set; }

        /// <value>
        /// The cheque identifier.
        /// </value>
        public System.Nullable<System.Guid> chequeID { get; set; }

        /// <value>
        /// The chequenum.
        /// </value>
        public string chequenum { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.Nullable<System.DateTime> fecheque { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public System.Nullable<int> areadatosID { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public int empresaID { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> SaldoDocumento { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public System.Nullable<int> DocumentoCanceladoPeriodo { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public System.Nullable<int> documentoID { get; set; }

        #endregion Properties
    }
    #endregion Class MoviCXCP_Result
}
