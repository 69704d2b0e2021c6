/*
 * Holds one balance row per year, month, account, third party and cost center, in local amounts
 * and in a parallel set suffixed ex. All amounts are nullable; empresaID is the only non-nullable
 * member.
 */
using System;

namespace ERP.Entities.Results
{
    public class SaldosTer_Result
    {
        public Nullable<int> ano { get; set; }

        public Nullable<int> mes { get; set; }

        public string cuentaID { get; set; }

        public string terceroID { get; set; }

        public string ccostoID { get; set; }

        public Nullable<decimal> salant { get; set; }

        public Nullable<decimal> debito { get; set; }

        public Nullable<decimal> credito { get; set; }

        public Nullable<decimal> saldo { get; set; }

        /// <summary>
        /// salantex through saldoex mirror salant through saldo one for one.
        /// </summary>
        public Nullable<decimal> salantex { get; set; }

        public Nullable<decimal> debitoex { get; set; }

        public Nullable<decimal> creditoex { get; set; }

        public Nullable<decimal> saldoex { get; set; }

        public Nullable<int> areadatosID { get; set; }

        public int empresaID { get; set; }
    }
}
