/*
 * Holds one price of an article in a price list, optionally for a presentation, with a required
 * valor and an optional valormiva. id and nomlistprecio are flagged read-only.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;


namespace ERP.Entities.Integration
{
    public class Precio
    {
        [ReadOnly(true)]
        public int id { get; set; }
        [Required]
        public string listprecioID { get; set; }
        [ReadOnly(true)]
        public string nomlistprecio { set; get; } = null!;
        [Required]
        public string articuloID { get; set; }
        public int? presentacionID { get; set; }
        [Required]
        public decimal valor { get; set; }
        public decimal? valormiva { get; set; }
    }
}
