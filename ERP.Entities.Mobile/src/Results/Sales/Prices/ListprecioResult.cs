/*
 * Holds one price list row: code, name, three boolean flags, an optional price model, and its data
 * area, with display names for both.
 */
namespace ERP.Entities.Mobile.Results.Sales.Prices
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
