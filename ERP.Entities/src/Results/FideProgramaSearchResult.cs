/*
 * Holds one row of id, codigo and nombre.
 */
namespace ERP.Entities.Results
{
    public class FideProgramaSearchResult
    {
        public int id { get; set; }
        public string codigo { get; set; }
        public string nombre { get; set; }
    }
}
