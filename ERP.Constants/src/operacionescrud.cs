/*
 * Defines the four create, read, update and delete operations as shared CodNom entries with
 * one-letter codes "C", "R", "U" and "D" and Spanish labels. All four go into a static collection
 * the first time the type is used. Callers can test an operation through its single entry or by
 * scanning Coleccion.
 */
namespace ERP.Constants
{
    /// <summary>
    /// Definición de las operaciones
    /// </summary>
    public sealed class OperacionesCRUD
    {
        #region Variables privadas

        /// <summary>
        /// Filled once by the static constructor. Coleccion returns this same object to every
        /// caller.
        /// </summary>
        private static CodNomCollec _col = new CodNomCollec();
        private static CodNom _Create = new CodNom("C", "Crear");
        private static CodNom _Read = new CodNom("R", "Leer");
        private static CodNom _Update = new CodNom("U", "Actualizar");
        private static CodNom _Delete = new CodNom("D", "Eliminar");
        #endregion

        #region Constructor
        /// <summary>
        /// Inicializacion de los valores y agregar
        /// </summary>
        static OperacionesCRUD()
        {
            // Added in C, R, U, D order, matching the declarations. Each property read here is
            // already set because field initializers run before this body.
            Coleccion.Add(OperacionesCRUD.Create);
            Coleccion.Add(OperacionesCRUD.Read);
            Coleccion.Add(OperacionesCRUD.Update);
            Coleccion.Add(OperacionesCRUD.Delete);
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
        /// Create
        /// </summary>
        public static CodNom  Create
        {
            get { return _Create; }
        }
        /// <summary>
        /// Read
        /// </summary>
        public static CodNom Read
        {
            get { return _Read; }
        }
        /// <summary>
        /// Update
        /// </summary>
        public static CodNom Update
        {
            get { return _Update; }
        }
        /// <summary>
        /// Delete
        /// </summary>
        public static CodNom Delete
        {
            get { return _Delete; }
        }
         #endregion

        #region Metodos

        #endregion
    }
}
