/*
 * Loyalty types, with a single entry: points, code "P", placed in Coleccion by the static
 * constructor.
 */
namespace ERP.Constants
{
    public sealed class TipoFidelizacion
    {
        private static CodNomCollec _ColeccionTipoFideliza = new CodNomCollec();
        /// <summary>
        /// The same code "P" appears in other catalogs here, so a code alone does not say which
        /// catalog it came from.
        /// </summary>
        private static CodNom _Puntos = new CodNom("P", "Puntos");


        static TipoFidelizacion()
        {
            Coleccion.Add(Puntos);
        }

        public static CodNomCollec Coleccion
        {
            get { return _ColeccionTipoFideliza; }
        }
        public static CodNom Puntos
        {
            get { return _Puntos; }
        }

    }
}
