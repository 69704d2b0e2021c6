/*
 * Wraps a single empleado object, with no other members or logic.
 */
namespace ERP.Entities.Results.Payroll.Taxes
{
    public class EmpleadoResult
    {
        public empleado empleado { get; set; }
    }
}
