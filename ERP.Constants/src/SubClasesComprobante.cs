/*
 * Holds the voucher subclasses in one static collection that the static constructor builds once.
 * The collection has a default "GE" entry built with a null third argument, followed by a "DCD"
 * entry tied to the code of ClasesComprobante.DevolucionEnCompra. ColeccionFiltrada narrows the
 * collection down to the entries for one parent document class.
 */
using System.Collections.Generic;
using System.Linq;

namespace ERP.Constants
{
    public class SubClasesComprobante
    {
        public static ColeccionSubClasesComprobante Coleccion
        {
            get {
                return _ColeccionClases;
            }
        }

        public static List<SubClaseComprobante> ColeccionFiltrada(string clasedocpadre)
        {
            // Keeps entries whose ClasedocPadreID equals the argument or is null, so entries with
            // no parent appear for any code. ToList builds a new list on each call, so adding to
            // it or removing from it leaves Coleccion unchanged.
            return _ColeccionClases.Where(t => t.ClasedocPadreID == clasedocpadre || t.ClasedocPadreID == null).ToList();
        }

        private static ColeccionSubClasesComprobante _ColeccionClases;
        private static SubClaseComprobante _Predeterminada;
        private static SubClaseComprobante _DC_DevolucionEnCompraNotaDebitoDescuento;

        static SubClasesComprobante()
        {
            _ColeccionClases = new ColeccionSubClasesComprobante();
            _Predeterminada = new SubClaseComprobante("GE", "Predeterminada", null);
            // Added immediately after it is created, so it comes first when Coleccion is
            // enumerated.
            Coleccion.Add(_Predeterminada);
            _DC_DevolucionEnCompraNotaDebitoDescuento = new SubClaseComprobante("DCD", "Descuentos en acuerdo de compra", ClasesComprobante.DevolucionEnCompra.Codigo);
            Coleccion.Add(_DC_DevolucionEnCompraNotaDebitoDescuento);
        }

        public static SubClaseComprobante Predeterminada
        {
            get
            {
                return _Predeterminada;
            }
        }

        public static SubClaseComprobante DC_DevolucionEnCompraNotaDebitoDescuento
        {
            get
            {
                return _DC_DevolucionEnCompraNotaDebitoDescuento;
            }
        }
    }
}
