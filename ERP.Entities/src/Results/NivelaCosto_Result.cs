namespace ERP.Entities.Results
{
    #region Class NivelaCosto_Result
    /// <summary>
    /// Row of the inventory cost levelling report by article and warehouse (bodegaID). All cost and
    /// quantity figures are nullable; difcostouni and difcostototal read null when the report gives
    /// no value, so treat null and zero as separate cases before posting any adjustment.
    /// </summary>
    public class NivelaCosto_Result
    {
        #region Constructors
        /// <summary>
        /// Parameterless for result mapping.
        /// </summary>
        public NivelaCosto_Result()
        {
        }
        #endregion Constructors

        #region Properties

        /// <value>
        /// The articulo identifier.
        /// </value>
        public string articuloID { get; set; }

        /// <value>
        /// The name of the nom articulo.
        /// </value>
        public string nomarticulo { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> saldocosto { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> saldocant { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> costoprom { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> vrultcostonetorelativo { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> difcostouni { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> difcostototal { get; set; }

        /// <value>
        /// The bodega identifier.
        /// </value>
        public string bodegaID { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public int areadatosID { get; set; }

        /// <value>
        /// The name of the nombod.
        /// </value>
        public string nombod { get; set; }

        /// <value>
        /// The name of the nom areadatos.
        /// </value>
        public string nomareadatos { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public System.Nullable<decimal> salcosestimado { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public int empresaID { get; set; }

        #endregion Properties
    }
    #endregion Class NivelaCosto_Result
}
