/*
 * Pairs a DocumentID with VersionFila bytes and a separate VersionFilaStr string.
 */
namespace ERP.Entities.Results
{
    public class SalesOrderCheck
    {
        public int DocumentID { get; set; }
        public byte[] VersionFila { get; set; }
        public string VersionFilaStr { get; set; }
    }
}
