/*
 * Accounting line of a document with an int orden, debito and credito amounts, an optional valorex
 * and a detalle text.
 */
namespace ERP.Entities.DTO
{
    public class itcontabDTO
    {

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
