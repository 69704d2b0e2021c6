/*
 * Two connection profiles whose code equals the name, "publico" and "privado". Each is created
 * once for the type and added to the shared Coleccion by the static constructor.
 */
namespace ERP.Constants
{
    public sealed class PerfilConexionLicencia
    {
        private static CodNomCollec _col = new CodNomCollec();
        private static CodNom _publico = new CodNom("publico", "publico");
        private static CodNom _privado = new CodNom("privado", "privado");


        static PerfilConexionLicencia()
        {
            Coleccion.Add(Publico);
            Coleccion.Add(Privado);
        }

        public static CodNomCollec Coleccion
        {
            get { return _col; }
        }
        public static CodNom Publico
        {
            get { return _publico; }
        }
        public static CodNom Privado
        {
            get { return _privado; }
        }
    }
}
