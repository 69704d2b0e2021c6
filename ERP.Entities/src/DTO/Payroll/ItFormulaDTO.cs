/*
 * Pairs an itformula with its formula and a formutieneconcepto flag.
 */
namespace ERP.Entities.DTO.Payroll
{
    public class ItFormulaDTO
    {
        public itformula itformula { get; set; }
        public formula formula { get; set; }
        public bool formutieneconcepto { get; set; }
    }
}
