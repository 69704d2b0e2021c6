/*
 * Item types as shared CodNom entries with one-letter codes. Ten entries are built as static
 * fields and each has a property, but the static constructor adds only four of them to Coleccion:
 * item, service, kit and production kit. Code that walks Coleccion never sees the other six, which
 * can be reached only through their own properties.
 */
using ERP.Constants;

namespace ERP.Constants
{
    public sealed class TiposArticulo
    {
        private static CodNomCollec _col = new CodNomCollec();

        private static CodNom _Articulo = new CodNom("A", "Artículo");
        private static CodNom _Servicio = new CodNom("S", "Servicio");
        private static CodNom _Kit = new CodNom("K", "Kit");
        /// <summary>
        /// "P" for production kit and "Q" for non-inventory items do not follow the initials of
        /// their names, so codes cannot be derived from names.
        /// </summary>
        private static CodNom _KitProduccion = new CodNom("P", "Kit de producción");
        private static CodNom _ArtNoinventariable = new CodNom("Q", "Artículo no inventariable");
        private static CodNom _PorcentajeDescuento = new CodNom("D", "Porcentaje de descuento");
        private static CodNom _Bono = new CodNom("B", "Bono");
        private static CodNom _BonoSodexo = new CodNom("X", "Bono sodexo");

        private static CodNom _CuentaBancaria = new CodNom("C", "Cuenta Bancaria");
        private static CodNom _TiempoAire = new CodNom("T", "Tiempo as aire");

        /// <summary>
        /// Only these four entries go into Coleccion. Any of the other six added here would join
        /// them, and its code would then sit beside "A", "S", "K" and "P".
        /// </summary>
        static TiposArticulo()
        {
            Coleccion.Add(Articulo);
            Coleccion.Add(Servicio);
            Coleccion.Add(Kit);
            Coleccion.Add(KitProduccion);

        }

        public static CodNomCollec Coleccion
        {
            get { return _col; }
        }
        public static CodNom Articulo
        {
            get { return _Articulo; }
        }
        public static CodNom Servicio
        {
            get { return _Servicio; }
        }
        public static CodNom Kit
        {
            get { return _Kit; }
        }
        public static CodNom KitProduccion
        {
            get { return _KitProduccion; }
        }

        public static CodNom ArticuloNoinventariable
        {
            get { return _ArtNoinventariable; }
        }

        public static CodNom PorcentajeDescuento
        {
            get { return _PorcentajeDescuento; }
        }

        public static CodNom Bono
        {
            get { return _Bono; }
        }
        public static CodNom BonoSodexo
        {
            get { return _BonoSodexo; }
        }
        public static CodNom CuentaBancaria
        {
            get { return _CuentaBancaria; }
        }
        public static CodNom TiempoAire
        {
            get { return _TiempoAire; }
        }
    }
}
