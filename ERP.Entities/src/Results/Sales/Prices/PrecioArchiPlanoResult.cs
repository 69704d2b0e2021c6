/*
 * Holds one price row for a flat-file exchange: article, optional presentation, list, value
 * without and with tax, and an optional automatic margin.
 */
namespace ERP.Entities.Results.Sales.Prices
{
    public class PrecioArchiPlanoResult
    {
        public int id { get; set; }
        public string articuloID { get; set; }
        public string nomarticulo { get; set; }
        public int? presentacionID { get; set; }
        public string listprecioID { get; set; }
        public string nomlistprecio { get; set; }
        public decimal valor { get; set; }
        public decimal valormiva { get; set; }
        public decimal? putilidadauto { get; set; }
    }
}
