/*
 * Holds one social-benefit balance row per company, date, contract and concept class, with value,
 * days and fiscal days; every value-type member is nullable.
 */
using System;

namespace ERP.Entities.Results
{
    public class TranSaldosPrestacionSocial_Result
    {
        public Nullable<int> empresaID { get; set; }

        public Nullable<System.DateTime> fecha { get; set; }

        public Nullable<int> contratoID { get; set; }

        public string claseconcepto { get; set; }

        public Nullable<decimal> valor { get; set; }

        public Nullable<decimal> dias { get; set; }

        public Nullable<decimal> diasfiscal { get; set; }
    }
}
