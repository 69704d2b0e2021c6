/*
 * Holds one article lookup row of codes, description, a price-list key, two prices and two stock
 * quantities; the decimals read 0 and the strings null until assigned.
 */
namespace ERP.Entities.Mobile
{
    public class FindArticulo_Result
    {
        public string codigo { get; set; }
        public string codigo2 { get; set; }
        public string detalle { get; set; }
        public string listprecioID { get; set; }
        public decimal precio { get; set; }
        public decimal precioPOS { get; set; }
        public string marcaID { get; set; }
        public decimal existencia { get; set; }
        public decimal existenciaPpal { get; set; }
        public string nomtag { get; set; }
    }
}
