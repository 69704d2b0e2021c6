/*
 * Nested enum of item fields; Ninguno is 0, the default value.
 */
namespace ERP.Constants
{
    public class PedidoservicioFields
    {
        public enum ItpedidoservicioFields
        {
            Ninguno = 0,

            Cantidad = 1,

        }
    }
}
