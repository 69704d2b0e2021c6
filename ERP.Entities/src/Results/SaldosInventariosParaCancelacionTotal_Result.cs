/*
 * Holds one balance row per article, warehouse, cost center and account for a full cancellation,
 * with quantity, debits, credits and balance. areadatosID and empresaID are required ints, while
 * the amounts are nullable.
 */
using System;

namespace ERP.Entities.Results
{
    public class SaldosInventariosParaCancelacionTotal_Result
    {
        public string articuloID { get; set; }

        public string bodegaID { get; set; }

        public string ccostoID { get; set; }

        public int areadatosID { get; set; }

        public int empresaID { get; set; }

        public string cuentaID { get; set; }

        public string terceroID { get; set; }

        public Nullable<decimal> cantidad { get; set; }

        public Nullable<decimal> debito { get; set; }

        public Nullable<decimal> credito { get; set; }

        public Nullable<decimal> saldo { get; set; }

        public string nomart { get; set; }

        /// <summary>
        /// incluir is a nullable bool, so null stays distinct from false.
        /// </summary>
        public Nullable<bool> incluir { get; set; }
    }
}
