using ERP;

namespace ERP.Constants
{
    /// <summary>
    /// Two entries, with the codes "M" and "F". Only these two are added to Coleccion.
    /// </summary>
    public sealed class Sexos
    {
        /// <summary>
        /// Colección
        /// </summary>
        static CodNomCollec _col = new CodNomCollec();

        /// <summary>
        /// Colección
        /// </summary>
        public static CodNomCollec Coleccion { get { return Sexos._col; } }

        /// <summary>
        /// Masculino
        /// </summary>
        static CodNom _Masculino = new CodNom("M", "Masculino", null, null);

        /// <summary>
        /// Masculino
        /// </summary>
        public static CodNom Masculino { get { return Sexos._Masculino; } }

        /// <summary>
        /// Femenino
        /// </summary>
        static CodNom _Femenino = new CodNom("F", "Femenino", null, null);

        /// <summary>
        /// Femenino
        /// </summary>
        public static CodNom Femenino { get { return Sexos._Femenino; } }

        /// <summary>
        /// Constructor
        /// </summary>
        static Sexos()
        {
            // Masculino is added first and Femenino second. This is the order callers see when
            // they iterate Coleccion.
            Sexos.Coleccion.Add(Sexos.Masculino);
            Sexos.Coleccion.Add(Sexos.Femenino);
        }

    }
}
