/*
 * Holds a single documentID, which reads 0 until assigned.
 */
namespace ERP.Entities.Results.Document
{
    public class DocumentFKField
    {
        public int documentID { get; set; }
    }
}
