/*
 * Concept types with one-letter codes, seven in all, built once as shared CodNom entries and added
 * to Coleccion by the static constructor. Five names end with a (CR) or (DB) marker, while
 * prorating costs and the exchange-difference adjustment carry none.
 */
namespace ERP.Constants
{
    public sealed class TiposConcepto
    {
        private static CodNomCollec _ColeccionTipos = new CodNomCollec();

        private static CodNom _Ingresos = new CodNom("I", "Ingresos (CR)");
        /// <summary>
        /// Each discount entry carries the opposite marker to the entry it discounts. Income "I" is
        /// (CR) and its discount "A" is (DB); expenses "R" are (DB) and their discount "B" is (CR).
        /// </summary>
        private static CodNom _DescuentoAIngresos = new CodNom("A", "Descuento a ingresos (DB)");
        private static CodNom _EgresosGastos = new CodNom("R", "Egresos o gastos (DB)");
        private static CodNom _DescuentoAEgresosGastos = new CodNom("B", "Descuento a egresos o gastos (CR)");
        private static CodNom _AjusteNotaIvenAuto = new CodNom("N", "Ajuste Nota Inventarios Auto (CR)");
        private static CodNom _ProrratCostos = new CodNom("F", "Prorrateo costos");
        private static CodNom _AjusteDifEnCambio = new CodNom("D", "Ajuste diferencia en cambio");


        /// <summary>
        /// The add order differs from the declaration order: ProrratCostos ("F") goes in before
        /// AjusteNotaIvenAuto ("N"). Any listing that follows Coleccion's order therefore shows
        /// prorating before the note adjustment.
        /// </summary>
        static TiposConcepto()
        {
            Coleccion.Add(Ingresos);
            Coleccion.Add(DescuentoAIngresos);
            Coleccion.Add(EgresosGastos);
            Coleccion.Add(DescuentoAEgresosGastos);
            Coleccion.Add(ProrratCostos);
            Coleccion.Add(AjusteNotaIvenAuto);
            Coleccion.Add(AjusteDifEnCambio);
        }

        public static CodNomCollec Coleccion
        {
            get { return _ColeccionTipos; }
        }
        public static CodNom Ingresos
        {
            get { return _Ingresos; }
        }
        public static CodNom DescuentoAIngresos
        {
            get { return _DescuentoAIngresos; }
        }
        public static CodNom EgresosGastos
        {
            get { return _EgresosGastos; }
        }
        public static CodNom DescuentoAEgresosGastos
        {
            get { return _DescuentoAEgresosGastos; }
        }
        public static CodNom AjusteNotaIvenAuto
        {
            get { return _AjusteNotaIvenAuto; }
        }
        public static CodNom ProrratCostos
        {
            get { return _ProrratCostos; }
        }

        public static CodNom AjusteDifEnCambio
        {
            get { return _AjusteDifEnCambio; }
        }

    }
}
