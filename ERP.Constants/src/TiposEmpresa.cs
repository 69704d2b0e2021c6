/*
 * Company types, principal ("P") or branch ("S"). Both are created as shared static entries and
 * placed in Coleccion when the type is first used, so any caller reading Coleccion sees both.
 */
namespace ERP.Constants
{
    public sealed class TiposEmpresa
    {
        private static CodNomCollec _ColeccionTipos = new CodNomCollec();

        private static CodNom _Principal = new CodNom("P", "Principal");
        private static CodNom _Sucursal = new CodNom("S", "Sucursal");


        static TiposEmpresa()
        {
            Coleccion.Add(Principal);
            Coleccion.Add(Sucursal);

        }

        public static CodNomCollec Coleccion
        {
            get { return _ColeccionTipos; }
        }
        public static CodNom Principal
        {
            get { return _Principal; }
        }
        public static CodNom Sucursal
        {
            get { return _Sucursal; }
        }

    }
}
