/*
 * Carries one payment line with its account, amounts, cheque values and redondefecti settings, all
 * as plain properties without logic.
 */
namespace ERP.Entities.Results.Document
{
    public class ItFpagoInfoResult
    {
        public int id { get; set; }
        public string num { get; set; }
        public string cuentaID { get; set; }
        public decimal vrfpago { get; set; }
        /// <summary>
        /// vrfpagoex is nullable while vrfpago is not, so an absent second amount shows as null
        /// rather than zero.
        /// </summary>
        public decimal? vrfpagoex { get; set; }
        public string ccostoID { get; set; }
        public string terceroID { get; set; }
        public int? tipopago { get; set; }
        public DateTime? chequefecha { get; set; }
        public string chequenum { get; set; }
        public int areadatosID { get; set; }
        public string voucher { get; set; }
        public decimal vrdtocond { get; set; }
        /// <summary>
        /// docrelaID is nullable and separate from DocumentoID, which is a required int and reads 0
        /// when never assigned.
        /// </summary>
        public int? docrelaID { get; set; }
        public int DocumentoID { get; set; }
        public string cuotadocr { get; set; }
        public int Plazo { get; set; }
        public DateTime? FechaVen { get; set; }
        public string redondefectictagastoID { get; set; }
        public string redondefectifpagoID { get; set; }
        public decimal redondefectifactor { get; set; }
        public string redondefectimetodo { get; set; }
    }
}
