/*
 * Wraps a single conceptoretecod object, with no other members or logic.
 */
namespace ERP.Entities.Results.Payroll.Taxes
{
    public class ConceptoReteCodResult
    {
        public conceptoretecod conceptoretecod { get; set; }
    }
}
