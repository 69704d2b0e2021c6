namespace ERP.Constants
{
    /// <summary>
    /// Tipos de periodo de nómina 
    /// </summary>
    public sealed class TipoPeriodonomina
    {
        #region Variables privadas

        /// <summary>
        /// Facturacion uses code "C", not "F". Its description belongs to invoicing, even though
        /// this is a payroll period list.
        /// </summary>
        private static CodNomCollec _col = new CodNomCollec();
        private static CodNom _Nomina = new CodNom("N", "Nomina");
        private static CodNom _Facturacion = new CodNom("C", "Facturacion");
         #endregion

        #region Constructor
        /// <summary>
        /// Inicializacion de los valores y agregar
        /// </summary>
        static TipoPeriodonomina()
        {
            // Only two period types exist. N is added before C.
            Coleccion.Add(TipoPeriodonomina.Nomina);
            Coleccion.Add(TipoPeriodonomina.Facturacion);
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
        /// Nomina
        /// </summary>
        public static CodNom   Nomina
        {
            get { return _Nomina; }
        }
        /// <summary>
        /// Facturacion
        /// </summary>
        public static CodNom Facturacion
        {
            get { return _Facturacion; }
        }
         #endregion

        #region Metodos

        #endregion
    }
}
