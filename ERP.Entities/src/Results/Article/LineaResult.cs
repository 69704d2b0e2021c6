/*
 * Holds an id, codigo and nombre.
 */
namespace ERP.Entities.Results.Article
{
    public class LineaResult
    {
        public int id { get; set; }
        public string codigo { get; set; }
        public string nombre { get; set; }
    }
}
