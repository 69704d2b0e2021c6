namespace ERP.Constants
{
    /// <summary>
    /// Definición de los tipos de TipoVinculacion
    /// </summary>
    public sealed class TipoVinculacion
    {
        #region Variables privadas

        /// <summary>
        /// There are two contract kinds, coded "1" and "2". The same digits appear as codes in
        /// TipoCotizante and SubTipoCotizante.
        /// </summary>
        private static CodNomCollec _Coleccion = new CodNomCollec();
        private static CodNom _TerminoFijo = new CodNom("1", "Término fijo");
        private static CodNom _TerminoIndefinido = new CodNom("2", "Termino indefinido");
        #endregion

        #region Constructor
        /// <summary>
        /// Inicializacion de los valores y agregar
        /// </summary>
        static TipoVinculacion()
        {
            // Term-fixed comes first, then indefinite.
            Coleccion.Add(TipoVinculacion.TerminoFijo);
            Coleccion.Add(TipoVinculacion.TerminoIndefinido);
        }
        #endregion


        #region Propiedades

        /// <summary>
        /// Propiedad Coleccion
        /// </summary>
        public static CodNomCollec Coleccion
        {
            get { return _Coleccion; }
        }

        /// <summary>
        /// TerminoFijo
        /// </summary>
        public static CodNom TerminoFijo
        {
            get { return _TerminoFijo; }
        }
        /// <summary>
        /// TerminoIndefinido
        /// </summary>
        public static CodNom TerminoIndefinido
        {
            get { return _TerminoIndefinido; }
        }
        #endregion
    }
}
