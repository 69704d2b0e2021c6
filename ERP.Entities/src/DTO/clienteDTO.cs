/*
 * Lookup row of id, codigo, name, address and price list strings, with ToString giving a text
 * form.
 */
namespace ERP.Entities.DTO
{
    public class clienteDTO
    {

        public string id { get; set; }
        public string codigo { get; set; }
        public string nombrecompleto { get; set; }
        public string nombrec { get; set; }
        public string direccion { get; set; }
        public string listprecioID { get; set; }

        public override string ToString()
        {
            // Null parts join as empty strings, so a blank row yields a single space.
            return nombrecompleto + " " + id;
        }
    }
}
