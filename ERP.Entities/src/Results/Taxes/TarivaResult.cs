
/*
 * Holds a rate code, a name, an optional piva percentage and the owning company id.
 */
namespace ERP.Entities.Results.Taxes
{
    public class TarivaResult
    {
        public string codigo { get; set; }
        public string nombre { get; set; }
        public decimal? piva { get; set; }
        public int empresaID { get; set; }
    }
}
