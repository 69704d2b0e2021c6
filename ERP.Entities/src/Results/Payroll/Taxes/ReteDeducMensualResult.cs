/*
 * Wraps a single retededucmensual object, with no other members or logic.
 */
namespace ERP.Entities.Results.Payroll.Taxes
{
    public class ReteDeducMensualResult
    {
        public retededucmensual retededucmensual { get; set; }
    }
}
