/*
 * Pairs two strings with a periocidadnomina object. All three start null.
 */
namespace ERP.Entities.Results.Payroll
{
    public class NominaResult
    {
        public string codigo { get; set; }
        public string nombre { get; set; }
        public periocidadnomina periocidadnomina { get; set; }
    }
}
