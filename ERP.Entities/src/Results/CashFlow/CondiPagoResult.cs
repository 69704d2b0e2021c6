/*
 * Row pairing a codigo and nombre with an fpagoID and nomfpago, all strings.
 */
namespace ERP.Entities.Results.CashFlow
{
    public class CondiPagoResult
    {
        public string codigo { get; set; }

        public string nombre { get; set; }

        public string fpagoID { get; set; }

        public string nomfpago { get; set; }

    }
}
