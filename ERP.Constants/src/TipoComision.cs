/*
 * Declares five commission-type CodNom values with one-letter codes V, R, T, G and E. Each is held
 * in a static field and exposed through a read-only property, and the static constructor fills the
 * shared Coleccion.
 */
using ERP;

namespace ERP.Constants
{
    public sealed class TipoComision
    {
        private static CodNomCollec _col = new CodNomCollec();

        public static CodNomCollec Coleccion { get { return TipoComision._col; } }

        private static CodNom _Venta = new CodNom("V", "Venta", null, null);

        public static CodNom Venta { get { return TipoComision._Venta; } }

        private static CodNom _Recaudo = new CodNom("R", "Recaudo", null, null);

        public static CodNom Recaudo { get { return TipoComision._Recaudo; } }

        private static CodNom _Todo = new CodNom("T", "Todo", null, null);

        public static CodNom Todo { get { return TipoComision._Todo; } }

        private static CodNom _General = new CodNom("G", "General", null, null);

        public static CodNom General { get { return TipoComision._General; } }

        private static CodNom _Efectividad = new CodNom("E", "Efectividad", null, null);

        public static CodNom Efectividad { get { return TipoComision._Efectividad; } }

        static TipoComision()
        {
            TipoComision.Coleccion.Add(TipoComision.Venta);
            TipoComision.Coleccion.Add(TipoComision.Recaudo);
            TipoComision.Coleccion.Add(TipoComision.Efectividad);
            TipoComision.Coleccion.Add(TipoComision.General);
        }
    }
}
