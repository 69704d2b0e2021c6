/*
 * Carries one article search hit: codigo, detalle and codbarra strings, the nomlistprecio name,
 * and two decimal prices, precio and preciopos.
 */
namespace ERP.Entities.Mobile.DTO
{
    public class buscararticuloDTO
    {
        public string codigo { get; set; }
        public string detalle { get; set; }
        public string codbarra { get; set; }
        public string nomlistprecio { get; set; }
        public decimal precio { get; set; }
        public decimal preciopos { get; set; }
    }
}
