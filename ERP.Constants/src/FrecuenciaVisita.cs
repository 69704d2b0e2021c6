/*
 * Offers five visit frequencies as CodNom values whose code and name are the same word, except
 * UnaVez, which is named "Una vez"; all are set up once by the static constructor. Coleccion
 * receives four of them, Diario, Semanal, Mensual and UnaVez, in that order.
 */
namespace ERP.Constants
{
    /// <summary>
    /// Frecuencia visita
    /// </summary>
    public sealed class FrecuenciaVisita
    {
        public static CodNomCollec Coleccion { get { return _col; } }

        public static CodNom Diario { get { return _Diario; } }
        public static CodNom Semanal { get { return _Semanal; } }
        public static CodNom Mensual { get { return _Mensual; } }
        public static CodNom Anual { get { return _Anual; } }
        public static CodNom UnaVez { get { return _UnaVez; } }

        /// <summary>
        /// Frecuencia visita
        /// </summary>
        static FrecuenciaVisita()
        {
            _col = new CodNomCollec();
            _Diario = new CodNom("Diario", "Diario");
            _Semanal = new CodNom("Semanal", "Semanal");
            _Mensual = new CodNom("Mensual", "Mensual");
            _Anual = new CodNom("Anual", "Anual");
            _UnaVez = new CodNom("UnaVez", "Una vez");

            // Each Add goes through Coleccion, which reads _col, so _col has to be assigned first;
            // otherwise every Add would be called on null.
            Coleccion.Add(Diario);
            Coleccion.Add(Semanal);
            Coleccion.Add(Mensual);
            Coleccion.Add(UnaVez);
        }

        private static CodNomCollec _col;
        private static CodNom _Diario;
        private static CodNom _Semanal;
        private static CodNom _Mensual;
        private static CodNom _Anual;
        private static CodNom _UnaVez;
    }
}
