/*
 * Holds a code, nombre, an optional piva that may be null, and an empresaID.
 */
namespace ERP.Entities.Mobile.Results.Taxes
{
    public class TarivaResult
    {
        public string codigo { get; set; }
        public string nombre { get; set; }
        public decimal? piva { get; set; }
        public int empresaID { get; set; }
    }
}
