/*
 * Defines two price calculation methods, Rentabilidad with code 'Rentab' and Utilidad with code
 * 'Utili'. Both are created once in the static constructor and added to Coleccion in that order.
 */
namespace ERP.Constants
{
    public sealed class metodocalcPrecio
    {
        public metodocalcPrecio() {; }

        private static CodNomCollec _Coleccion;
        private static CodNom _Rentabilidad;
        private static CodNom _Utilidad;

        static metodocalcPrecio()
        {
            _Coleccion = new CodNomCollec();
           // Codes are shortened forms of the labels, so the code text is 'Rentab' or 'Utili', not
           // the full word.
           _Rentabilidad = new CodNom("Rentab", "Rentabilidad");
           _Utilidad = new CodNom("Utili", "Utilidad");

            Coleccion.Add(Rentabilidad);
            Coleccion.Add(Utilidad);
        }

        public static CodNomCollec Coleccion
        {
            get { return _Coleccion; }
        }

        public static CodNom Rentabilidad
        {
            get { return _Rentabilidad; }
        }
        public static CodNom Utilidad
        {
            get { return _Utilidad; }
        }

    }
} 
