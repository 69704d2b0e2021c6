/*
 * Seller lookup row with representative fields and a settable Seleccionado bool that starts false;
 * ToString joins nombrecompleto, a space and id.
 */
namespace ERP.Entities.DTO
{
    public class vendedorDTO
    {

        public string id { get; set; }
        public string codigo { get; set; }
        public string nombrecompleto { get; set; }
        public string nombrec { get; set; }
        public string direccion { get; set; }
        public string representanteventas { get; set; }
        public string repvendID { get; set; }
        public bool Seleccionado { get; set; }

        public override string ToString()
        {
            return nombrecompleto + " " + id;
        }
    }
}
