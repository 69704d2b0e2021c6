/*
 * Generic row of id and nombre strings with one decimal vrsubtotal.
 */
namespace ERP.Entities.Mobile.DTO
{
    public class ventasgenericoDTO
    {
        public string id { get; set; }
        public string nombre { get; set; }
        public decimal vrsubtotal { get; set; }

    }
}
