/*
 * Wraps a single retencionminima object, with no other members or logic.
 */
namespace ERP.Entities.Results.Payroll.Taxes
{
    public class RetencionMinimaResult
    {
        public retencionminima retencionminima { get; set; }
    }
}
