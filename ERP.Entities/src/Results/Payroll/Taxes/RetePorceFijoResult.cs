/*
 * Wraps a single reteporcefijo object, with no other members or logic.
 */
namespace ERP.Entities.Results.Payroll.Taxes
{
    public class RetePorceFijoResult
    {
        public reteporcefijo reteporcefijo { get; set; }
    }
}
