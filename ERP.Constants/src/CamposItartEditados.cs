/*
 * Exposes two shared CodNom entries, cantidadpres and vrtotal, whose code and name are the same
 * text. It gathers them into one static collection the first time the type is used, and every
 * caller reads the same instances through the properties.
 */
namespace ERP.Constants
{
    public sealed class CamposItartEditados
    {
         private static CodNomCollec _col = new CodNomCollec();
        private static CodNom _cantidadpres = new CodNom("cantidadpres", "cantidadpres");
        private static CodNom _vrtotal = new CodNom("vrtotal", "vrtotal");

        #region Constructor
        /// <summary>
        /// Inicializacion de los valores y agregar
        /// </summary>
        static CamposItartEditados()
        {
            // Field initializers have already run when this body starts, so Coleccion and both
            // entries exist. Add follows the declaration sequence.
            Coleccion.Add(CamposItartEditados.cantidadpres);
            Coleccion.Add(CamposItartEditados.vrtotal);
           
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
        /// cantidadpres
        /// </summary>
        public static CodNom cantidadpres
        {
            get { return _cantidadpres; }
        }

        /// <summary>
        /// Total
        /// </summary>
        public static CodNom vrtotal
        {
            get { return _vrtotal; }
        }

         #endregion
    }
}
