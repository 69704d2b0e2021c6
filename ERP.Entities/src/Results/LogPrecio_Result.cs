namespace ERP.Entities.Results
{
    #region Class LogPrecio_Result
    /// <summary>
    /// One entry of the price change log. valoranterior and cantanterior are nullable while
    /// valornuevo and cantnuevo are not, so a row may carry a new value with no previous one, and
    /// code comparing old and new values must handle the missing side.
    /// </summary>
    public class LogPrecio_Result
    {
        #region Constructors
        /// <summary>
        /// Kept parameterless so result mapping can build the row before filling its properties.
        /// </summary>
        public LogPrecio_Result()
        {
        }
        #endregion Constructors

        #region Properties

        /// <value>
        /// An Int32 value.
        /// </value>
        public int id { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public System.Nullable<int> precioID { get; set; }

        /// <value>
        /// The articulo identifier.
        /// </value>
        public string articuloID { get; set; }

        /// <value>
        /// The nomlistprecio.
        /// </value>
        public string nomlistprecio { get; set; }

        /// <value>
        /// The nompresentacion.
        /// </value>
        public string nompresentacion { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public bool espos { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.DateTime fechahora { get; set; }

        /// <value>
        /// The evento.
        /// </value>
        public string evento { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> valoranterior { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public decimal valornuevo { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> cantanterior { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public decimal cantnuevo { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public int empresaID { get; set; }

        #endregion Properties
    }
    #endregion Class LogPrecio_Result
}
