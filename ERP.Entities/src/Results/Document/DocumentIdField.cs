/*
 * Carries a single integer id and nothing else.
 */
namespace ERP.Entities.Results.Document
{
    public class DocumentIdField
    {
        public int id { get; set; }
    }
}
