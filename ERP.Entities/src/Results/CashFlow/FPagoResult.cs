/*
 * Row with string codigo, detalle and cuentaID, a nullable int tipo with its nomtipo, and an
 * empresaID.
 */
using ERP.Constants;

namespace ERP.Entities.Results.CashFlow
{
    public class FPagoResult 
    {
        public string codigo { get; set; }

        public string detalle { get; set; }

        public string cuentaID { get; set; }

        public int? tipo { get; set; }

        public string nomtipo { get; set; }

        public int empresaID { get; set; }
    }
}
