/*
 * Device profiles for seller, manager and coordinator, each with a two-letter code and gathered
 * into Coleccion. Two checks classify a raw profile code.
 */
namespace ERP.Constants
{
    public sealed class PerfilDispositivo
    {
        private static CodNomCollec _col = new CodNomCollec();

        private static CodNom _Vendedor = new CodNom("VE", "Vendedor");
        private static CodNom _Gerente = new CodNom("GE", "Gerente");
        private static CodNom _Coordinador = new CodNom("CO", "Coordinador");

        static PerfilDispositivo()
        {
            Coleccion.Add(Vendedor);
            Coleccion.Add(Gerente);
            Coleccion.Add(Coordinador);
        }

        public static CodNomCollec Coleccion
        {
            get { return _col; }
        }
        public static CodNom Vendedor
        {
            get { return _Vendedor; }
        }
        public static CodNom Gerente
        {
            get { return _Gerente; }
        }
        public static CodNom Coordinador
        {
            get { return _Coordinador; }
        }

        /// <summary>
        /// True only for "GE" or "CO". The comparison is exact and case-sensitive, so "ge" or null
        /// gives false.
        /// </summary>
        public static bool EsPerfilGerencial(string perfil)
        {
            return perfil == Gerente.Codigo || perfil == Coordinador.Codigo;
        }

        /// <summary>
        /// True for "VE" or "CO", so a coordinator passes both this check and EsPerfilGerencial,
        /// while "GE" passes only the other one.
        /// </summary>
        public static bool EsPerfilVentas(string perfil)
        {
            return perfil == Vendedor.Codigo || perfil == Coordinador.Codigo;
        }
    }
}
