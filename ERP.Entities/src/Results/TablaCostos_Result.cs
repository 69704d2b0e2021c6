/*
 * Holds one cost row per article and company: balance, quantity, average cost and last purchase
 * cost, all nullable.
 */
using System;

namespace ERP.Entities.Results
{
    public class TablaCostos_Result
    {
        public string articuloID { get; set; }

        public int empresaID { get; set; }

        public Nullable<decimal> saldo { get; set; }

        public Nullable<decimal> cantidad { get; set; }

        public Nullable<decimal> costoprom { get; set; }

        public Nullable<decimal> ultcostocompra { get; set; }
    }
}
