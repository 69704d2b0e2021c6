/*
 * Carries one client search hit as five strings: id, nomcliente, nombrec, telefono and movil.
 */
namespace ERP.Entities.Mobile.DTO
{
    public class buscarclienteDTO
    {
        public string id { get; set; }
        public string nomcliente { get; set; }
        public string nombrec { get; set; }
        public string telefono { get; set; }
        public string movil { get; set; }
    }
}
