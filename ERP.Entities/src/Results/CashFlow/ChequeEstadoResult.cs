/*
 * Row pairing an estado code and nomestado with an int nfilas.
 */
namespace ERP.Entities.Results.CashFlow
{
    public class ChequeEstadoResult
    {
        public string estado { get; set; }

        public string nomestado { get; set; }

        public int nfilas { get; set; }
    }
}
