/*
 * Holds one account balance row per year, month, account and cost center: prior balance, debits,
 * credits and the resulting balance. Every numeric and date member is nullable, so a missing value
 * reads as null rather than zero.
 */
using System;

namespace ERP.Entities.Results
{
    public class SaldoTotalCuenta_Result
    {
        public Nullable<int> ano { get; set; }

        public Nullable<int> mes { get; set; }

        public string cuentaID { get; set; }

        public string ccostoID { get; set; }

        public Nullable<decimal> salant { get; set; }

        public Nullable<decimal> debito { get; set; }

        public Nullable<decimal> credito { get; set; }

        public Nullable<decimal> saldo { get; set; }

        public Nullable<System.DateTime> fecha { get; set; }

        public string anomes { get; set; }

        public Nullable<int> empresaID { get; set; }
    }
}
