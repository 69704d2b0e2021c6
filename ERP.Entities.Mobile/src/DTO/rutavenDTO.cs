/*
 * Holds one rutaven entry: int id, a nombre and the vendedorID it belongs to.
 */
namespace ERP.Entities.Mobile.DTO
{
    public class rutavenDTO
    {
        public int id { get; set; }
        public string nombre { get; set; }
        public string vendedorID { get; set; }
    }
}
