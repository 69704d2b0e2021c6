/*
 * Holds one zone code and name for a seller, scoped to a company.
 */
namespace ERP.Entities.Results
{
    public class ZonasVendedor_Result
    {
        public string codigo { get; set; }

        public string nombre { get; set; }

        public int empresaID { get; set; }
    }
}
