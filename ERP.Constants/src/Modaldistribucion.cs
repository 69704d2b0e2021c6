/*
 * Defines two distribution modes, Preventa and Autoventa, whose codes are the lower-case words
 * 'preventa' and 'autoventa'. Both are created once in the static constructor and added to
 * Coleccion.
 */
namespace ERP.Constants
{
    public sealed class Modaldistribucion
    {
        public Modaldistribucion() {; }

        private static CodNomCollec _Coleccion;
        private static CodNom _preventa;
        private static CodNom _autoventa;

        static Modaldistribucion()
        {
            _Coleccion = new CodNomCollec();
           // Codes are lower case while labels are capitalized.
           _preventa = new CodNom("preventa", "Preventa");
           _autoventa = new CodNom("autoventa", "Autoventa");

            Coleccion.Add(Preventa);
            Coleccion.Add(Autoventa);
        }

        public static CodNomCollec Coleccion
        {
            get { return _Coleccion; }
        }

        public static CodNom Preventa
        {
            get { return _preventa; }
        }
        public static CodNom Autoventa
        {
            get { return _autoventa; }
        }

    }
} 
