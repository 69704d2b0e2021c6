/*
 * Service directions for items, sale ("V") or purchase ("C"). They are shared as static CodNom
 * entries and added to Coleccion in that order when the type initializes.
 */
namespace ERP.Constants
{
    public sealed class TiposServicioArt
    {
        private static CodNomCollec _col = new CodNomCollec();

        private static CodNom _Venta = new CodNom("V", "Venta");
        /// <summary>
        /// "C" is also a code in other catalogs here, so it means purchase only within this class.
        /// </summary>
        private static CodNom _Compra = new CodNom("C", "Compra");


        static TiposServicioArt()
        {
            Coleccion.Add(Venta);
            Coleccion.Add(Compra);

        }

        public static CodNomCollec Coleccion
        {
            get { return _col; }
        }
        public static CodNom Venta
        {
            get { return _Venta; }
        }
        public static CodNom Compra
        {
            get { return _Compra; }
        }
    }
}
