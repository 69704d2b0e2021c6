/*
 * Promotion kinds with one-letter codes: discounts "D", points "P", in-kind "E", manual-discount
 * cap "T" and draws "S". Field initializers create the collection and entries, then the static
 * constructor adds all five to Coleccion in that order.
 */
namespace ERP.Constants
{
    public class TipoPromocion
    {
        private static CodNomCollec _ColeccionClases = new CodNomCollec();

        private static CodNom _Descuentos = new CodNom("D", "Descuentos");
        private static CodNom _Puntos = new CodNom("P", "Puntos");
        private static CodNom _Especie = new CodNom("E", "Especie");
        /// <summary>
        /// "T" marks a limit on manual discounts rather than something the promotion grants, yet it
        /// sits in the same Coleccion as the other kinds.
        /// </summary>
        private static CodNom _TopeDtoManual = new CodNom("T", "Tope para descuento manual");
        private static CodNom _Sorteos = new CodNom("S", "Sorteos");

        static TipoPromocion()
        {
            Coleccion.Add(Descuentos);
            Coleccion.Add(Puntos);
            Coleccion.Add(Especie);
            Coleccion.Add(TopeDtoManual);
            Coleccion.Add(Sorteos);
        }


        public static CodNomCollec Coleccion
        {
            get { return _ColeccionClases; }
        }
        public static CodNom Descuentos
        {
            get { return _Descuentos; }
        }
        public static CodNom Puntos
        {
            get { return _Puntos; }
        }
        public static CodNom Especie
        {
            get { return _Especie; }
        }
        public static CodNom TopeDtoManual
        {
            get { return _TopeDtoManual; }
        }
        public static CodNom Sorteos
        {
            get { return _Sorteos; }
        }
    }
}
