namespace ERP.Entities.Results
{
    #region Class LogPrecioPendiente_Result
    /// <summary>
    /// Row of a pending price change for one article, price list and presentation. Nullable members
    /// (sel, precioID, documentID, factorpres, confirmado) can come back empty from the stored
    /// report, so callers must test HasValue before use; the decimal and bool members always hold a
    /// value and read as zero or false when unset.
    /// </summary>
    public class LogPrecioPendiente_Result
    {
        #region Constructors
        /// <summary>
        /// Parameterless constructor left in so the row can be created by reflection when the
        /// report results are mapped; every member starts at its type default (null, zero, false,
        /// DateTime.MinValue).
        /// </summary>
        public LogPrecioPendiente_Result()
        {
        }
        #endregion Constructors

        #region Properties

        /// <value>
        /// The sel.
        /// </value>
        public System.Nullable<bool> sel { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public int id { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public System.Nullable<int> precioID { get; set; }

        /// <value>
        /// A DateTime value.
        /// </value>
        public System.DateTime fechahora { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public System.Nullable<int> documentID { get; set; }

        /// <value>
        /// The tipo.
        /// </value>
        public string tipo { get; set; }

        /// <value>
        /// The numero.
        /// </value>
        public string numero { get; set; }

        /// <value>
        /// The tiponumero.
        /// </value>
        public string tiponumero { get; set; }

        /// <value>
        /// The proveedor identifier.
        /// </value>
        public string proveedorID { get; set; }

        /// <value>
        /// The articulo identifier.
        /// </value>
        public string articuloID { get; set; }

        /// <value>
        /// The name of the nom articulo.
        /// </value>
        public string NomArticulo { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public decimal pIva { get; set; }

        /// <value>
        /// The name of the nom list precio.
        /// </value>
        public string NomListPrecio { get; set; }

        /// <value>
        /// The nombrepres.
        /// </value>
        public string nombrepres { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public System.Nullable<int> factorpres { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public decimal costoaplicado { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public decimal precioactual { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public decimal preciomivaactual { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public bool espos { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public decimal putilidadauto { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public decimal precionuevo { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public decimal preciomivanuevo { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public System.Nullable<bool> confirmado { get; set; }

        /// <value>
        /// The tendencia.
        /// </value>
        public string tendencia { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public bool restric { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public int areadatosID { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public int empresaID { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public bool aplazado { get; set; }

        /// <value>
        /// A Decimal value.
        /// </value>
        public decimal pesoarticulo { get; set; }

        /// <value>
        /// A Boolean value.
        /// </value>
        public bool cantpesoarticulo { get; set; }

        #endregion Properties
    }
    #endregion Class LogPrecioPendiente_Result
}
