/*
 * Holds one row with extracto-side amounts (movextracto, saldoext) beside movsistema, debito,
 * credito and saldo. It also carries the fdesde to fhasta span, the cuentaID and document
 * identifiers such as tipo, numero, chequenum and voucher. It has no behavior.
 */
using System;



namespace ERP.Entities.Results.Accounting
{
	public class ConciliaBancoResult
	{
		public int? extractoID { get; set; }
		public DateTime? fecha { get; set; }
		public string detalle { get; set; }
		public decimal? movextracto { get; set; }
		public decimal? movsistema { get; set; }

		public decimal? valores { get; set; }
        public DateTime? fdesde { get; set; }
        public DateTime? fhasta { get; set; }

        public string cuentaID { get; set; }

        public decimal? saldoext { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }
        public decimal? salini { get; set; }
        public decimal? debito { get; set; }
        public decimal? credito { get; set; }
        public decimal? saldo { get; set; }
        public string chequenum { get; set; }
        public string voucher { get; set; }
        public int? tipodocbID { get; set; }
        public int? extracrorelaID { get; set; }
        /// <summary>
        /// concilia is a nullable bool, so it has three states: true, false, and null for a row
        /// where it was never set.
        /// </summary>
        public bool? concilia { get; set; }
        public int? itcontabID { get; set; }
        public string tiporeg { get; set; }

        public int? areadatosID { get; set; }
        /// <summary>
        /// empresaID is the only non-nullable member, so it reads as zero when not filled.
        /// </summary>
        public int empresaID { get; set; }
	}
}
