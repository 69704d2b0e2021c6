/*
 * Holds one accounting line of a document in local SQLite, keyed by id and linked by documentID,
 * with an orden number and separate debito and credito amounts.
 */
using SQLite;

namespace ERP.Entities.Mobile.DTO
{
    public class itcontabDTO
    {
        [PrimaryKey]
        public int id { get; set; }
        public int documentID { get; set; }
        public int orden { get; set; }
        public string cuentaID { get; set; }
        public decimal debito { get; set; }
        public decimal credito { get; set; }
        public decimal? valorex { get; set; }
        public string detalle { get; set; }
    }
}
