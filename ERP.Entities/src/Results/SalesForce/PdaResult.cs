/*
 * Holds a device record: a code, a name and the company it belongs to.
 */
namespace ERP.Entities.Results.SalesForce
{
    public class PdaResult
    {
        public string codigo { get; set; }
        public string nombre { get; set; }
        public int empresaID { get; set; }
    }
}
