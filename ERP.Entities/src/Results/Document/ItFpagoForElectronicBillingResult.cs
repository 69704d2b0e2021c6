/*
 * Holds one row with account, amount, party, cheque, voucher, plazo and due-date fields;
 * DocumentElectronicBillingResult keeps a set of them in ItFpagoForElectronicBillingResults.
 */
using System;

namespace ERP.Entities.Results.Document
{
    public class ItFpagoForElectronicBillingResult
    {
        public int id { get; set; }

        public string num { get; set; }

        public string cuentaID { get; set; }

        public decimal vrfpago { get; set; }

        /// <summary>
        /// vrfpagoex is nullable while vrfpago is not, so null here is distinct from 0.
        /// </summary>
        public decimal? vrfpagoex { get; set; }

        public string ccostoID { get; set; }

        public string terceroID { get; set; }

        public int? tipopago { get; set; }

        public int tipo { get; set; }

        public DateTime? chequefecha { get; set; }

        public string chequenum { get; set; }

        public int areadatosID { get; set; }

        public string voucher { get; set; }

        public decimal vrdtocond { get; set; }

        public decimal pdtocond { get; set; }

        public int? docrelaID { get; set; }

        public string cuotadocr { get; set; }
        /// <summary>
        /// Plazo and FechaVen are set independently, and nothing here derives one from the other.
        /// </summary>
        public int Plazo { get; set; }
        public DateTime? FechaVen { get; set; }
        public string nombrefpago { get; set; }
    }
}
