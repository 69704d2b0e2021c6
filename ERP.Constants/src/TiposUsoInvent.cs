/*
 * Inventory uses with one-letter codes: transfer to branches, goods in, goods out and goods set
 * aside. The static constructor adds all four to Coleccion. Each name ends with its own code in
 * parentheses, e.g. "Ingreso m/cia  (I)" for code "I".
 */
namespace ERP.Constants
{
    public class TiposUsoInvent
    {
        private static CodNomCollec _Coleccion = new CodNomCollec();

        /// <summary>
        /// The names hold two spaces before the parenthesis, and text compared against a name must
        /// keep them.
        /// </summary>
        private static CodNom _TrasladarMciaSucursales = new CodNom("T", "Trasladar m/cia a sucursales  (T)");
        private static CodNom _IngresoMcia = new CodNom("I", "Ingreso m/cia  (I)");
        private static CodNom _RetiroMcia = new CodNom("R", "Retiro m/cia  (R)");
        private static CodNom _SeparadosMcia = new CodNom("S", "Separados de m/cia  (S)");

        static TiposUsoInvent()
        {
            Coleccion.Add(TrasladarMciaSucursales);
            Coleccion.Add(IngresoMcia);
            Coleccion.Add(RetiroMcia);
            Coleccion.Add(SeparadosMcia);
        }

        public static CodNomCollec Coleccion
        {
            get { return _Coleccion; }
        }
        public static CodNom TrasladarMciaSucursales
        {
            get { return _TrasladarMciaSucursales; }
        }
        public static CodNom IngresoMcia
        {
            get { return _IngresoMcia; }
        }
        public static CodNom RetiroMcia
        {
            get { return _RetiroMcia; }
        }
        public static CodNom SeparadosMcia
        {
            get { return _SeparadosMcia; }
        }
    }
}
