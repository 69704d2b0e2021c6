/*
 * One component line of a kit: the article and its text, Cantidad, SaldoBod, Valor, Costo and an
 * optional presentation.
 */
namespace ERP.Entities.Results.Article
{
    public class ArtKitResult
    {
        public string ArticuloID { get; set; }
        public string Articulo { get; set; }
        public decimal Cantidad { get; set; }
        public decimal SaldoBod { get; set; }
        public decimal Valor { get; set; }
        public int? PresentacionID { get; set; }
        public string Presentacion { get; set; }
        public decimal Costo { get; set; }
    }
}
