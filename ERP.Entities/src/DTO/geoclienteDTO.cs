/*
 * Pairs a customer id, name and address with a geocoordenadas string and the seller id and name.
 */
namespace ERP.Entities.DTO
{
    public class geoclienteDTO
    {

        public string clienteID { get; set; }
        public string nomcliente { get; set; }
        public string direccion { get; set; }
        public string geocoordenadas { get; set; }
        public string vendedorID { get; set; }
        public string nomvendedor { get; set; }
    }
}
