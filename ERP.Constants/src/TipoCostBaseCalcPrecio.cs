/*
 * Declares three CodNom values, coded UCN, CP and LPRE, for the cost basis used in price
 * calculation. Each is exposed through a read-only static property, and all three are added to the
 * shared Coleccion in declaration order when the type initializer runs.
 */
using ERP;

namespace ERP.Constants
{
    public sealed class TipoCostBaseCalcPrecio
    {
        private static CodNomCollec _Coleccion = new CodNomCollec();

        public static CodNomCollec Coleccion
        {
            get { return TipoCostBaseCalcPrecio._Coleccion; }
        }

        /// <summary>
        /// The codes in this class are two to four letters long, so code that compares or stores
        /// them cannot assume a single character.
        /// </summary>
        private static CodNom _UltCostCompraNeto = new CodNom("UCN", "Último costo compra neto", null, null);

        public static CodNom UltCostCompraNeto
        {
            get { return TipoCostBaseCalcPrecio._UltCostCompraNeto; }
        }

        private static CodNom _CostoPromedio = new CodNom("CP", "Costo promedio ponderado", null, null);

        public static CodNom CostoPromedio
        {
            get { return TipoCostBaseCalcPrecio._CostoPromedio; }
        }

        private static CodNom _ListaDePrecios = new CodNom("LPRE", "Lista de precios", null, null);

        public static CodNom ListaDePrecios
        {
            get { return TipoCostBaseCalcPrecio._ListaDePrecios; }
        }

        static TipoCostBaseCalcPrecio()
        {
            TipoCostBaseCalcPrecio.Coleccion.Add(TipoCostBaseCalcPrecio.UltCostCompraNeto);
            TipoCostBaseCalcPrecio.Coleccion.Add(TipoCostBaseCalcPrecio.CostoPromedio);
            TipoCostBaseCalcPrecio.Coleccion.Add(TipoCostBaseCalcPrecio.ListaDePrecios);
        }
        
    }


   
}
