namespace ERP.Entities.Results
{
    /// <summary>
    /// FactorPres defaults to 1, so a row whose factor is never set still converts the quantity
    /// unchanged.
    /// </summary>
    public class PediprovdetCantidadBodegaOrdenCompraResult
    {
        /// <summary>
        /// A default of 1 rather than 0 means multiplying by the factor never zeroes a quantity by
        /// accident. The setter accepts any value, including 0 or a negative.
        /// </summary>
        private int _factorPres = 1;

        /// <summary>
        /// Bodega
        /// </summary>
        public string BodegaID { get; set; }
        /// <summary>
        /// Bodega de origen
        /// </summary>
        public string BodegaOrigenID { get; set; }
        /// <summary>
        /// Cantidad disponible en inventarios
        /// </summary>
        public decimal CantidadPres { get; set; }
        /// <summary>
        /// Presentación del artículo
        /// </summary>
        public string Presentacion { get; set; }
        /// <summary>
        /// Factor de la presentación
        /// </summary>
        public int FactorPres
        {
            get { return _factorPres; }
            set { _factorPres = value; }
        }

        /// <summary>
        /// Código de barras de la presentación
        /// </summary>
        public string CodBarras { get; set; }

        /// <summary>
        /// An empty constructor; the field initialiser still sets the factor to 1.
        /// </summary>
        public PediprovdetCantidadBodegaOrdenCompraResult()
        {

        }
    }
}
