/*
 * Holds one price list: code, name, flags and data area. The price model link is nullable, so a
 * list without a model carries null in modeloprecioID.
 */
namespace ERP.Entities.Results.Sales.Prices
{
    public class ListprecioResult
    {
        public string codigo { get; set; }
        public string nombre { get; set; }
        public bool esprebase { get; set; }
        public bool interad { get; set; }
        public bool inactivo { get; set; }
        public int? modeloprecioID { get; set; }
        public string nommodelopre { get; set; }
        public int areadatosID { get; set; }
        public string nomareadatos { get; set; }
    }
}
