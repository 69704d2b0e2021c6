/*
 * Print font types "Tipo A" and "Tipo B", each with its code equal to its name. The static
 * constructor adds both to Coleccion.
 */
namespace ERP.Constants
{
    public sealed class TiposFuenteImpresion
    {
        private static CodNomCollec _col = new CodNomCollec();

        /// <summary>
        /// The codes contain a space, which any value compared against them must keep.
        /// </summary>
        private static CodNom _TipoA = new CodNom("Tipo A", "Tipo A");
        private static CodNom _TipoB = new CodNom("Tipo B", "Tipo B");


        static TiposFuenteImpresion()
        {
            Coleccion.Add(TipoA);
            Coleccion.Add(TipoB);
        }

        public static CodNomCollec Coleccion
        {
            get { return _col; }
        }
        public static CodNom TipoA
        {
            get { return _TipoA; }
        }
        public static CodNom TipoB
        {
            get { return _TipoB; }
        }

    }
}
