namespace ERP.Constants
{
    /// <summary>
    /// Definición del tipo de concepto fijo
    /// </summary>
    public class TipoConceptoFijo
    {
        #region Variables privadas

        /// <summary>
        /// Nomina uses code "N", and its description covers both a work center and a payroll.
        /// </summary>
        private static CodNomCollec _ColeccionClases = new CodNomCollec();
        private static CodNom _Contrato = new CodNom("C", "Contrato");
        private static CodNom _Nomina = new CodNom("N", "Centro de trabajo o nómina");
        private static CodNom _General = new CodNom("G", "General");

        
        #endregion

        #region Constructor
        /// <summary>
        /// Inicializacion de los valores y agregar
        /// </summary>
        static TipoConceptoFijo()
        {
            // These three Add calls use the property names without a class prefix, which is legal
            // inside the class. The result is the same as with the prefix.
            Coleccion.Add(Contrato);
            Coleccion.Add(Nomina);
            Coleccion.Add(General);
        }

        #endregion


        #region Propiedades

        /// <summary>
        /// Propiedad Coleccion
        /// </summary>
        public static CodNomCollec Coleccion
        {
            get { return _ColeccionClases; }
        }

        /// <summary>
        /// Contrato
        /// </summary>
        public static CodNom Contrato
        {
            get { return _Contrato; }
        }

        /// <summary>
        /// Nomina
        /// </summary>
        public static CodNom Nomina
        {
            get { return _Nomina; }
        }


        /// <summary>
        /// General
        /// </summary>
        public static CodNom General
        {
            get { return _General; }
        }


        #endregion
    }
}
