/*
 * Exposes the A, B and C classifications as three static CodNom values whose codes are the letters
 * themselves, and collects them in Coleccion. The static constructor assigns the fields before
 * adding them, so the collection receives the three property values in A, B, C order.
 */
namespace ERP.Constants.WMS
{
    /// <summary>
    /// Representa a la clase de clasificaciones A, B y C
    /// </summary>
    public sealed class ClasificacionesABC
    {
        private static CodNomCollec _Coleccion;
        private static CodNom _ClasificaA;
        private static CodNom _ClasificaB;
        private static CodNom _ClasificaC;

        static ClasificacionesABC()
        {
            _Coleccion = new CodNomCollec();
            _ClasificaA = new CodNom("A", "Clasificación A");
            _ClasificaB = new CodNom("B", "Clasificación B");
            _ClasificaC = new CodNom("C", "Clasificación C");
            
            Coleccion.Add(ClasificaA);
            Coleccion.Add(ClasificaB);
            Coleccion.Add(ClasificaC);
        }

        public static CodNomCollec Coleccion { get { return _Coleccion; } }

        public static CodNom ClasificaA { get { return _ClasificaA; } }

        public static CodNom ClasificaB { get { return _ClasificaB; } }

        public static CodNom ClasificaC { get { return _ClasificaC; } }

    }
}
