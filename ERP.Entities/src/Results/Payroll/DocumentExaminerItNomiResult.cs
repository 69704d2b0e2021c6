/*
 * Wraps a single itnomi object as its only member.
 */
namespace ERP.Entities.Results.Payroll
{
    public class DocumentExaminerItNomiResult
    {
        public itnomi itnomi { get; set; }
    }
}
