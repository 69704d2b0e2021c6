/*
 * Pairs a document's id, tipo and numero with a revisado flag that defaults to false.
 */
namespace ERP.Entities.Mobile.Results
{
    public class DocumentRevisedResult
    {
        public int id { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }
        public bool revisado { get; set; }
    }
}
