/*
 * Carries one document's id, tipo and numero, with a revisado flag.
 */
namespace ERP.Entities.Results
{
    public class DocumentRevisedResult
    {
        public int id { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }        
        public bool revisado { get; set; }
    }
}
