/*
 * Defines seven job-position types as shared CodNom entries with one-letter codes and Spanish
 * labels, collected in a static collection the first time the type is used. Most codes are the
 * first letter of the label, but two are not, so codes must be looked up rather than guessed from
 * names.
 */
namespace ERP.Constants
{
    /// <summary>
    /// Definición de las tipos de cargos
    /// </summary>
    public sealed class TipoCargo
    {
        #region Variables privadas

        private static CodNomCollec _Coleccion = new CodNomCollec();
        private static CodNom _Directivo = new CodNom("D", "Directivo");
        private static CodNom _Ejecutivo = new CodNom("E", "Ejecutivo");
        private static CodNom _Obrero = new CodNom("O", "Obrero");
        private static CodNom _Profesional = new CodNom("P", "Profesional");
        /// <summary>
        /// Técnico uses "N", not "T". "T" belongs to Otro, so a lookup by "T" gives Otro, not
        /// Técnico.
        /// </summary>
        private static CodNom _Tecnico = new CodNom("N", "Técnico");
        private static CodNom _Asistencial = new CodNom("A", "Asistencial");
        /// <summary>
        /// "O" is already taken by Obrero, so Otro carries "T".
        /// </summary>
        private static CodNom _Otro = new CodNom("T", "Otro");
        #endregion

        #region Constructor
        /// <summary>
        /// Inicializacion de los valores y agregar
        /// </summary>
        static TipoCargo()
        {
            // All seven are added in declaration order. A new position type needs both a field and
            // a line here to appear in Coleccion.
            Coleccion.Add(TipoCargo.Directivo);
            Coleccion.Add(TipoCargo.Ejecutivo);
            Coleccion.Add(TipoCargo.Obrero);
            Coleccion.Add(TipoCargo.Profesional);
            Coleccion.Add(TipoCargo.Tecnico);
            Coleccion.Add(TipoCargo.Asistencial);
            Coleccion.Add(TipoCargo.Otro);
        }
        #endregion


        #region Propiedades

        /// <summary>
        /// Propiedad Coleccion
        /// </summary>
        public static CodNomCollec Coleccion
        {
            // Returns the shared instance, so every caller sees the same collection.
            get { return _Coleccion; }
        }

        /// <summary>
        /// Directivo
        /// </summary>
        public static CodNom Directivo
        {
            get { return _Directivo; }
        }
        /// <summary>
        /// Ejecutivo
        /// </summary>
        public static CodNom Ejecutivo
        {
            get { return _Ejecutivo; }
        }
        /// <summary>
        /// Obrero
        /// </summary>
        public static CodNom Obrero
        {
            get { return _Obrero; }
        }

        /// <summary>
        /// Profesional
        /// </summary>
        public static CodNom Profesional
        {
            get { return _Profesional; }
        }

        /// <summary>
        /// Tecnico
        /// </summary>
        public static CodNom Tecnico
        {
            get { return _Tecnico; }
        }

        /// <summary>
        /// Asistencial
        /// </summary>
        public static CodNom Asistencial
        {
            get { return _Asistencial; }
        }
        /// <summary>
        /// Otro
        /// </summary>
        public static CodNom Otro
        {
            get { return _Otro; }
        }

        #endregion
    }
}
