/*
 * Carries one client's detail as a flat row of strings; cupo is its only numeric field, and
 * related records appear only as name strings such as nomzona, nomcondic and nomciu.
 */
namespace ERP.Entities.Mobile.DTO
{
    public class clientedetalleDTO
    {
        public string id { get; set; }
        public string nomcliente { get; set; }
        public string nombrec { get; set; }
        public string direccion { get; set; }
        public string telefono { get; set; }
        public string movil { get; set; }
        public decimal cupo { get; set; }
        public string califica { get; set; }
        public string nomzona { get; set; }
        public string nomcondic { get; set; }
        public string nomciu { get; set; }
    }
}
