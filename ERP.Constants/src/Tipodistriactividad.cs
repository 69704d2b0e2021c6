/*
 * Defines four CodNom values with two-letter codes: CC and CU for the two checking activities, and
 * SC and SU for the two separating activities. Each is returned by a read-only static property,
 * and the static constructor adds all four to the shared Coleccion in declaration order.
 */
using ERP;

namespace ERP.Constants
{
    public sealed class Tipodistriactividad
    {
        private static CodNomCollec _Coleccion = new CodNomCollec();

        public static CodNomCollec Coleccion
        {
            get { return Tipodistriactividad._Coleccion; }
        }

        private static CodNom _ChequeoCaja = new CodNom("CC", "Chequeo de caja", null, null);

        public static CodNom ChequeoCaja
        {
            get { return Tipodistriactividad._ChequeoCaja; }
        }

        private static CodNom _ChequeoUnidad = new CodNom("CU", "Chequeo de unidad", null, null);

        public static CodNom ChequeoUnidad
        {
            get { return Tipodistriactividad._ChequeoUnidad; }
        }

        /// <summary>
        /// The field is named _Caja but is exposed as SeparaCaja. Its code SC pairs with SU for
        /// SeparaUnidad, just as CC pairs with CU.
        /// </summary>
        private static CodNom _Caja = new CodNom("SC", "Separado de caja", null, null);

        public static CodNom SeparaCaja
        {
            get { return Tipodistriactividad._Caja; }
        }

        private static CodNom _SeparaUnidad = new CodNom("SU", "Separado de Unidad", null, null);

        public static CodNom SeparaUnidad
        {
            get { return Tipodistriactividad._SeparaUnidad; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        static Tipodistriactividad()
        {
            Tipodistriactividad.Coleccion.Add(Tipodistriactividad.ChequeoCaja);
            Tipodistriactividad.Coleccion.Add(Tipodistriactividad.ChequeoUnidad);
            Tipodistriactividad.Coleccion.Add(Tipodistriactividad.SeparaCaja);
            Tipodistriactividad.Coleccion.Add(Tipodistriactividad.SeparaUnidad);
        }

    }
}
