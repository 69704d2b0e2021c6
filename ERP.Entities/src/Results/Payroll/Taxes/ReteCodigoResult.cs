/*
 * Pairs a retecodigo object with a string. Both start null.
 */
namespace ERP.Entities.Results.Payroll.Taxes
{
    public class ReteCodigoResult
    {
        public retecodigo retecodigo { get; set; }
        public string clasestring { get; set; }
    }
}
