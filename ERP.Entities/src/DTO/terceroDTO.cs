/*
 * Party lookup row like clienteDTO minus the price list id; ToString joins nombrecompleto and id
 * with a space.
 */
namespace ERP.Entities.DTO
{
    public class terceroDTO
    {

        public string id { get; set; }
        public string codigo { get; set; }
        public string nombrecompleto { get; set; }
        public string nombrec { get; set; }
        public string direccion { get; set; }

        public override string ToString()
        {
            return nombrecompleto + " " + id;
        }
    }
}
