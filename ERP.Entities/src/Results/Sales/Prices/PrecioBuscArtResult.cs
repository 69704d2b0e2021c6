/*
 * Holds one price found for an article in an article search: the value without and with tax, the
 * list name and a restriction flag.
 */
namespace ERP.Entities.Results.Sales.Prices
{
    public class PrecioBuscArtResult
    {
        public string articuloID { get; set; }
        public decimal valor { get; set; }
        public decimal valormiva { get; set; }
        public string nomlistprecio { get; set; }
        public bool restric { get; set; }
    }
}
