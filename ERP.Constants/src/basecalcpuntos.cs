namespace ERP.Constants
{
    /// <summary>
    /// Base de cálculo para la asignación de puntos por compra en las facturas
    /// </summary>
    public sealed class Basecalcpuntos
    {
        #region Variables privadas

        /// <summary>
        /// These are the bases for invoice loyalty points. SB computes points on the subtotal and
        /// TO on the total.
        /// </summary>
        private static CodNomCollec _col = new CodNomCollec();
        private static CodNom _Subtotal = new CodNom("SB", "Subtotal de la factura");
        private static CodNom _Total = new CodNom("TO", "Total de la factura");

        #endregion

        #region Constructor
        /// <summary>
        /// Inicializacion de los valores y agregar
        /// </summary>
        static Basecalcpuntos()
        {
            // Subtotal is added before Total.
            Coleccion.Add(Basecalcpuntos.Subtotal);
            Coleccion.Add(Basecalcpuntos.Total);
         }
        #endregion


        #region Propiedades

        /// <summary>
        /// Propiedad Coleccion
        /// </summary>
        public static CodNomCollec Coleccion
        {
            get { return _col; }
        }

        /// <summary>
        /// Subtotal
        /// </summary>
        public static CodNom Subtotal
        {
            get { return _Subtotal; }
        }

        /// <summary>
        /// Total
        /// </summary>
        public static CodNom Total
        {
            get { return _Total; }
        }

        
         #endregion

        #region Metodos

        #endregion
    }
}
