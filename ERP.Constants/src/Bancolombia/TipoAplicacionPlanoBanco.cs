/*
 * Exposes the three application times for the Bancolombia payment file, each a one-letter code (I,
 * M, N) with a description. A CodNomCollec is filled by the static constructor in that order,
 * after every field is assigned.
 */
namespace ERP.Constants.Bancolombia
{
    /// <summary>
    /// Indica los tipos de aplicación permitidos en el plano de
    /// pagos del banco Bancolombia
    /// </summary>
    public sealed class TipoAplicacionPlanoBanco
    {
        private static CodNomCollec _col;
        private static CodNom _Inmediato;
        private static CodNom _MedioDia;
        private static CodNom _Noche;

        static TipoAplicacionPlanoBanco()
        {
            _col = new CodNomCollec();
            _Inmediato = new CodNom("I", "Inmediato");
            _MedioDia = new CodNom("M", "Medio día");
            _Noche = new CodNom("N", "Noche");

            // These Add calls run after the assignments, so no null reaches the collection.
            Coleccion.Add(Inmediato);
            Coleccion.Add(MedioDia);
            Coleccion.Add(Noche);
        }

        public static CodNomCollec Coleccion { get { return _col; } }

        public static CodNom Inmediato { get { return _Inmediato; } }

        public static CodNom MedioDia { get { return _MedioDia; } }

        public static CodNom Noche { get { return _Noche; } }
    }
}
