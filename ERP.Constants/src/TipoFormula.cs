/*
 * Formula types with one entry, commissions with code "C". It is built by a field initializer and
 * added to Coleccion when the static constructor runs, and the getters return the shared static
 * instances.
 */
using ERP.Constants;

namespace ERP.Constants
{
    public class TipoFormula
    {
        private static CodNomCollec _col = new CodNomCollec();

        private static CodNom _Comisiones = new CodNom("C", "Comisiones");

        static TipoFormula()
        {

            Coleccion.Add(Comisiones);

        }

        public static CodNomCollec Coleccion
        {
            get { return TipoFormula._col; }
        }

        public static CodNom Comisiones
        {
            get { return TipoFormula._Comisiones; }
        }
    }
}
