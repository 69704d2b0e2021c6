/*
 * Holds a customer's address and coordinates, kept as text, together with the assigned seller's ID
 * and name.
 */
namespace ERP.Entities.Results.Sales.Customers
{
    public class ClienteGeoResult
    {
        public string clienteID { get; set; }
        public string nomcliente { get; set; }
        public string direccion { get; set; }
        public string geocoordenadas { get; set; }
        public string vendedorID { get; set; }

        public string nomvendedor { get; set; }
    }
}
