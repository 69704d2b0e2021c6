/*
 * Records one state entry for a document: its state, user, time and remarks, keyed by documentID.
 */
namespace ERP.Entities.Results.Document
{
    public class FlujoDocResult
    {
        public int id { get; set; }
        public int documentID { get; set; }
        public DateTime fechahora { get; set; }
        public string estado { get; set; }
        public string usuario { get; set; }
        public string observac { get; set; }
    }
}
