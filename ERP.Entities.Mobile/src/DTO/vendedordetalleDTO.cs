/*
 * Carries one vendedor's detail as seven strings: id, two names, direccion, telefono, movil and
 * nomciu.
 */
namespace ERP.Entities.Mobile.DTO
{
    public class vendedordetalleDTO
    {
        public string id { get; set; }
        public string nomvende { get; set; }
        public string nomrepvend { get; set; }
        public string direccion { get; set; }
        public string telefono { get; set; }
        public string movil { get; set; }
        public string nomciu { get; set; }
    }
}
