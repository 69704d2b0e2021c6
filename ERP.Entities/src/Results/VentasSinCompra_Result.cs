/*
 * Holds one article row with code, description, barcode, quantity, warehouse name, cost balance,
 * account, average cost and the type, number and date of a document; empresaID is the only
 * non-nullable value.
 */
using System;

namespace ERP.Entities.Results
{
    public class VentasSinCompra_Result
    {
        public string codigo { get; set; }

        public string detalle { get; set; }

        public string codbarra { get; set; }

        public Nullable<decimal> cantidad { get; set; }

        public string nombod { get; set; }

        public Nullable<decimal> saldocosto { get; set; }

        public string cuentaID { get; set; }

        public Nullable<decimal> costoprom { get; set; }

        public string tipo { get; set; }

        public string numero { get; set; }

        public Nullable<System.DateTime> fecha { get; set; }

        public int empresaID { get; set; }
    }
}
