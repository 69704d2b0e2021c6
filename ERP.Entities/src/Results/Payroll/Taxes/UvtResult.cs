/*
 * Wraps a single uvt object, with no other members or logic.
 */
namespace ERP.Entities.Results.Payroll.Taxes
{
    public class UvtResult
    {
        public uvt uvt { get; set; }
    }
}
