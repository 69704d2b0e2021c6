/*
 * Control sheet types with two-letter codes, warehouse legalization "LA" and cash legalization
 * "LC". The static constructor adds them to Coleccion in that order. The getters qualify the
 * backing fields with the class name but return the same shared instances.
 */
namespace ERP.Constants
{
    public sealed class TiposControlPlanilla
    {
        private static CodNomCollec _ColeccionClases = new CodNomCollec();

        private static CodNom _LegalizacionAlmacen = new CodNom("LA", "Legalización almacén");
        private static CodNom _LegalizacionCaja = new CodNom("LC", "Legalización caja");
        static TiposControlPlanilla()
        {
            Coleccion.Add(LegalizacionAlmacen);
            Coleccion.Add(LegalizacionCaja);

        }

        public static CodNomCollec Coleccion
        {
            get { return TiposControlPlanilla._ColeccionClases; }
        }
        public static CodNom LegalizacionAlmacen
        {
            get { return TiposControlPlanilla._LegalizacionAlmacen; }
        }
        public static CodNom LegalizacionCaja
        {
            get { return TiposControlPlanilla._LegalizacionCaja; }
        }
    }
}
