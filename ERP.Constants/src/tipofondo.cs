/*
 * Defines five social security fund types as shared CodNom entries with one-letter codes and
 * Spanish labels, loaded into one static collection the first time the type is used.
 */
namespace ERP.Constants
{
    /// <summary>
    /// Definición de las tipos de fondos
    /// </summary>
    public sealed class TipoFondo
    {
        #region Variables privadas

        private static CodNomCollec _Coleccion = new CodNomCollec();
        private static CodNom _Salud = new CodNom("S", "Salud");
        private static CodNom _Pension = new CodNom("P", "Pension");
        /// <summary>
        /// The field is spelled _Censantias, but it is exposed through the property Cesantias,
        /// which is the name callers use.
        /// </summary>
        private static CodNom _Censantias = new CodNom("C", "Cesantias");
        /// <summary>
        /// Caja is coded "J" because "C" is already Cesantias, so this code is not the first letter
        /// of the label.
        /// </summary>
        private static CodNom _Caja = new CodNom("J", "Caja");
        private static CodNom _ARP = new CodNom("A", "ARP");
 
        #endregion

        #region Constructor
        /// <summary>
        /// Inicializacion de los valores y agregar
        /// </summary>
        static TipoFondo()
        {
            // All five entries are added in declaration order, which gives the code sequence S, P,
            // C, J, A.
            Coleccion.Add(TipoFondo.Salud);
            Coleccion.Add(TipoFondo.Pension);
            Coleccion.Add(TipoFondo.Cesantias);
            Coleccion.Add(TipoFondo.Caja);
            Coleccion.Add(TipoFondo.ARP);
        }
        #endregion


        #region Propiedades

        /// <summary>
        /// Propiedad Coleccion
        /// </summary>
        public static CodNomCollec Coleccion
        {
            // Returns the shared instance itself, not a copy.
            get { return _Coleccion; }
        }

        /// <summary>
        /// Salud
        /// </summary>
        public static CodNom Salud
        {
            get { return _Salud; }
        }
        /// <summary>
        /// Pension
        /// </summary>
        public static CodNom Pension
        {
            get { return _Pension; }
        }
        /// <summary>
        /// Cesantias
        /// </summary>
        public static CodNom Cesantias
        {
            get { return _Censantias; }
        }
        

        /// <summary>
        /// Caja
        /// </summary>
        public static CodNom Caja
        {
            get { return _Caja; }
        }
   
        /// <summary>
        /// ARP
        /// </summary>
        public static CodNom ARP
        {
            get { return _ARP; }
        }

        #endregion
    }
}
