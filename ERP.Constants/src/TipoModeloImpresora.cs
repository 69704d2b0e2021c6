/*
 * Printer model types: three entries whose codes equal their names. They are built as static
 * fields and added to Coleccion by the static constructor in declaration order.
 */
namespace ERP.Constants
{
    public sealed class TipoModeloImpresora
    {
        private static CodNomCollec _col = new CodNomCollec();

        private static CodNom _Zebra = new CodNom("Zebra", "Zebra");
        private static CodNom _Bixolon = new CodNom("Bixolon", "Bixolon");
        /// <summary>
        /// Each code equals its name exactly, including case, so either string identifies the
        /// entry.
        /// </summary>
        private static CodNom _ESC = new CodNom("ESC", "ESC");



        static TipoModeloImpresora()
        {
            Coleccion.Add(Zebra);
            Coleccion.Add(Bixolon);
            Coleccion.Add(ESC);
        }

        public static CodNomCollec Coleccion
        {
            get { return _col; }
        }
        public static CodNom Zebra
        {
            get { return _Zebra; }
        }
        public static CodNom Bixolon
        {
            get { return _Bixolon; }
        }

        public static CodNom ESC
        {
            get { return _ESC; }
        }

    }
}
