/*
 * Holds three string properties with no initializers, so each starts null until it is set.
 */
namespace ERP.Entities.Results.Document
{
    public class ClaseDocResult
    {
        public string codigo { get; set; }
        public string nombre { get; set; }
        public string grupo { get; set; }
    }
}
