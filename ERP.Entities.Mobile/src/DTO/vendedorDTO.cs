/*
 * Holds a vendedor's id and two name strings.
 */
namespace ERP.Entities.Mobile.DTO
{
    public class vendedorDTO
    {
        public string id { get; set; }
        public string nombrecompleto { get; set; }
        public string nomrepvend { get; set; }
    }
}
