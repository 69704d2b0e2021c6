/*
 * Holds one payment method row: code, description, account reference, optional type with its
 * display name, and owning company.
 */
namespace ERP.Entities.Mobile.Results.CashFlow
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
