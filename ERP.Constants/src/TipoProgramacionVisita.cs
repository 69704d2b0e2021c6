/*
 * Visit scheduling kinds, periodic ("P") or one-time ("U"). Each is built once as a shared CodNom
 * instance and added to Coleccion in that order when the type initializes.
 */
namespace ERP.Constants
{
    public sealed class TipoProgramacionVisita
    {
        private static CodNomCollec _col = new CodNomCollec();

        private static CodNom _Periodica = new CodNom("P", "Periodica");
        private static CodNom _UnaVez = new CodNom("U", "Una vez");

        static TipoProgramacionVisita()
        {
            Coleccion.Add(Periodica);
            Coleccion.Add(UnaVez);
        }

        public static CodNomCollec Coleccion
        {
            get { return _col; }
        }
        public static CodNom Periodica
        {
            get { return _Periodica; }
        }
        public static CodNom UnaVez
        {
            get { return _UnaVez; }
        }
    }
}
