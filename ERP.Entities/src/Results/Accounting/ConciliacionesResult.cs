/*
 * Header row for one cuentaID and empresaID over fdesde to fhasta, with three balances. Every
 * member except cuentaID is a value type, so unset values read as zero or DateTime.MinValue.
 */
using System;



namespace ERP.Entities.Results.Accounting
{
    public class ConciliacionesResult
    {
        public int id { get; set; }
        public DateTime fdesde { get; set; }
        public DateTime fhasta { get; set; }
        public decimal vrsaldoext { get; set; }

        public decimal vrsalini { get; set; }
        public decimal vrsaldo { get; set; }
        public string cuentaID { get; set; }
        public int empresaID { get; set; }
    }
}
