/*
 * Supplier order kinds: an order to a supplier ("PP") or an inventory transfer request ("PB"). The
 * static constructor places both in Coleccion in that order.
 */
namespace ERP.Constants
{
    /// <summary>
    /// Unlike most catalogs here, the class is not sealed, so it can be derived from; its static
    /// members stay shared by every user.
    /// </summary>
    public class TipoPedidoProveedor
    {
        private static CodNomCollec _ColeccionClases = new CodNomCollec();

        private static CodNom _PedidoAProveedor = new CodNom("PP", "Pedido a proveedor");
        private static CodNom _SolicitudTrasladoDeInventario = new CodNom("PB", "Solicitud de traslado de inventario");

        static TipoPedidoProveedor()
        {
            Coleccion.Add(PedidoAProveedor);
            Coleccion.Add(SolicitudTrasladoDeInventario);

        }


        public static CodNomCollec Coleccion
        {
            get { return _ColeccionClases; }
        }
        public static CodNom PedidoAProveedor
        {
            get { return _PedidoAProveedor; }
        }
        public static CodNom SolicitudTrasladoDeInventario
        {
            get { return _SolicitudTrasladoDeInventario; }
        }

    }
}
